// Part of the Unity stand-in's core: the registry of live objects and the lifecycle rules (Awake, OnEnable, Start, OnDisable, OnDestroy, end-of-frame Destroy) behind Object, GameObject and Component.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class CoreRuntime
	{
		private static int s_NextInstanceID = 1;
		private static int s_NextOrder;

		// every live Object, in creation order (destroyed ones are dropped at the end of the frame)
		private static readonly List<Object> s_Objects = new List<Object>();
		// every live GameObject, in creation order
		private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		// every component, in the order it was added: Start, Update and the other frame messages follow this order
		private static readonly List<Component> s_Components = new List<Component>();
		// root objects in sibling order (for GetSiblingIndex of roots)
		private static readonly List<Transform> s_Roots = new List<Transform>();

		private sealed class PendingDestroy
		{
			public Object target;
			public float time;
		}
		private static readonly List<PendingDestroy> s_PendingDestroy = new List<PendingDestroy>();

		// > 0 while new GameObjects are made as assets (prefabs, placeholders)
		internal static int s_CreatingAssets;
		// > 0 while Instantiate builds a copy: lifecycle messages wait until it is complete
		internal static int s_Suspended;

		internal static bool CreatingAssets
		{
			get { return s_CreatingAssets > 0; }
		}

		internal static int NextInstanceID()
		{
			return s_NextInstanceID++;
		}

		internal static void RegisterObject(Object obj)
		{
			s_Objects.Add(obj);
		}

		internal static void RegisterGameObject(GameObject gameObject)
		{
			s_GameObjects.Add(gameObject);
			s_Roots.Add(gameObject.transform);
		}


		/*
		============================================================================
		Components
		============================================================================
		*/
		internal static Component AddComponent(GameObject gameObject, Type type)
		{
			// On a destroyed GameObject this quietly returns null. Unity throws a
			// MissingReferenceException when AddComponent is called on a destroyed object.
			if(gameObject.m_Destroyed)
			{
				return null;
			}
			if(type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
			{
				Debug.LogError("AddComponent: '" + (type != null ? type.Name : "null") + "' is not a component type that can be added.");
				return null;
			}
			if(typeof(Transform).IsAssignableFrom(type))
			{
				Transform current = gameObject.transform;
				if(current.GetType() == type)
				{
					return current;
				}
				if(type.IsAssignableFrom(current.GetType()) || current.GetType() != typeof(Transform))
				{
					return null;
				}
				return ReplaceTransform(gameObject, type);
			}
			if(type.IsDefined(typeof(DisallowMultipleComponent), true))
			{
				for(int i = 0; i < gameObject.m_Components.Count; i++)
				{
					Component existing = gameObject.m_Components[i];
					if(!existing.m_Destroyed && DisallowedTogether(existing.GetType(), type))
					{
						Debug.LogError("The component " + type.Name + " can't be added because " + gameObject.name + " already contains the same component.");
						return null;
					}
				}
			}
			object[] requirements = type.GetCustomAttributes(typeof(RequireComponent), true);
			for(int i = 0; i < requirements.Length; i++)
			{
				RequireComponent require = (RequireComponent)requirements[i];
				AddRequired(gameObject, require.m_Type0);
				AddRequired(gameObject, require.m_Type1);
				AddRequired(gameObject, require.m_Type2);
			}

			Component component;
			try
			{
				component = (Component)Activator.CreateInstance(type, true);
			}
			catch(TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException ?? ex);
				return null;
			}
			Attach(gameObject, component);
			RefreshComponent(component);
			return component;
		}

		private static bool DisallowedTogether(Type existing, Type added)
		{
			for(Type t = added; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				if(t.IsDefined(typeof(DisallowMultipleComponent), false) && t.IsAssignableFrom(existing))
				{
					return true;
				}
			}
			return false;
		}

		private static void AddRequired(GameObject gameObject, Type type)
		{
			if(type != null && (object)gameObject.GetComponent(type) == null)
			{
				AddComponent(gameObject, type);
			}
		}

		internal static void Attach(GameObject gameObject, Component component)
		{
			component.m_GameObject = gameObject;
			component.m_IsAsset = gameObject.m_IsAsset;
			component.m_Order = s_NextOrder++;
			gameObject.m_Components.Add(component);
			s_Components.Add(component);
		}

		// AddComponent<RectTransform> and the like: the new transform takes the place (and the values, parent and children) of the plain one
		internal static Transform ReplaceTransform(GameObject gameObject, Type type)
		{
			Transform old = gameObject.transform;
			Transform replacement = (Transform)Activator.CreateInstance(type, true);
			replacement.m_GameObject = gameObject;
			replacement.m_IsAsset = gameObject.m_IsAsset;
			replacement.m_Order = old.m_Order;
			replacement.m_LocalPosition = old.m_LocalPosition;
			replacement.m_LocalRotation = old.m_LocalRotation;
			replacement.m_LocalScale = old.m_LocalScale;
			replacement.m_Parent = old.m_Parent;
			replacement.m_Children.AddRange(old.m_Children);
			for(int i = 0; i < old.m_Children.Count; i++)
			{
				old.m_Children[i].m_Parent = replacement;
			}
			if((object)old.m_Parent != null)
			{
				int index = old.m_Parent.m_Children.IndexOf(old);
				old.m_Parent.m_Children[index] = replacement;
			}
			else
			{
				int index = s_Roots.IndexOf(old);
				if(index >= 0)
				{
					s_Roots[index] = replacement;
				}
			}
			old.m_Children.Clear();
			old.m_Parent = null;
			old.m_Destroyed = true;
			gameObject.m_Components[0] = replacement;
			int order = s_Components.IndexOf(old);
			if(order >= 0)
			{
				s_Components[order] = replacement;
			}
			else
			{
				s_Components.Add(replacement);
			}
			RefreshComponent(replacement);
			return replacement;
		}

		internal static bool TypeNameMatches(Type type, string name)
		{
			for(Type t = type; t != null; t = t.BaseType)
			{
				if(t.Name == name || t.FullName == name)
				{
					return true;
				}
			}
			return false;
		}

		internal static void CollectComponents<T>(GameObject gameObject, Type type, List<T> results)
		{
			for(int i = 0; i < gameObject.m_Components.Count; i++)
			{
				Component component = gameObject.m_Components[i];
				if(!component.m_Destroyed && type.IsInstanceOfType(component))
				{
					results.Add((T)(object)component);
				}
			}
		}

		internal static Component FindInChildren(GameObject gameObject, Type type, bool includeInactive)
		{
			if(!includeInactive && !gameObject.activeInHierarchy)
			{
				return null;
			}
			Component found = gameObject.GetComponent(type);
			if((object)found != null)
			{
				return found;
			}
			Transform transform = gameObject.transform;
			for(int i = 0; i < transform.m_Children.Count; i++)
			{
				found = FindInChildren(transform.m_Children[i].m_GameObject, type, includeInactive);
				if((object)found != null)
				{
					return found;
				}
			}
			return null;
		}

		internal static void CollectInChildren<T>(GameObject gameObject, Type type, bool includeInactive, List<T> results)
		{
			if(!includeInactive && !gameObject.activeInHierarchy)
			{
				return;
			}
			CollectComponents(gameObject, type, results);
			Transform transform = gameObject.transform;
			for(int i = 0; i < transform.m_Children.Count; i++)
			{
				CollectInChildren(transform.m_Children[i].m_GameObject, type, includeInactive, results);
			}
		}

		internal static Component FindInParent(GameObject gameObject, Type type, bool includeInactive)
		{
			for(Transform current = gameObject.transform; (object)current != null; current = current.m_Parent)
			{
				if(includeInactive || current.m_GameObject.activeInHierarchy)
				{
					Component found = current.m_GameObject.GetComponent(type);
					if((object)found != null)
					{
						return found;
					}
				}
			}
			return null;
		}

		internal static void CollectInParent<T>(GameObject gameObject, Type type, bool includeInactive, List<T> results)
		{
			for(Transform current = gameObject.transform; (object)current != null; current = current.m_Parent)
			{
				if(includeInactive || current.m_GameObject.activeInHierarchy)
				{
					CollectComponents(current.m_GameObject, type, results);
				}
			}
		}

		// the object and all below it, parents before children
		internal static void CollectTree(GameObject gameObject, List<GameObject> results)
		{
			results.Add(gameObject);
			Transform transform = gameObject.transform;
			for(int i = 0; i < transform.m_Children.Count; i++)
			{
				CollectTree(transform.m_Children[i].m_GameObject, results);
			}
		}


		/*
		============================================================================
		Lifecycle
		============================================================================
		*/
		private static bool EnabledFlag(Component component)
		{
			Behaviour behaviour = component as Behaviour;
			return (object)behaviour == null || behaviour.m_Enabled;
		}

		// brings a component's messages in line with its state: Awake once its object is first active in a scene, then OnEnable/OnDisable as it turns on and off
		internal static void RefreshComponent(Component component)
		{
			if(s_Suspended > 0 || component.m_Destroyed)
			{
				return;
			}
			GameObject gameObject = component.m_GameObject;
			if((object)gameObject == null)
			{
				return;
			}
			// objects outside the scenes (prefabs) or in a scene open for editing are never awake or enabled
			bool active = gameObject.InScene && gameObject.activeInHierarchy && !SceneManagement.SceneManager.IsEditing(gameObject.m_SceneHandle);
			if(active && !component.m_Awoken)
			{
				component.m_Awoken = true;
				Messages.Send(component, "Awake");
				if(component.m_Destroyed || gameObject.m_Destroyed)
				{
					return;
				}
				active = gameObject.InScene && gameObject.activeInHierarchy;
			}
			bool shouldBeEnabled = active && EnabledFlag(component);
			if(shouldBeEnabled && !component.m_EnableSent)
			{
				component.m_EnableSent = true;
				Messages.Send(component, "OnEnable");
			}
			else if(!shouldBeEnabled && component.m_EnableSent)
			{
				component.m_EnableSent = false;
				Messages.Send(component, "OnDisable");
			}
		}

		// after SetActive, SetParent or a scene move: every component below follows
		internal static void RefreshTree(GameObject gameObject)
		{
			if(s_Suspended > 0)
			{
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			CollectTree(gameObject, tree);
			for(int i = 0; i < tree.Count; i++)
			{
				GameObject current = tree[i];
				if(current.m_Destroyed)
				{
					continue;
				}
				Component[] components = current.m_Components.ToArray();
				for(int j = 0; j < components.Length; j++)
				{
					RefreshComponent(components[j]);
				}
				if(!current.InScene || !current.activeInHierarchy)
				{
					Coroutines.StopAllOn(current);
				}
			}
		}

		internal static void OnParentChanged(Transform transform)
		{
			GameObject gameObject = transform.m_GameObject;
			if((object)transform.m_Parent == null)
			{
				if(!s_Roots.Contains(transform))
				{
					s_Roots.Add(transform);
				}
			}
			else
			{
				s_Roots.Remove(transform);
				GameObject parentObject = transform.m_Parent.m_GameObject;
				if(gameObject.m_SceneHandle != parentObject.m_SceneHandle || gameObject.m_IsAsset != parentObject.m_IsAsset)
				{
					SetSceneOfTree(gameObject, parentObject.m_SceneHandle, parentObject.m_IsAsset);
				}
			}
			RefreshTree(gameObject);
		}

		internal static void SetSceneOfTree(GameObject gameObject, int sceneHandle, bool isAsset)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(gameObject, tree);
			for(int i = 0; i < tree.Count; i++)
			{
				tree[i].m_SceneHandle = sceneHandle;
				tree[i].m_IsAsset = isAsset;
				Component[] components = tree[i].m_Components.ToArray();
				for(int j = 0; j < components.Length; j++)
				{
					components[j].m_IsAsset = isAsset;
				}
			}
		}

		// moves a root object (and its tree) into a scene, or out of every scene as an asset (sceneHandle 0)
		internal static void MoveToScene(GameObject gameObject, int sceneHandle)
		{
			if((object)gameObject.transform.m_Parent != null)
			{
				gameObject.transform.SetParent(null, true);
			}
			SetSceneOfTree(gameObject, sceneHandle, sceneHandle == 0);
			RefreshTree(gameObject);
		}

		internal static int GetRootIndex(Transform transform)
		{
			int index = 0;
			for(int i = 0; i < s_Roots.Count; i++)
			{
				Transform root = s_Roots[i];
				if(object.ReferenceEquals(root, transform))
				{
					return index;
				}
				if(!root.m_Destroyed && root.m_GameObject.m_SceneHandle == transform.m_GameObject.m_SceneHandle)
				{
					index++;
				}
			}
			return 0;
		}

		internal static void SetRootIndex(Transform transform, int index)
		{
			s_Roots.Remove(transform);
			int sceneHandle = transform.m_GameObject.m_SceneHandle;
			int count = 0;
			for(int i = 0; i < s_Roots.Count; i++)
			{
				if(count == index)
				{
					s_Roots.Insert(i, transform);
					return;
				}
				if(!s_Roots[i].m_Destroyed && s_Roots[i].m_GameObject.m_SceneHandle == sceneHandle)
				{
					count++;
				}
			}
			s_Roots.Add(transform);
		}

		// root objects of a scene, in sibling order
		internal static List<GameObject> GetRoots(int sceneHandle)
		{
			List<GameObject> roots = new List<GameObject>();
			for(int i = 0; i < s_Roots.Count; i++)
			{
				Transform root = s_Roots[i];
				if(!root.m_Destroyed && (object)root.m_Parent == null && !root.m_GameObject.m_IsAsset &&
					root.m_GameObject.m_SceneHandle == sceneHandle)
				{
					roots.Add(root.m_GameObject);
				}
			}
			return roots;
		}


		/*
		============================================================================
		Destroy
		============================================================================
		*/
		internal static void QueueDestroy(Object target, float delay)
		{
			PendingDestroy pending = new PendingDestroy();
			pending.target = target;
			pending.time = Time.time + (delay > 0f ? delay : 0f);
			s_PendingDestroy.Add(pending);
		}

		// end of frame: destroys what is due
		internal static void RunPendingDestroy()
		{
			if(s_PendingDestroy.Count == 0)
			{
				return;
			}
			float now = Time.time;
			List<PendingDestroy> due = new List<PendingDestroy>();
			for(int i = 0; i < s_PendingDestroy.Count; i++)
			{
				if(s_PendingDestroy[i].time <= now)
				{
					due.Add(s_PendingDestroy[i]);
				}
			}
			for(int i = 0; i < due.Count; i++)
			{
				s_PendingDestroy.Remove(due[i]);
			}
			for(int i = 0; i < due.Count; i++)
			{
				if(!due[i].target.m_Destroyed)
				{
					DestroyNow(due[i].target);
				}
			}
		}

		internal static void DestroyNow(Object target)
		{
			if(target.m_Destroyed)
			{
				return;
			}
			GameObject gameObject = target as GameObject;
			if((object)gameObject != null)
			{
				DestroyGameObject(gameObject);
				return;
			}
			Component component = target as Component;
			if((object)component != null)
			{
				if(component is Transform && (object)component.m_GameObject != null && !component.m_GameObject.m_Destroyed)
				{
					Debug.LogError("Can't destroy Transform component of '" + component.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
					return;
				}
				DestroyComponent(component);
				return;
			}
			ScriptableObject scriptableObject = target as ScriptableObject;
			if((object)scriptableObject != null)
			{
				Messages.Send(scriptableObject, "OnDisable");
				Messages.Send(scriptableObject, "OnDestroy");
			}
			target.m_Destroyed = true;
		}

		private static void DestroyComponent(Component component)
		{
			if(component.m_EnableSent)
			{
				component.m_EnableSent = false;
				Messages.Send(component, "OnDisable");
			}
			MonoBehaviour behaviour = component as MonoBehaviour;
			if((object)behaviour != null)
			{
				Coroutines.StopAll(behaviour);
				Invokes.Cancel(behaviour, null);
			}
			if(component.m_Awoken)
			{
				Messages.Send(component, "OnDestroy");
			}
			component.m_Destroyed = true;
			if((object)component.m_GameObject != null)
			{
				component.m_GameObject.m_Components.Remove(component);
			}
		}

		private static void DestroyGameObject(GameObject gameObject)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(gameObject, tree);
			// OnDisable for the whole tree first, then OnDestroy
			for(int i = 0; i < tree.Count; i++)
			{
				Coroutines.StopAllOn(tree[i]);
				Component[] components = tree[i].m_Components.ToArray();
				for(int j = 0; j < components.Length; j++)
				{
					if(components[j].m_EnableSent)
					{
						components[j].m_EnableSent = false;
						Messages.Send(components[j], "OnDisable");
					}
				}
			}
			for(int i = 0; i < tree.Count; i++)
			{
				Component[] components = tree[i].m_Components.ToArray();
				for(int j = 0; j < components.Length; j++)
				{
					MonoBehaviour behaviour = components[j] as MonoBehaviour;
					if((object)behaviour != null)
					{
						Coroutines.StopAll(behaviour);
						Invokes.Cancel(behaviour, null);
					}
					if(components[j].m_Awoken && !components[j].m_Destroyed)
					{
						Messages.Send(components[j], "OnDestroy");
					}
				}
			}
			Transform transform = gameObject.transform;
			if((object)transform.m_Parent != null && !transform.m_Parent.m_Destroyed)
			{
				transform.m_Parent.m_Children.Remove(transform);
			}
			for(int i = 0; i < tree.Count; i++)
			{
				tree[i].m_Destroyed = true;
				for(int j = 0; j < tree[i].m_Components.Count; j++)
				{
					tree[i].m_Components[j].m_Destroyed = true;
				}
			}
		}


		/*
		============================================================================
		Find
		============================================================================
		*/
		// what FindObjectsOfType sees: active objects in a scene and their components, and loaded objects that are not assets
		private static bool Findable(Object obj)
		{
			if(obj.m_Destroyed || obj.m_IsAsset)
			{
				return false;
			}
			GameObject gameObject = obj as GameObject;
			if((object)gameObject == null)
			{
				Component component = obj as Component;
				if((object)component != null)
				{
					gameObject = component.m_GameObject;
					if((object)gameObject == null)
					{
						return false;
					}
				}
			}
			if((object)gameObject != null)
			{
				return gameObject.InScene && gameObject.activeInHierarchy;
			}
			return true;
		}

		internal static Object[] FindObjects(Type type, bool firstOnly)
		{
			List<Object> found = new List<Object>();
			if(type == null)
			{
				return found.ToArray();
			}
			for(int i = 0; i < s_Objects.Count; i++)
			{
				Object obj = s_Objects[i];
				if(type.IsInstanceOfType(obj) && Findable(obj))
				{
					found.Add(obj);
					if(firstOnly)
					{
						break;
					}
				}
			}
			return found.ToArray();
		}

		// GameObject.Find: a name, or a path of names separated by '/' (a leading '/' starts at a root)
		internal static GameObject FindGameObject(string name)
		{
			if(string.IsNullOrEmpty(name))
			{
				return null;
			}
			if(name.IndexOf('/') < 0)
			{
				for(int i = 0; i < s_GameObjects.Count; i++)
				{
					GameObject gameObject = s_GameObjects[i];
					if(gameObject.m_Name == name && gameObject.InScene && gameObject.activeInHierarchy)
					{
						return gameObject;
					}
				}
				return null;
			}
			bool fromRoot = name[0] == '/';
			string[] parts = name.Trim('/').Split('/');
			for(int i = 0; i < s_GameObjects.Count; i++)
			{
				GameObject start = s_GameObjects[i];
				if(start.m_Name != parts[0] || !start.InScene || !start.activeInHierarchy ||
					(fromRoot && (object)start.transform.m_Parent != null))
				{
					continue;
				}
				Transform found = parts.Length > 1 ? start.transform.Find(string.Join("/", parts, 1, parts.Length - 1)) : start.transform;
				if((object)found != null && found.m_GameObject.activeInHierarchy)
				{
					return found.m_GameObject;
				}
			}
			return null;
		}

		internal static List<GameObject> FindWithTag(string tag, bool firstOnly)
		{
			List<GameObject> found = new List<GameObject>();
			for(int i = 0; i < s_GameObjects.Count; i++)
			{
				GameObject gameObject = s_GameObjects[i];
				// A tag that was never defined matches nothing here, so the result is empty. Unity
				// throws a UnityException for a tag that is not defined.
				if(gameObject.m_Tag == tag && gameObject.InScene && gameObject.activeInHierarchy)
				{
					found.Add(gameObject);
					if(firstOnly)
					{
						break;
					}
				}
			}
			return found;
		}


		/*
		============================================================================
		Frame phases (called by EngineHost.Step)
		============================================================================
		*/
		// Start for every component that is enabled and has not started yet
		internal static void RunStarts()
		{
			Component[] snapshot = s_Components.ToArray();
			for(int i = 0; i < snapshot.Length; i++)
			{
				Component component = snapshot[i];
				if(!component.m_Started && component.m_EnableSent && !component.m_Destroyed)
				{
					component.m_Started = true;
					if(component is MonoBehaviour)
					{
						Messages.Send(component, "Start");
					}
				}
			}
		}

		// a frame message (Update, LateUpdate, FixedUpdate, OnGUI) to every started, enabled MonoBehaviour, in order
		internal static void SendFrameMessage(string name)
		{
			Component[] snapshot = s_Components.ToArray();
			for(int i = 0; i < snapshot.Length; i++)
			{
				Component component = snapshot[i];
				if(component.m_Started && component.m_EnableSent && !component.m_Destroyed && component is MonoBehaviour &&
					Messages.Has(component, name))
				{
					Messages.Send(component, name);
				}
			}
		}

		// a message to every MonoBehaviour in a scene (OnApplicationQuit and the like)
		internal static void SendToAll(string name, object value, bool hasValue)
		{
			Component[] snapshot = s_Components.ToArray();
			for(int i = 0; i < snapshot.Length; i++)
			{
				Component component = snapshot[i];
				if(!component.m_Destroyed && component is MonoBehaviour && (object)component.m_GameObject != null &&
					component.m_GameObject.InScene && component.m_GameObject.activeInHierarchy && Messages.Has(component, name))
				{
					Messages.Send(component, name, value, hasValue);
				}
			}
		}

		// drops destroyed objects from the lists
		internal static void Compact()
		{
			s_Objects.RemoveAll(o => o.m_Destroyed);
			s_GameObjects.RemoveAll(o => o.m_Destroyed);
			s_Components.RemoveAll(o => o.m_Destroyed);
			s_Roots.RemoveAll(o => o.m_Destroyed);
		}

		// EngineHost.Reset: destroys all objects in the scenes (with OnDisable/OnDestroy), then forgets every object
		internal static void ResetAll()
		{
			GameObject[] gameObjects = s_GameObjects.ToArray();
			for(int i = 0; i < gameObjects.Length; i++)
			{
				GameObject gameObject = gameObjects[i];
				if(!gameObject.m_Destroyed && (object)gameObject.transform.m_Parent == null)
				{
					DestroyGameObject(gameObject);
				}
			}
			Object[] objects = s_Objects.ToArray();
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].m_Destroyed = true;
			}
			s_Objects.Clear();
			s_GameObjects.Clear();
			s_Components.Clear();
			s_Roots.Clear();
			s_PendingDestroy.Clear();
			s_CreatingAssets = 0;
			s_Suspended = 0;
		}

		// scene unload: destroys the roots of one scene
		internal static void DestroyScene(int sceneHandle)
		{
			List<GameObject> roots = GetRoots(sceneHandle);
			for(int i = 0; i < roots.Count; i++)
			{
				if(!roots[i].m_Destroyed)
				{
					DestroyGameObject(roots[i]);
				}
			}
		}
	}
}
