// Stand-in for the newer version's editor data handling (namespace GamingIsLove.Makinom.Editor): asset lists that create data assets with fresh GUIDs, saved as one file each under the data folder; written from 004's calls.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GamingIsLove.Makinom.Editor
{
	public class GenericAssetList<T, V> where T : MakinomGenericAsset<V> where V : BaseIndexData, new()
	{
		public List<T> assets = new List<T>();

		/// <summary>Creates a new asset of the kind and adds it to the list.</summary>
		public T Add(EditorDataHandler dataHandler)
		{
			T asset = ScriptableObject.CreateInstance<T>();
			asset.name = typeof(T).Name + " " + this.assets.Count;
			this.assets.Add(asset);
			return asset;
		}
	}

	public class EditorDataHandler
	{
		private Dictionary<Type, object> lists = new Dictionary<Type, object>();

		// the lists in the order they were first asked for
		private List<Func<IEnumerable<IMakinomGenericAsset>>> all = new List<Func<IEnumerable<IMakinomGenericAsset>>>();

		public EditorDataHandler()
		{
		}

		public GenericAssetList<T, V> GetAssets<T, V>() where T : MakinomGenericAsset<V> where V : BaseIndexData, new()
		{
			object list;
			if(!this.lists.TryGetValue(typeof(T), out list))
			{
				GenericAssetList<T, V> created = new GenericAssetList<T, V>();
				list = created;
				this.lists.Add(typeof(T), created);
				this.all.Add(() => created.assets);
			}
			return (GenericAssetList<T, V>)list;
		}

		/// <summary>Writes each data asset to "path/&lt;asset type&gt;_&lt;GUID&gt;.asset".</summary>
		public void SaveChanges(bool encrypt, string path)
		{
			Directory.CreateDirectory(path);
			for(int i = 0; i < this.all.Count; i++)
			{
				foreach(IMakinomGenericAsset asset in this.all[i]())
				{
					File.WriteAllText(Path.Combine(path, asset.GetType().Name + "_" + asset.EditorSettings.GUID + ".asset"), asset.ToString());
				}
			}
		}
	}

	public static class MakinomAssetHelper
	{
		// asset paths as Unity's (relative to the project folder); a host may set them
		public static string DATA_PATH = "Assets/Makinom/Data";

		public static string PROJECT_PATH = "Assets/Makinom/Project.asset";

		/// <summary>Stamps the project's save time (the settings keep their data in the project as it is set).</summary>
		public static void SaveProjectAsset()
		{
			if(Maki.Project != null)
			{
				Maki.Project.SaveTime = DateTime.Now.ToString();
			}
		}

		/// <summary>The prefabs known to the project (those registered with Resources).</summary>
		public static List<GameObject> GetAllPrefabs()
		{
			return new List<GameObject>(Resources.LoadAll<GameObject>(""));
		}
	}
}
