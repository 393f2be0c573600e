// Stand-in for Unity's UnityAction delegates and UnityEvent classes (UnityEngine.Events): listeners added at run time, called in order by Invoke, written from the project's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>
	/// Keeps each event's run-time listeners in one base-class list, and Invoke calls a copy of
	/// that list in order, so listeners added or removed during a call take effect from the next
	/// Invoke.
	/// </summary>
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	[Serializable]
	public abstract class UnityEventBase
	{
		// run-time listeners are not serialized, so Instantiate does not copy them
		[NonSerialized]
		internal List<Delegate> m_Listeners = new List<Delegate>();

		protected UnityEventBase()
		{
		}

		internal List<Delegate> Listeners
		{
			get
			{
				if(this.m_Listeners == null)
				{
					this.m_Listeners = new List<Delegate>();
				}
				return this.m_Listeners;
			}
		}

		public int GetPersistentEventCount()
		{
			// Always 0 in this stub, which keeps no persistent listeners; Unity counts the
			// listeners set in the Inspector.
			return 0;
		}

		public void RemoveAllListeners()
		{
			this.Listeners.Clear();
		}

		internal void AddDelegate(Delegate listener)
		{
			if(listener != null)
			{
				this.Listeners.Add(listener);
			}
		}

		internal void RemoveDelegate(Delegate listener)
		{
			List<Delegate> listeners = this.Listeners;
			for(int i = listeners.Count - 1; i >= 0; i--)
			{
				if(object.Equals(listeners[i], listener))
				{
					listeners.RemoveAt(i);
				}
			}
		}

		internal Delegate[] Snapshot()
		{
			return this.Listeners.ToArray();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public UnityEvent()
		{
		}

		public void AddListener(UnityAction call)
		{
			this.AddDelegate(call);
		}

		public void RemoveListener(UnityAction call)
		{
			this.RemoveDelegate(call);
		}

		public void Invoke()
		{
			Delegate[] listeners = this.Snapshot();
			for(int i = 0; i < listeners.Length; i++)
			{
				((UnityAction)listeners[i])();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public UnityEvent()
		{
		}

		public void AddListener(UnityAction<T0> call)
		{
			this.AddDelegate(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			this.RemoveDelegate(call);
		}

		public void Invoke(T0 arg0)
		{
			Delegate[] listeners = this.Snapshot();
			for(int i = 0; i < listeners.Length; i++)
			{
				((UnityAction<T0>)listeners[i])(arg0);
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public UnityEvent()
		{
		}

		public void AddListener(UnityAction<T0, T1> call)
		{
			this.AddDelegate(call);
		}

		public void RemoveListener(UnityAction<T0, T1> call)
		{
			this.RemoveDelegate(call);
		}

		public void Invoke(T0 arg0, T1 arg1)
		{
			Delegate[] listeners = this.Snapshot();
			for(int i = 0; i < listeners.Length; i++)
			{
				((UnityAction<T0, T1>)listeners[i])(arg0, arg1);
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public UnityEvent()
		{
		}

		public void AddListener(UnityAction<T0, T1, T2> call)
		{
			this.AddDelegate(call);
		}

		public void RemoveListener(UnityAction<T0, T1, T2> call)
		{
			this.RemoveDelegate(call);
		}

		public void Invoke(T0 arg0, T1 arg1, T2 arg2)
		{
			Delegate[] listeners = this.Snapshot();
			for(int i = 0; i < listeners.Length; i++)
			{
				((UnityAction<T0, T1, T2>)listeners[i])(arg0, arg1, arg2);
			}
		}
	}
}
