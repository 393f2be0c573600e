// Stand-in for Unity's Object (UnityEngine): identity, name, Unity's null rules for destroyed objects, Instantiate, Destroy and Find, written from the project's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal int m_InstanceID;
		internal string m_Name = "";
		internal bool m_Destroyed;
		// true for objects that stand for project assets (registered in Resources, prefabs, placeholders): never part of a scene
		internal bool m_IsAsset;
		private HideFlags m_HideFlags;

		public Object()
		{
			this.m_InstanceID = CoreRuntime.NextInstanceID();
			CoreRuntime.RegisterObject(this);
		}

		public string name
		{
			get
			{
				Component component = this as Component;
				if(component != null && (object)component.m_GameObject != null)
				{
					return component.m_GameObject.m_Name;
				}
				return this.m_Name;
			}
			set
			{
				Component component = this as Component;
				if(component != null && (object)component.m_GameObject != null)
				{
					component.m_GameObject.m_Name = value ?? "";
				}
				else
				{
					this.m_Name = value ?? "";
				}
			}
		}

		public HideFlags hideFlags
		{
			get { return this.m_HideFlags; }
			set { this.m_HideFlags = value; }
		}

		public int GetInstanceID()
		{
			return this.m_InstanceID;
		}

		public override int GetHashCode()
		{
			return this.m_InstanceID;
		}

		public override bool Equals(object other)
		{
			Object otherObject = other as Object;
			if((object)otherObject == null && other != null)
			{
				return false;
			}
			return CompareBaseObjects(this, otherObject);
		}

		public override string ToString()
		{
			return this.name + " (" + this.GetType().FullName + ")";
		}

		internal bool IsAlive
		{
			get { return !this.m_Destroyed; }
		}

		private static bool CompareBaseObjects(Object lhs, Object rhs)
		{
			bool lhsNull = (object)lhs == null;
			bool rhsNull = (object)rhs == null;
			if(lhsNull && rhsNull)
			{
				return true;
			}
			if(rhsNull)
			{
				return lhs.m_Destroyed;
			}
			if(lhsNull)
			{
				return rhs.m_Destroyed;
			}
			return object.ReferenceEquals(lhs, rhs) ||
				(lhs.m_Destroyed && rhs.m_Destroyed && lhs.m_InstanceID == rhs.m_InstanceID);
		}

		public static bool operator ==(Object x, Object y)
		{
			return CompareBaseObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !CompareBaseObjects(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return (object)exists != null && !exists.m_Destroyed;
		}


		/*
		============================================================================
		Instantiate
		============================================================================
		*/
		public static Object Instantiate(Object original)
		{
			return ObjectCloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return ObjectCloner.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return ObjectCloner.Instantiate(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return ObjectCloner.Instantiate(original, null, true, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return ObjectCloner.Instantiate(original, parent, true, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)ObjectCloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)ObjectCloner.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)ObjectCloner.Instantiate(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)ObjectCloner.Instantiate(original, null, true, true, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)ObjectCloner.Instantiate(original, parent, true, true, position, rotation);
		}


		/*
		============================================================================
		Destroy
		============================================================================
		*/
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if((object)obj == null || obj.m_Destroyed)
			{
				return;
			}
			CoreRuntime.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyImmediate(obj, false);
		}

		/// <summary>
		/// allowDestroyingAssets is ignored here, so nothing stops an asset from being destroyed;
		/// Unity refuses to destroy an asset unless this argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if((object)obj == null || obj.m_Destroyed)
			{
				return;
			}
			CoreRuntime.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if((object)target == null || target.m_Destroyed)
			{
				return;
			}
			GameObject gameObject = target as GameObject;
			if((object)gameObject == null)
			{
				Component component = target as Component;
				if((object)component != null)
				{
					gameObject = component.m_GameObject;
				}
			}
			if((object)gameObject == null || gameObject.m_IsAsset)
			{
				return;
			}
			if((object)gameObject.transform.m_Parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			CoreRuntime.MoveToScene(gameObject, SceneManagement.SceneManager.DontDestroyOnLoadHandle);
		}


		/*
		============================================================================
		Find
		============================================================================
		*/
		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = CoreRuntime.FindObjects(type, true);
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = CoreRuntime.FindObjects(typeof(T), false);
			T[] result = new T[found.Length];
			for(int i = 0; i < found.Length; i++)
			{
				result[i] = (T)found[i];
			}
			return result;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return CoreRuntime.FindObjects(type, false);
		}
	}
}
