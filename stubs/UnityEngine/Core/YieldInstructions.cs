// Stand-in for Unity's yield instructions (UnityEngine): YieldInstruction, Coroutine, WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil, WaitWhile, CustomYieldInstruction, AsyncOperation; the scheduler in Coroutines.cs reads them.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal readonly System.Collections.Generic.List<IEnumerator> m_Stack = new System.Collections.Generic.List<IEnumerator>();
		internal bool m_Done;
		internal bool m_Running;
		// what the coroutine waits for (see Coroutines)
		internal int m_WaitKind;
		internal object m_WaitObject;
		internal float m_WaitUntil;
		internal int m_WaitFrame;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			this.m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
		public WaitForEndOfFrame()
		{
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
		public WaitForFixedUpdate()
		{
		}
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting
		{
			get;
		}

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return this.keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private float m_WaitUntilTime = -1f;

		public WaitForSecondsRealtime(float time)
		{
			this.waitTime = time;
		}

		public float waitTime
		{
			get;
			set;
		}

		public override bool keepWaiting
		{
			get
			{
				if(this.m_WaitUntilTime < 0f)
				{
					this.m_WaitUntilTime = Time.realtimeSinceStartup + this.waitTime;
				}
				bool wait = Time.realtimeSinceStartup < this.m_WaitUntilTime;
				if(!wait)
				{
					this.Reset();
				}
				return wait;
			}
		}

		public override void Reset()
		{
			this.m_WaitUntilTime = -1f;
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private Func<bool> m_Predicate;

		public WaitUntil(Func<bool> predicate)
		{
			this.m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !this.m_Predicate(); }
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private Func<bool> m_Predicate;

		public WaitWhile(Func<bool> predicate)
		{
			this.m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return this.m_Predicate(); }
		}
	}

	/// <summary>
	/// An operation that ends some time later. Parts of the stand-in that run one (scene loads,
	/// web requests, bundles) derive from it and call SetProgress and SetDone, or override isDone
	/// and progress.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		private bool m_IsDone;
		private float m_Progress;
		private bool m_CompletedRaised;
		private Action<AsyncOperation> m_Completed;

		public AsyncOperation()
		{
		}

		public virtual bool isDone
		{
			get { return this.m_IsDone; }
		}

		public virtual float progress
		{
			get { return this.m_IsDone ? 1f : this.m_Progress; }
		}

		/// <summary>
		/// This class only stores the priority, while Unity uses it to order pending async
		/// operations.
		/// </summary>
		public int priority
		{
			get;
			set;
		}

		public bool allowSceneActivation
		{
			get;
			set;
		} = true;

		public event Action<AsyncOperation> completed
		{
			add
			{
				if(this.isDone)
				{
					value(this);
				}
				else
				{
					this.m_Completed += value;
				}
			}
			remove
			{
				this.m_Completed -= value;
			}
		}

		internal void SetProgress(float progress)
		{
			this.m_Progress = progress;
		}

		internal void SetDone()
		{
			this.m_IsDone = true;
			this.m_Progress = 1f;
			if(!this.m_CompletedRaised)
			{
				this.m_CompletedRaised = true;
				Action<AsyncOperation> handler = this.m_Completed;
				this.m_Completed = null;
				if(handler != null)
				{
					handler(this);
				}
			}
		}
	}
}
