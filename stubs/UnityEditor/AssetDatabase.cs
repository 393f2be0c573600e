// Stand-in for Unity's AssetDatabase (UnityEditor): assets by path in a project folder on disk; each asset is written there as its text (ToString) on CreateAsset and SaveAssets; written from 004's calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEditor
{
	public static class AssetDatabase
	{
		private sealed class Entry
		{
			public string path;
			public string guid;
			public UnityEngine.Object asset;
		}

		private static readonly List<Entry> s_Assets = new List<Entry>();

		/// <summary>Host-facing: the project folder that asset paths ("Assets/...") are relative to; the current directory unless set.</summary>
		public static string ProjectFolder = Directory.GetCurrentDirectory();

		/// <summary>Host-facing: forgets all assets (the files stay).</summary>
		public static void Reset()
		{
			s_Assets.Clear();
		}

		private static string FullPath(string path)
		{
			return Path.Combine(ProjectFolder, path);
		}

		private static Entry FindPath(string path)
		{
			for(int i = 0; i < s_Assets.Count; i++)
			{
				if(s_Assets[i].path == path)
				{
					return s_Assets[i];
				}
			}
			return null;
		}

		private static Entry FindAsset(UnityEngine.Object asset)
		{
			for(int i = 0; i < s_Assets.Count; i++)
			{
				if((object)s_Assets[i].asset == (object)asset)
				{
					return s_Assets[i];
				}
			}
			return null;
		}

		private static void Write(Entry entry)
		{
			string full = FullPath(entry.path);
			string folder = Path.GetDirectoryName(full);
			if(!string.IsNullOrEmpty(folder))
			{
				Directory.CreateDirectory(folder);
			}
			File.WriteAllText(full, entry.asset.ToString());
		}

		/// <summary>Stores the asset under the path (replacing what was there) and writes its file; the asset takes the file's name.</summary>
		public static void CreateAsset(UnityEngine.Object asset, string path)
		{
			if((object)asset == null)
			{
				throw new ArgumentNullException("asset");
			}
			Entry entry = FindPath(path);
			if(entry == null)
			{
				entry = new Entry();
				entry.path = path;
				entry.guid = Guid.NewGuid().ToString("N");
				s_Assets.Add(entry);
			}
			entry.asset = asset;
			asset.name = Path.GetFileNameWithoutExtension(path);
			Write(entry);
		}

		/// <summary>Writes every asset's file.</summary>
		public static void SaveAssets()
		{
			for(int i = 0; i < s_Assets.Count; i++)
			{
				if(s_Assets[i].asset != null)
				{
					Write(s_Assets[i]);
				}
			}
		}

		public static void Refresh()
		{
		}

		public static string GetAssetPath(UnityEngine.Object asset)
		{
			Entry entry = FindAsset(asset);
			return entry != null ? entry.path : "";
		}

		public static UnityEngine.Object LoadAssetAtPath(string path, Type type)
		{
			Entry entry = FindPath(path);
			return entry != null && type.IsInstanceOfType(entry.asset) ? entry.asset : null;
		}

		public static T LoadAssetAtPath<T>(string path) where T : UnityEngine.Object
		{
			return LoadAssetAtPath(path, typeof(T)) as T;
		}

		/// <summary>Renames the asset's file in its folder (a name without extension keeps the old one); "" on success, else the error.</summary>
		public static string RenameAsset(string pathName, string newName)
		{
			Entry entry = FindPath(pathName);
			if(entry == null)
			{
				return "Asset not found: " + pathName;
			}
			if(!Path.HasExtension(newName))
			{
				newName += Path.GetExtension(pathName);
			}
			string folder = Path.GetDirectoryName(pathName);
			string newPath = string.IsNullOrEmpty(folder) ? newName : folder.Replace('\\', '/') + "/" + newName;
			if(FindPath(newPath) != null)
			{
				return "An asset already exists at " + newPath;
			}
			if(File.Exists(FullPath(pathName)))
			{
				File.Move(FullPath(pathName), FullPath(newPath));
			}
			entry.path = newPath;
			entry.asset.name = Path.GetFileNameWithoutExtension(newPath);
			return "";
		}

		public static bool DeleteAsset(string path)
		{
			Entry entry = FindPath(path);
			if(entry == null)
			{
				return false;
			}
			s_Assets.Remove(entry);
			if(File.Exists(FullPath(path)))
			{
				File.Delete(FullPath(path));
			}
			return true;
		}

		/// <summary>The GUIDs of the assets matching the filter: words of the name, and "t:TypeName" for the asset's type or a base type.</summary>
		public static string[] FindAssets(string filter)
		{
			string[] words = (filter != null ? filter : "").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			List<string> found = new List<string>();
			for(int i = 0; i < s_Assets.Count; i++)
			{
				Entry entry = s_Assets[i];
				if(entry.asset == null)
				{
					continue;
				}
				bool match = true;
				for(int w = 0; w < words.Length && match; w++)
				{
					if(words[w].StartsWith("t:", StringComparison.Ordinal))
					{
						match = false;
						for(Type type = entry.asset.GetType(); type != null && !match; type = type.BaseType)
						{
							match = type.Name == words[w].Substring(2);
						}
					}
					else
					{
						match = entry.asset.name.IndexOf(words[w], StringComparison.OrdinalIgnoreCase) >= 0;
					}
				}
				if(match)
				{
					found.Add(entry.guid);
				}
			}
			return found.ToArray();
		}

		public static string GUIDToAssetPath(string guid)
		{
			for(int i = 0; i < s_Assets.Count; i++)
			{
				if(s_Assets[i].guid == guid)
				{
					return s_Assets[i].path;
				}
			}
			return "";
		}
	}
}
