// Stand-in for Unity's Resources (UnityEngine): the assets the host registers by path; a path nobody registered loads as a blank placeholder of the asked type with that name (kept for the next load). Written from the project's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		private sealed class Entry
		{
			public string path;
			public Object asset;
		}

		private static readonly List<Entry> s_Registered = new List<Entry>();
		private static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);


		/*
		============================================================================
		Host-facing
		============================================================================
		*/
		/// <summary>
		/// Host-facing: registers an asset under a path like "Prefabs/Enemy" (without extension,
		/// as Resources paths are). An asset without a name takes the path's last part. A
		/// GameObject becomes a prefab: it leaves the scene (see EngineHost.CreatePrefab).
		/// </summary>
		public static void Register(string path, Object asset)
		{
			if((object)asset == null)
			{
				throw new ArgumentNullException("asset");
			}
			path = Normalize(path);
			if(string.IsNullOrEmpty(asset.m_Name))
			{
				asset.m_Name = LastPart(path);
			}
			GameObject gameObject = asset as GameObject;
			if((object)gameObject == null)
			{
				Component component = asset as Component;
				if((object)component != null)
				{
					gameObject = component.m_GameObject;
				}
			}
			if((object)gameObject != null)
			{
				if(!gameObject.m_IsAsset)
				{
					CoreRuntime.MoveToScene(gameObject.transform.root.m_GameObject, 0);
				}
			}
			else
			{
				asset.m_IsAsset = true;
			}
			s_Registered.Add(new Entry { path = path, asset = asset });
		}

		internal static void ResetRegistry()
		{
			s_Registered.Clear();
			s_Placeholders.Clear();
		}

		private static string Normalize(string path)
		{
			return (path ?? "").Replace('\\', '/').Trim().Trim('/');
		}

		private static string LastPart(string path)
		{
			int slash = path.LastIndexOf('/');
			return slash >= 0 ? path.Substring(slash + 1) : path;
		}

		// an asset of the type from the registry: by path, else by asset name
		internal static Object FindRegistered(string pathOrName, Type type)
		{
			string path = Normalize(pathOrName);
			for(int i = 0; i < s_Registered.Count; i++)
			{
				Entry entry = s_Registered[i];
				if(!entry.asset.m_Destroyed && string.Equals(entry.path, path, StringComparison.OrdinalIgnoreCase))
				{
					Object asset = Typed(entry.asset, type);
					if((object)asset != null)
					{
						return asset;
					}
				}
			}
			return null;
		}

		internal static Object FindRegisteredByName(string name, Type type)
		{
			for(int i = 0; i < s_Registered.Count; i++)
			{
				Entry entry = s_Registered[i];
				if(!entry.asset.m_Destroyed && string.Equals(entry.asset.m_Name, name, StringComparison.OrdinalIgnoreCase))
				{
					Object asset = Typed(entry.asset, type);
					if((object)asset != null)
					{
						return asset;
					}
				}
			}
			return null;
		}

		// the asset as the asked type: a prefab answers a component type with its component
		private static Object Typed(Object asset, Type type)
		{
			if(type == null || type.IsInstanceOfType(asset))
			{
				return asset;
			}
			GameObject gameObject = asset as GameObject;
			if((object)gameObject != null && typeof(Component).IsAssignableFrom(type))
			{
				return gameObject.GetComponent(type);
			}
			return null;
		}

		// a blank asset of the type with the name, kept under path and type; null where the type can't be made
		internal static Object Placeholder(string path, string name, Type type)
		{
			if(type == null || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters || !typeof(Object).IsAssignableFrom(type))
			{
				return null;
			}
			string key = type.FullName + "|" + path;
			Object placeholder;
			if(s_Placeholders.TryGetValue(key, out placeholder) && !placeholder.m_Destroyed)
			{
				return placeholder;
			}
			placeholder = null;
			if(type == typeof(GameObject))
			{
				placeholder = EngineHost.CreatePrefab(name);
			}
			else if(typeof(Component).IsAssignableFrom(type))
			{
				if(typeof(Transform).IsAssignableFrom(type))
				{
					placeholder = EngineHost.CreatePrefab(name).transform;
				}
				else
				{
					placeholder = EngineHost.CreatePrefab(name).AddComponent(type);
				}
			}
			else if(typeof(ScriptableObject).IsAssignableFrom(type))
			{
				placeholder = ScriptableObject.CreateInstance(type);
			}
			else if(type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				try
				{
					placeholder = (Object)Activator.CreateInstance(type, true);
				}
				catch(Exception)
				{
					placeholder = null;
				}
			}
			if((object)placeholder == null)
			{
				return null;
			}
			placeholder.name = name;
			placeholder.m_IsAsset = true;
			s_Placeholders[key] = placeholder;
			return placeholder;
		}


		/*
		============================================================================
		Unity API
		============================================================================
		*/
		public static Object Load(string path)
		{
			return FindRegistered(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if(systemTypeInstance == null)
			{
				systemTypeInstance = typeof(Object);
			}
			Object asset = FindRegistered(path, systemTypeInstance);
			if((object)asset != null)
			{
				return asset;
			}
			if(systemTypeInstance == typeof(Object))
			{
				return null;
			}
			// A path nobody registered gives a placeholder here rather than null as in Unity. A
			// caller's null check for a missing resource therefore doesn't fire for any type that
			// Placeholder can make.
			string normalized = Normalize(path);
			return Placeholder(normalized, LastPart(normalized), systemTypeInstance);
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string folder = Normalize(path);
			List<Object> found = new List<Object>();
			for(int i = 0; i < s_Registered.Count; i++)
			{
				Entry entry = s_Registered[i];
				if(entry.asset.m_Destroyed)
				{
					continue;
				}
				if(folder.Length == 0 || string.Equals(entry.path, folder, StringComparison.OrdinalIgnoreCase) ||
					entry.path.StartsWith(folder + "/", StringComparison.OrdinalIgnoreCase))
				{
					Object asset = Typed(entry.asset, systemTypeInstance);
					if((object)asset != null)
					{
						found.Add(asset);
					}
				}
			}
			return found.ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			Object[] all = LoadAll(path, typeof(T));
			T[] result = new T[all.Length];
			for(int i = 0; i < all.Length; i++)
			{
				result[i] = (T)all[i];
			}
			return result;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// The operation is done at once in this stub, whereas Unity unloads unused assets in
			// the background and completes the operation later.
			AsyncOperation operation = new AsyncOperation();
			operation.SetDone();
			return operation;
		}
	}
}
