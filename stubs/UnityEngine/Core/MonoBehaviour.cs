// Stand-in for Unity's MonoBehaviour (UnityEngine): script component with messages by name, coroutines and Invoke, written from the project's calls.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		private bool m_UseGUILayout = true;

		public MonoBehaviour()
		{
		}

		public bool useGUILayout
		{
			get { return this.m_UseGUILayout; }
			set { this.m_UseGUILayout = value; }
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}


		/*
		============================================================================
		Coroutines
		============================================================================
		*/
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// A null routine logs an error and gives null in this stub, where Unity throws a
			// NullReferenceException.
			if(routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null.");
				return null;
			}
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return this.StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result;
			if(!Messages.TryCallForResult(this, methodName, value, out result))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = result as IEnumerator;
			if(routine == null)
			{
				return null;
			}
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Coroutines.Stop(this, routine, null, null);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Coroutines.Stop(this, null, routine, null);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutines.Stop(this, null, null, methodName);
		}

		public void StopAllCoroutines()
		{
			Coroutines.StopAll(this);
		}


		/*
		============================================================================
		Invoke
		============================================================================
		*/
		public void Invoke(string methodName, float time)
		{
			Invokes.Add(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			// a rate of zero or less calls once, like Invoke
			Invokes.Add(this, methodName, time, repeatRate > 0f ? repeatRate : -1f);
		}

		public void CancelInvoke()
		{
			Invokes.Cancel(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Invokes.Cancel(this, methodName);
		}

		public bool IsInvoking()
		{
			return Invokes.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return Invokes.IsInvoking(this, methodName);
		}
	}
}
