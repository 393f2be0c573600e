// Stand-in for Unity's GameObject (UnityEngine): a node of the scene graph with components, tag, layer and active state, written from the project's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds a scene-graph node's components, tag, layer, active flag and scene handle. The
	/// constructor puts a Transform first, and the transform getter reads it back from index 0.
	/// Component lookups, searches and messages hand their work to CoreRuntime and Messages.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal string m_Tag = "Untagged";
		internal int m_Layer;
		// scene handle (see SceneManager); 0 for prefabs and other assets, which are in no scene
		internal int m_SceneHandle;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, null)
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.m_Name = name ?? "";
			this.m_IsAsset = CoreRuntime.CreatingAssets;
			this.m_SceneHandle = this.m_IsAsset ? 0 : SceneManagement.SceneManager.HandleForNewObjects;
			Transform transform = new Transform();
			transform.m_GameObject = this;
			transform.m_IsAsset = this.m_IsAsset;
			this.m_Components.Add(transform);
			CoreRuntime.RegisterGameObject(this);
			if(components != null)
			{
				for(int i = 0; i < components.Length; i++)
				{
					if(components[i] != null)
					{
						this.AddComponent(components[i]);
					}
				}
			}
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return this.m_Components.Count > 0 ? this.m_Components[0] as Transform : null; }
		}

		public string tag
		{
			get { return this.m_Tag; }
			// Any string is accepted here, and null or empty becomes Untagged; Unity rejects a tag
			// that is not defined in its tag list with an error.
			set { this.m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public int layer
		{
			get { return this.m_Layer; }
			// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error
			// otherwise.
			set { this.m_Layer = value; }
		}

		public bool activeSelf
		{
			get { return this.m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if(this.m_Destroyed || !this.m_ActiveSelf)
				{
					return false;
				}
				Transform parent = this.transform != null ? this.transform.m_Parent : null;
				return (object)parent == null || parent.m_GameObject.activeInHierarchy;
			}
		}

		public SceneManagement.Scene scene
		{
			get { return new SceneManagement.Scene(this.m_SceneHandle); }
		}

		internal bool InScene
		{
			get { return this.m_SceneHandle != 0 && !this.m_IsAsset && !this.m_Destroyed; }
		}

		public void SetActive(bool value)
		{
			if(this.m_Destroyed || this.m_ActiveSelf == value)
			{
				return;
			}
			this.m_ActiveSelf = value;
			CoreRuntime.RefreshTree(this);
		}

		public bool CompareTag(string tag)
		{
			// A plain string comparison, so an undefined tag just gives false; Unity logs an error
			// for it.
			return this.m_Tag == tag;
		}


		/*
		============================================================================
		Components
		============================================================================
		*/
		public T AddComponent<T>() where T : Component
		{
			return this.AddComponent(typeof(T)) as T;
		}

		public Component AddComponent(Type componentType)
		{
			return CoreRuntime.AddComponent(this, componentType);
		}

		public T GetComponent<T>()
		{
			return (T)(object)this.GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			if(type == null)
			{
				return null;
			}
			for(int i = 0; i < this.m_Components.Count; i++)
			{
				Component component = this.m_Components[i];
				if(!component.m_Destroyed && type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			for(int i = 0; i < this.m_Components.Count; i++)
			{
				Component component = this.m_Components[i];
				if(!component.m_Destroyed && CoreRuntime.TypeNameMatches(component.GetType(), type))
				{
					return component;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			this.GetComponents<T>(list);
			return list.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			CoreRuntime.CollectComponents(this, typeof(T), results);
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			CoreRuntime.CollectComponents(this, type, list);
			return list.ToArray();
		}

		public void GetComponents(Type type, List<Component> results)
		{
			results.Clear();
			CoreRuntime.CollectComponents(this, type, results);
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)this.GetComponentInChildren(typeof(T), false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)this.GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type)
		{
			return this.GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			return CoreRuntime.FindInChildren(this, type, includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return this.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CoreRuntime.CollectInChildren(this, typeof(T), includeInactive, list);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(List<T> results)
		{
			this.GetComponentsInChildren<T>(false, results);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			CoreRuntime.CollectInChildren(this, typeof(T), includeInactive, results);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return this.GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CoreRuntime.CollectInChildren(this, type, includeInactive, list);
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)this.GetComponentInParent(typeof(T));
		}

		public Component GetComponentInParent(Type type)
		{
			return CoreRuntime.FindInParent(this, type, false);
		}

		public T[] GetComponentsInParent<T>()
		{
			return this.GetComponentsInParent<T>(false);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CoreRuntime.CollectInParent(this, typeof(T), includeInactive, list);
			return list.ToArray();
		}

		public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			CoreRuntime.CollectInParent(this, typeof(T), includeInactive, results);
		}

		public Component[] GetComponentsInParent(Type type)
		{
			return this.GetComponentsInParent(type, false);
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CoreRuntime.CollectInParent(this, type, includeInactive, list);
			return list.ToArray();
		}


		/*
		============================================================================
		Messages
		============================================================================
		*/
		public void SendMessage(string methodName)
		{
			this.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			this.SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			this.SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.SendToGameObject(this, methodName, value);
			if(!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void SendMessageUpwards(string methodName)
		{
			this.SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			this.SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			this.SendMessageUpwards(methodName, null, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			Transform current = this.transform;
			while((object)current != null)
			{
				if(Messages.SendToGameObject(current.m_GameObject, methodName, value))
				{
					received = true;
				}
				current = current.m_Parent;
			}
			if(!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName)
		{
			this.BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			this.BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			this.BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			List<GameObject> tree = new List<GameObject>();
			CoreRuntime.CollectTree(this, tree);
			bool received = false;
			for(int i = 0; i < tree.Count; i++)
			{
				if(Messages.SendToGameObject(tree[i], methodName, parameter))
				{
					received = true;
				}
			}
			if(!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}


		/*
		============================================================================
		Find
		============================================================================
		*/
		public static GameObject Find(string name)
		{
			return CoreRuntime.FindGameObject(name);
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			List<GameObject> list = CoreRuntime.FindWithTag(tag, true);
			return list.Count > 0 ? list[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return CoreRuntime.FindWithTag(tag, false).ToArray();
		}
	}
}
