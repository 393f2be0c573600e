// Part of the Unity stand-in's core: runs coroutines and Invoke calls in the frame phases of EngineHost.Step, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the running coroutines in one list, each with a stack of nested enumerators whose top
	/// Advance steps until it yields a wait or the stack empties, and Start runs that first step at
	/// once. Each yield is stored as a wait kind with a target frame, fixed-step count or time, and
	/// RunPhase, called by EngineHost.Step for the fixed, update and end-of-frame phases, resumes
	/// the entries Ready for that phase whose owner is still active, then drops finished ones. A
	/// coroutine that ends resumes its waiters right away. Stop, StopAll and StopAllOn only flag
	/// entries, so they leave the list at the next RunPhase. Invokes keeps Invoke entries the same
	/// way: Run calls the due ones through Messages.Send, then prunes the cancelled entries.
	/// </summary>
	internal static class Coroutines
	{
		// what a coroutine waits for
		internal const int WaitNextFrame = 0;
		internal const int WaitSeconds = 1;
		internal const int WaitFixed = 2;
		internal const int WaitEndOfFrame = 3;
		internal const int WaitCoroutine = 4;
		internal const int WaitAsync = 5;

		private static readonly List<Coroutine> s_Running = new List<Coroutine>();

		// counts fixed steps, so that WaitForFixedUpdate resumes after the next one
		internal static int s_FixedStepCount;
		// true while the end-of-frame phase runs
		internal static bool s_InEndOfFrame;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if(owner.m_Destroyed)
			{
				return null;
			}
			if((object)owner.m_GameObject == null || !owner.m_GameObject.InScene || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine();
			coroutine.m_Owner = owner;
			coroutine.m_Routine = routine;
			coroutine.m_MethodName = methodName;
			coroutine.m_Stack.Add(routine);
			s_Running.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine, string methodName)
		{
			for(int i = 0; i < s_Running.Count; i++)
			{
				Coroutine running = s_Running[i];
				if(running.m_Done || !object.ReferenceEquals(running.m_Owner, owner))
				{
					continue;
				}
				if((routine != null && object.ReferenceEquals(running.m_Routine, routine)) ||
					((object)coroutine != null && object.ReferenceEquals(running, coroutine)) ||
					(methodName != null && running.m_MethodName == methodName))
				{
					running.m_Done = true;
				}
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			for(int i = 0; i < s_Running.Count; i++)
			{
				if(object.ReferenceEquals(s_Running[i].m_Owner, owner))
				{
					s_Running[i].m_Done = true;
				}
			}
		}

		// stops the coroutines of every MonoBehaviour on a GameObject (deactivated or destroyed)
		internal static void StopAllOn(GameObject gameObject)
		{
			for(int i = 0; i < s_Running.Count; i++)
			{
				Coroutine running = s_Running[i];
				if(!running.m_Done && (object)running.m_Owner != null && object.ReferenceEquals(running.m_Owner.m_GameObject, gameObject))
				{
					running.m_Done = true;
				}
			}
		}

		internal static void Clear()
		{
			for(int i = 0; i < s_Running.Count; i++)
			{
				s_Running[i].m_Done = true;
			}
			s_Running.Clear();
			s_FixedStepCount = 0;
			s_InEndOfFrame = false;
		}

		// runs a coroutine until it yields something to wait for, or ends
		private static void Advance(Coroutine coroutine)
		{
			if(coroutine.m_Running)
			{
				return;
			}
			coroutine.m_Running = true;
			try
			{
				while(!coroutine.m_Done)
				{
					if(coroutine.m_Stack.Count == 0)
					{
						coroutine.m_Done = true;
						break;
					}
					IEnumerator top = coroutine.m_Stack[coroutine.m_Stack.Count - 1];
					bool moved;
					try
					{
						moved = top.MoveNext();
					}
					catch(Exception ex)
					{
						Debug.LogException(ex);
						coroutine.m_Done = true;
						break;
					}
					if(coroutine.m_Done)
					{
						break;
					}
					if(!moved)
					{
						coroutine.m_Stack.RemoveAt(coroutine.m_Stack.Count - 1);
						continue;
					}
					object current = top.Current;
					coroutine.m_WaitObject = null;
					if(current == null)
					{
						coroutine.m_WaitKind = WaitNextFrame;
						coroutine.m_WaitFrame = Time.frameCount + 1;
						break;
					}
					WaitForSeconds seconds = current as WaitForSeconds;
					if(seconds != null)
					{
						coroutine.m_WaitKind = WaitSeconds;
						coroutine.m_WaitUntil = Time.time + seconds.m_Seconds;
						coroutine.m_WaitFrame = Time.frameCount + 1;
						break;
					}
					if(current is WaitForFixedUpdate)
					{
						coroutine.m_WaitKind = WaitFixed;
						coroutine.m_WaitFrame = s_FixedStepCount + 1;
						break;
					}
					if(current is WaitForEndOfFrame)
					{
						coroutine.m_WaitKind = WaitEndOfFrame;
						coroutine.m_WaitFrame = s_InEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
						break;
					}
					Coroutine other = current as Coroutine;
					if((object)other != null)
					{
						coroutine.m_WaitKind = WaitCoroutine;
						coroutine.m_WaitObject = other;
						coroutine.m_WaitFrame = Time.frameCount;
						break;
					}
					AsyncOperation operation = current as AsyncOperation;
					if(operation != null)
					{
						coroutine.m_WaitKind = WaitAsync;
						coroutine.m_WaitObject = operation;
						coroutine.m_WaitFrame = Time.frameCount;
						break;
					}
					IEnumerator nested = current as IEnumerator;
					if(nested != null)
					{
						coroutine.m_Stack.Add(nested);
						continue;
					}
					// any other value waits one frame, like null
					coroutine.m_WaitKind = WaitNextFrame;
					coroutine.m_WaitFrame = Time.frameCount + 1;
					break;
				}
			}
			finally
			{
				coroutine.m_Running = false;
			}
			if(coroutine.m_Done && coroutine.m_Stack.Count == 0)
			{
				// those that wait for this one go on right away
				Coroutine[] snapshot = s_Running.ToArray();
				for(int i = 0; i < snapshot.Length; i++)
				{
					Coroutine waiter = snapshot[i];
					if(!waiter.m_Done && waiter.m_WaitKind == WaitCoroutine && object.ReferenceEquals(waiter.m_WaitObject, coroutine) && OwnerRuns(waiter))
					{
						Advance(waiter);
					}
				}
			}
		}

		private static bool OwnerRuns(Coroutine coroutine)
		{
			MonoBehaviour owner = coroutine.m_Owner;
			return (object)owner != null && !owner.m_Destroyed && (object)owner.m_GameObject != null &&
				owner.m_GameObject.InScene && owner.m_GameObject.activeInHierarchy;
		}

		private static bool Ready(Coroutine coroutine, int phase)
		{
			switch(coroutine.m_WaitKind)
			{
				case WaitNextFrame:
					return phase == WaitNextFrame && Time.frameCount >= coroutine.m_WaitFrame;
				case WaitSeconds:
					return phase == WaitNextFrame && Time.frameCount >= coroutine.m_WaitFrame && Time.time >= coroutine.m_WaitUntil;
				case WaitFixed:
					return phase == WaitFixed && s_FixedStepCount >= coroutine.m_WaitFrame;
				case WaitEndOfFrame:
					return phase == WaitEndOfFrame && Time.frameCount >= coroutine.m_WaitFrame;
				case WaitCoroutine:
					return phase == WaitNextFrame && ((Coroutine)coroutine.m_WaitObject).m_Done;
				case WaitAsync:
					return phase == WaitNextFrame && ((AsyncOperation)coroutine.m_WaitObject).isDone;
			}
			return false;
		}

		// resumes the coroutines that wait for this phase (WaitNextFrame: after Update; WaitFixed: after a fixed step; WaitEndOfFrame: end of frame)
		internal static void RunPhase(int phase)
		{
			if(phase == WaitEndOfFrame)
			{
				s_InEndOfFrame = true;
			}
			Coroutine[] snapshot = s_Running.ToArray();
			for(int i = 0; i < snapshot.Length; i++)
			{
				Coroutine coroutine = snapshot[i];
				if(coroutine.m_Done)
				{
					continue;
				}
				if(!OwnerRuns(coroutine))
				{
					coroutine.m_Done = true;
					continue;
				}
				if(Ready(coroutine, phase))
				{
					Advance(coroutine);
				}
			}
			s_Running.RemoveAll(c => c.m_Done);
			if(phase == WaitEndOfFrame)
			{
				s_InEndOfFrame = false;
			}
		}
	}

	internal static class Invokes
	{
		private sealed class Entry
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time;
			public float repeatRate;
			public bool cancelled;
		}

		private static readonly List<Entry> s_Entries = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string methodName, float delay, float repeatRate)
		{
			Entry entry = new Entry();
			entry.owner = owner;
			entry.methodName = methodName;
			entry.time = Time.time + (delay > 0f ? delay : 0f);
			entry.repeatRate = repeatRate;
			s_Entries.Add(entry);
		}

		internal static void Cancel(MonoBehaviour owner, string methodName)
		{
			for(int i = 0; i < s_Entries.Count; i++)
			{
				Entry entry = s_Entries[i];
				if(object.ReferenceEquals(entry.owner, owner) && (methodName == null || entry.methodName == methodName))
				{
					entry.cancelled = true;
				}
			}
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			for(int i = 0; i < s_Entries.Count; i++)
			{
				Entry entry = s_Entries[i];
				if(!entry.cancelled && object.ReferenceEquals(entry.owner, owner) && (methodName == null || entry.methodName == methodName))
				{
					return true;
				}
			}
			return false;
		}

		internal static void Clear()
		{
			s_Entries.Clear();
		}

		// calls the due ones (in the Update phase, by scaled time); they wait while their object is inactive
		internal static void Run()
		{
			Entry[] snapshot = s_Entries.ToArray();
			for(int i = 0; i < snapshot.Length; i++)
			{
				Entry entry = snapshot[i];
				if(entry.cancelled)
				{
					continue;
				}
				if((object)entry.owner == null || entry.owner.m_Destroyed)
				{
					entry.cancelled = true;
					continue;
				}
				if(Time.time < entry.time || !entry.owner.m_GameObject.InScene || !entry.owner.m_GameObject.activeInHierarchy)
				{
					continue;
				}
				if(entry.repeatRate > 0f)
				{
					entry.time += entry.repeatRate;
					if(entry.time < Time.time)
					{
						entry.time = Time.time + entry.repeatRate;
					}
				}
				else
				{
					entry.cancelled = true;
				}
				if(!Messages.Send(entry.owner, entry.methodName))
				{
					Debug.LogError("Trying to Invoke method: " + entry.owner.GetType().Name + "." + entry.methodName + " couldn't be called.");
				}
			}
			s_Entries.RemoveAll(e => e.cancelled);
		}
	}
}
