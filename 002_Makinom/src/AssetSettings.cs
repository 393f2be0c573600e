/*
 * The game's asset bundle settings: the default path and load type of asset bundles (used by every
 * asset bundle setting without its own path) and the asset bundles that are loaded when the game
 * starts (Maki.Init calls LoadAssetBundles).
 */
using UnityEngine;

namespace Makinom
{
	public class AssetSettings : BaseData
	{
		[EditorHelp("Default Asset Bundle Path", "Define the path asset bundles are loaded from by default.\n" +
			"The asset bundles are loaded using this path and the asset bundle's name.", "")]
		public ApplicationPath defaultAssetBundlePath = new ApplicationPath(ApplicationPathType.StreamingAssetsPath);

		[EditorHelp("Default Load Type", "Select the way asset bundles are loaded by default:\n" +
			"- Load From File: Uses 'AssetBundle.LoadFromFile'.\n" +
			"- Load From Memory: Uses 'AssetBundle.LoadFromMemory' after loading the bundle's data via 'File.ReadAllBytes'.", "")]
		public AssetBundleLoadType defaultAssetBundleLoadType = AssetBundleLoadType.LoadFromFile;

		[EditorArray(false, "Add Asset Bundle", "Adds an asset bundle that is loaded when the game starts.", "",
			"Remove", "Removes this asset bundle.", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] { "Asset Bundle", "The asset bundle is loaded when the game starts.", "" })]
		[EditorInfo(separator = true)]
		public AssetBundleSettings[] loadAtStart = new AssetBundleSettings[0];

		public AssetSettings()
		{
		}

		/// <summary>
		/// Loads the asset bundles that are loaded when the game starts.
		/// </summary>
		public void LoadAssetBundles()
		{
			for(int i = 0; i < this.loadAtStart.Length; i++)
			{
				if(this.loadAtStart[i] != null && this.loadAtStart[i].assetBundleName != "")
				{
					this.loadAtStart[i].LoadBundle();
				}
			}
		}
	}
}
