// Stand-in for Unity's Component (UnityEngine): a part of a GameObject, forwarding lookups and messages to it, written from the project's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		// lifecycle state kept by CoreRuntime
		internal bool m_Awoken;
		internal bool m_EnableSent;
		internal bool m_Started;
		internal int m_Order;

		public Component()
		{
		}

		/// <summary>
		/// This still returns the object after the component is destroyed. Unity throws a
		/// MissingReferenceException when a destroyed component is accessed.
		/// </summary>
		public GameObject gameObject
		{
			get { return this.m_GameObject; }
		}

		public Transform transform
		{
			get { return (object)this.m_GameObject != null ? this.m_GameObject.transform : null; }
		}

		/// <summary>
		/// If the component has no GameObject, both accessors throw a NullReferenceException here.
		/// Unity reports a destroyed or missing object with its own exception type instead.
		/// </summary>
		public string tag
		{
			get { return this.m_GameObject.tag; }
			set { this.m_GameObject.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return this.m_GameObject.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return this.m_GameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return this.m_GameObject.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return this.m_GameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return this.m_GameObject.GetComponents<T>();
		}

		public void GetComponents<T>(List<T> results)
		{
			this.m_GameObject.GetComponents<T>(results);
		}

		public Component[] GetComponents(Type type)
		{
			return this.m_GameObject.GetComponents(type);
		}

		public void GetComponents(Type type, List<Component> results)
		{
			this.m_GameObject.GetComponents(type, results);
		}

		public T GetComponentInChildren<T>()
		{
			return this.m_GameObject.GetComponentInChildren<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return this.m_GameObject.GetComponentInChildren<T>(includeInactive);
		}

		public Component GetComponentInChildren(Type t)
		{
			return this.m_GameObject.GetComponentInChildren(t);
		}

		public Component GetComponentInChildren(Type t, bool includeInactive)
		{
			return this.m_GameObject.GetComponentInChildren(t, includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return this.m_GameObject.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return this.m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void GetComponentsInChildren<T>(List<T> results)
		{
			this.m_GameObject.GetComponentsInChildren<T>(results);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			this.m_GameObject.GetComponentsInChildren<T>(includeInactive, results);
		}

		public Component[] GetComponentsInChildren(Type t)
		{
			return this.m_GameObject.GetComponentsInChildren(t);
		}

		public Component[] GetComponentsInChildren(Type t, bool includeInactive)
		{
			return this.m_GameObject.GetComponentsInChildren(t, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return this.m_GameObject.GetComponentInParent<T>();
		}

		public Component GetComponentInParent(Type t)
		{
			return this.m_GameObject.GetComponentInParent(t);
		}

		public T[] GetComponentsInParent<T>()
		{
			return this.m_GameObject.GetComponentsInParent<T>();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			return this.m_GameObject.GetComponentsInParent<T>(includeInactive);
		}

		public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
		{
			this.m_GameObject.GetComponentsInParent<T>(includeInactive, results);
		}

		public Component[] GetComponentsInParent(Type t)
		{
			return this.m_GameObject.GetComponentsInParent(t);
		}

		public Component[] GetComponentsInParent(Type t, bool includeInactive)
		{
			return this.m_GameObject.GetComponentsInParent(t, includeInactive);
		}

		public void SendMessage(string methodName)
		{
			this.m_GameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			this.m_GameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			this.m_GameObject.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			this.m_GameObject.SendMessage(methodName, value, options);
		}

		public void SendMessageUpwards(string methodName)
		{
			this.m_GameObject.SendMessageUpwards(methodName);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			this.m_GameObject.SendMessageUpwards(methodName, value);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			this.m_GameObject.SendMessageUpwards(methodName, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			this.m_GameObject.SendMessageUpwards(methodName, value, options);
		}

		public void BroadcastMessage(string methodName)
		{
			this.m_GameObject.BroadcastMessage(methodName);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			this.m_GameObject.BroadcastMessage(methodName, parameter);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			this.m_GameObject.BroadcastMessage(methodName, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			this.m_GameObject.BroadcastMessage(methodName, parameter, options);
		}
	}
}
