/*
 * A self-contained reference to one named asset inside one asset bundle. It carries its own path
 * origin, path and load type instead of using the shared asset bundle settings. GetAsset builds
 * the bundle's full path the way ApplicationPath does and asks the shared AssetSourceCache for the
 * asset of the requested type.
 */
using System;
using System.IO;
using UnityEngine;

namespace Makinom
{
  /// <summary>
  /// A simple asset bundle that can be used for texts.
  /// </summary>
  [Serializable]
  public class AssetBundleSimple : BaseData
  {
    #region Public fields

    /// <summary>
    /// The asset name.
    /// </summary>
    [EditorHelp("Asset Name", "Define the name of the asset in the asset bundle.", "")]
    [EditorInfo(expandWidth = true)]
    public string assetName = "";

    /// <summary>
    /// The asset bundle name.
    /// </summary>
    [EditorHelp("Asset Bundle Name", "Define the name of the asset bundle.", "")]
    [EditorInfo(expandWidth = true)]
    public string assetBundleName = "";

    /// <summary>
    /// The path origin.
    /// </summary>
    [EditorHelp("Path Origin", "Select where the path is located:\n- None: Only uses the defined path.\n- Data Path: Uses 'Application.dataPath'.\n- Persistent Data Path: Uses 'Application.persistentDataPath'.\n- Streaming Asset Path: Uses 'Application.streamingAssetsPath', usually located at 'Assets/StreamingAssets/' in your Unity project.\n- Temporary Cache Path: Uses 'Application.temporaryCachePath'.", "")]
    public ApplicationPathType pathOrigin = ApplicationPathType.DataPath;

    /// <summary>
    /// The path.
    /// </summary>
    [EditorHelp("Path", "Define the path within the path origin.", "")]
    public string path = "";

    /// <summary>
    /// The type of the bundle load.
    /// </summary>
    [EditorHelp("Load Type", "Select the way this asset bundle will be loaded:\n- Load From File: Uses 'AssetBundle.LoadFromFile'.\n- Load From Memory: Uses 'AssetBundle.LoadFromMemory' after loading the bundle's data via 'File.ReadAllBytes'.", "")]
    public AssetBundleLoadType loadType = AssetBundleLoadType.LoadFromFile;
    #endregion

    #region Public methods

    /// <summary>
    /// Gets the loaded asset.
    /// </summary>
    /// <returns>Returns the asset.</returns>
    public T GetAsset<T>() where T : UnityEngine.Object
    {
      // The bundle file path is the origin-resolved path with the bundle name appended. For
      // example, origin DataPath, path "Bundles" and bundle "texts" give dataPath/Bundles/texts,
      // and assetName is then looked up inside that bundle. Unlike AssetBundleSettings, there is
      // no fallback to a default bundle path or load type.
      return AssetSourceCache.Instance.GetFromAssetBundle<T>(Path.Combine(ApplicationPath.GetPath(pathOrigin, path), assetBundleName), assetName, loadType);
    }
    #endregion
  }
}
