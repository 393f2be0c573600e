// Stand-in for Unity's AssetBundle (UnityEngine): a bundle the host prepares as a folder (its files are the assets; text files load as TextAsset) or as a text file listing asset names one a line; LoadAsset answers from the Resources registry first. Written from the project's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		private static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();

		private string m_Source;
		private bool m_IsFolder;
		private readonly List<string> m_AssetNames = new List<string>();
		private bool m_Unloaded;

		private AssetBundle()
		{
		}

		internal static void ResetBundles()
		{
			s_Loaded.Clear();
		}

		public static AssetBundle LoadFromFile(string path)
		{
			if(string.IsNullOrEmpty(path))
			{
				return null;
			}
			string full;
			try
			{
				full = Path.GetFullPath(path);
			}
			catch(Exception)
			{
				return null;
			}
			for(int i = 0; i < s_Loaded.Count; i++)
			{
				if(string.Equals(s_Loaded[i].m_Source, full, StringComparison.Ordinal))
				{
					Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
					return null;
				}
			}
			AssetBundle bundle;
			if(Directory.Exists(full))
			{
				bundle = new AssetBundle();
				bundle.m_IsFolder = true;
				string[] files = Directory.GetFiles(full, "*", SearchOption.AllDirectories);
				Array.Sort(files, StringComparer.Ordinal);
				for(int i = 0; i < files.Length; i++)
				{
					bundle.m_AssetNames.Add(Path.GetRelativePath(full, files[i]).Replace('\\', '/'));
				}
			}
			else if(File.Exists(full))
			{
				bundle = FromManifest(File.ReadAllBytes(full));
			}
			else
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			bundle.m_Source = full;
			bundle.m_Name = Path.GetFileName(full.TrimEnd('/', '\\'));
			bundle.m_IsAsset = true;
			s_Loaded.Add(bundle);
			return bundle;
		}

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			if(binary == null)
			{
				return null;
			}
			// Any bytes become a bundle here, read as a list of asset names. Unity returns null
			// for data that is not an AssetBundle.
			AssetBundle bundle = FromManifest(binary);
			bundle.m_IsAsset = true;
			s_Loaded.Add(bundle);
			return bundle;
		}

		private static AssetBundle FromManifest(byte[] data)
		{
			AssetBundle bundle = new AssetBundle();
			string text = Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
			string[] lines = text.Split('\n');
			for(int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].Trim();
				if(line.Length > 0 && !line.StartsWith("#", StringComparison.Ordinal))
				{
					bundle.m_AssetNames.Add(line.Replace('\\', '/'));
				}
			}
			return bundle;
		}

		// the bundle entry an asset name stands for: full entry, or its file name with or without extension
		private string FindEntry(string name)
		{
			if(string.IsNullOrEmpty(name))
			{
				return null;
			}
			string wanted = name.Replace('\\', '/');
			for(int i = 0; i < this.m_AssetNames.Count; i++)
			{
				string entry = this.m_AssetNames[i];
				string fileName = entry.Substring(entry.LastIndexOf('/') + 1);
				int dot = fileName.LastIndexOf('.');
				string bareName = dot > 0 ? fileName.Substring(0, dot) : fileName;
				if(string.Equals(entry, wanted, StringComparison.OrdinalIgnoreCase) ||
					string.Equals(fileName, wanted, StringComparison.OrdinalIgnoreCase) ||
					string.Equals(bareName, wanted, StringComparison.OrdinalIgnoreCase))
				{
					return entry;
				}
			}
			return null;
		}

		public bool Contains(string name)
		{
			return !this.m_Unloaded && this.FindEntry(name) != null;
		}

		public string[] GetAllAssetNames()
		{
			return this.m_AssetNames.ToArray();
		}

		public Object LoadAsset(string name)
		{
			return this.LoadAsset(name, typeof(Object));
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return this.LoadAsset(name, typeof(T)) as T;
		}

		public Object LoadAsset(string name, Type type)
		{
			if(this.m_Unloaded || string.IsNullOrEmpty(name))
			{
				return null;
			}
			if(type == null)
			{
				type = typeof(Object);
			}
			string entry = this.FindEntry(name);
			if(entry == null)
			{
				return null;
			}
			string bareName = entry.Substring(entry.LastIndexOf('/') + 1);
			int dot = bareName.LastIndexOf('.');
			if(dot > 0 && this.m_IsFolder)
			{
				bareName = bareName.Substring(0, dot);
			}
			string registryPath = this.m_Name + "/" + bareName;
			Object asset = Resources.FindRegistered(registryPath, type);
			if((object)asset == null)
			{
				asset = Resources.FindRegistered(entry, type);
			}
			if((object)asset == null)
			{
				asset = Resources.FindRegisteredByName(bareName, type);
			}
			if((object)asset != null)
			{
				return asset;
			}
			if(this.m_IsFolder && (type == typeof(Object) || type == typeof(TextAsset)))
			{
				string file = Path.Combine(this.m_Source, entry);
				TextAsset textAsset = new TextAsset(File.ReadAllBytes(file));
				textAsset.m_Name = bareName;
				textAsset.m_IsAsset = true;
				return textAsset;
			}
			return Resources.Placeholder("AssetBundle:" + this.m_Name + "/" + entry, bareName, type);
		}

		/// <summary>
		/// The argument is ignored, so assets already loaded from the bundle stay alive. Unity
		/// destroys them when unloadAllLoadedObjects is true.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			this.m_Unloaded = true;
			s_Loaded.Remove(this);
			this.m_Destroyed = true;
		}
	}
}
