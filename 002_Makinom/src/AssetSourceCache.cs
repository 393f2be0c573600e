/*
 * Loads asset bundles once and keeps them, so that every asset source and setting that names the
 * same bundle file uses the same loaded bundle (a bundle can't be loaded twice). Assets are then
 * loaded by name from the cached bundle.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Makinom
{
	public class AssetSourceCache
	{
		private static AssetSourceCache instance;

		// Loaded bundles by their full path.
		private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

		private AssetSourceCache()
		{
		}

		public static AssetSourceCache Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new AssetSourceCache();
				}
				return instance;
			}
		}

		/// <summary>
		/// Gets the asset bundle at a path, loading it the first time (from the file, or from the
		/// file's bytes in memory). Null when it can't be loaded; it is tried again next time.
		/// </summary>
		/// <param name="path">The full path of the bundle file.</param>
		/// <param name="loadType">How the bundle is loaded.</param>
		public AssetBundle LoadAssetBundle(string path, AssetBundleLoadType loadType)
		{
			AssetBundle bundle;
			if (bundles.TryGetValue(path, out bundle) && bundle != null)
			{
				return bundle;
			}

			bundle = null;
			if (AssetBundleLoadType.LoadFromMemory == loadType)
			{
				if (File.Exists(path))
				{
					bundle = AssetBundle.LoadFromMemory(File.ReadAllBytes(path));
				}
			}
			else
			{
				bundle = AssetBundle.LoadFromFile(path);
			}

			if (bundle != null)
			{
				bundles[path] = bundle;
			}
			else
			{
				bundles.Remove(path);
			}
			return bundle;
		}

		/// <summary>
		/// Gets an asset by name from the asset bundle at a path; null when the bundle or the asset
		/// isn't there.
		/// </summary>
		public T GetFromAssetBundle<T>(string path, string assetName, AssetBundleLoadType loadType) where T : UnityEngine.Object
		{
			AssetBundle bundle = LoadAssetBundle(path, loadType);
			return bundle != null ? bundle.LoadAsset<T>(assetName) : null;
		}
	}
}
