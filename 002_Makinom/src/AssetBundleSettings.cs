/*
 * Describes where one asset bundle lives and how it is loaded. It uses either its own path and
 * load type or the defaults from the game's asset settings. GetBundlePath and LoadType both branch
 * on ownPath, and LoadBundle hands their results to the shared AssetSourceCache. The path object
 * is meant to exist only while ownPath is set: the OwnPath setter and the bool constructor create
 * it with the streaming assets origin, and the setter discards it again.
 */
using UnityEngine;

namespace Makinom
{
  /// <summary>
  /// Describes a asset bundle setting.
  /// </summary>
  public class AssetBundleSettings : BaseData
  {
    #region Public vars

    /// <summary>
    /// The asset bundle path.
    /// </summary>
    [EditorHelp("Asset Bundle Path", "Define the path the asset bundle will be available at.\nThe asset bundle will be loaded using 'AssetBundle.LoadFromFile' using this path (and the asset bundle name).", "")]
    [EditorLayout("ownPath", true, autoInit = true)]
    public ApplicationPath path;

    /// <summary>
    /// The asset bundle name.
    /// </summary>
    [EditorHelp("Asset Bundle Name", "Define the name of the asset bundle.", "")]
    [EditorInfo(expandWidth = true)]
    public string assetBundleName = "";

    /// <summary>
    /// Defines if this asset bundle has its own path. If not it's also loaded at 'Maki.GameSettings.assetSettings.defaultAssetBundlePath'.
    /// </summary>
    [EditorHelp("Own Asset Bundle Path", "This asset bundle overrides the default asset bundle path defined in the game settings.", "")]
    public bool ownPath = false;

    /// <summary>
    /// The type of the bundle load.
    /// </summary>
    [EditorHelp("Load Type", "Select the way this asset bundle will be loaded:\n- Load From File: Uses 'AssetBundle.LoadFromFile'.\n- Load From Memory: Uses 'AssetBundle.LoadFromMemory' after loading the bundle's data via 'File.ReadAllBytes'.", "")]
    [EditorLayout(endCheckGroup = true)]
    public AssetBundleLoadType loadType = AssetBundleLoadType.LoadFromFile;
    #endregion

    #region Constructors

    /// <summary>
    /// Creates an empty asset bundle setting instance.
    /// </summary>
    public AssetBundleSettings()
    {
    }

    /// <summary>
    /// Creates a new asset bundle setting instance with the specified value.
    /// </summary>
    /// <param name="ownPath">Defines if this asset bundle has its own path. If not it's also loaded at 'Maki.GameSettings.assetSettings.defaultAssetBundlePath'.</param>
    public AssetBundleSettings(bool ownPath)
    {
      this.ownPath = ownPath;
      // The own path starts at the streaming assets origin with an empty relative path.
      path = new ApplicationPath(ApplicationPathType.StreamingAssetsPath);
    }

    /// <summary>
    /// Creates a new asset bundle setting instance with the specified value.
    /// </summary>
    /// <param name="assetBundleName">The name of the asset bundle.</param>
    public AssetBundleSettings(string assetBundleName)
    {
      // Leaves path null and ownPath false, so this instance resolves through the default bundle
      // path and load type.
      this.assetBundleName = assetBundleName;
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Gets the asset bundle path.
    /// </summary>
    /// <returns>Returns the asset bundle path.</returns>
    public string GetBundlePath()
    {
      if (ownPath)
      {
        // The bundle name is appended to this instance's own path. For example, a streaming assets
        // origin with path "Bundles" and name "ui" gives streamingAssetsPath/Bundles/ui. path must
        // be set whenever ownPath is true; setting the ownPath field directly instead of through
        // OwnPath does not create it.
        return System.IO.Path.Combine(path.Get(), assetBundleName);
      }
      else
      {
        // Without an own path the bundle name is appended to the game settings' default bundle
        // path.
        return System.IO.Path.Combine(Maki.GameSettings.assetSettings.defaultAssetBundlePath.Get(), assetBundleName);
      }
    }

    /// <summary>
    /// Loads the asset bundle.
    /// </summary>
    /// <returns>Returns the loaded asset bundle.</returns>
    public AssetBundle LoadBundle()
    {
      // Both the path and the load type are resolved at call time, so later changes to the game's
      // asset settings apply to bundles without an own path.
      return AssetSourceCache.Instance.LoadAssetBundle(GetBundlePath(), LoadType);
    }

    /// <summary>
    /// Gets the asset bundle type of load.
    /// </summary>
    public AssetBundleLoadType LoadType
    {
      get
      {
        // The stored loadType counts only together with an own path. Otherwise the global default
        // load type applies, even if loadType was changed.
        return ownPath ? loadType : Maki.GameSettings.assetSettings.defaultAssetBundleLoadType;
      }
    }

    /// <summary>
    /// Gets or sets the name of the asset bundle.
    /// </summary>
    public string Name
    {
      get
      {
        return assetBundleName;
      }
      set
      {
        assetBundleName = value;
      }
    }

    /// <summary>
    /// Gets or sets if the asset bundle has its own path.
    /// </summary>
    public bool OwnPath
    {
      get
      {
        return ownPath;
      }
      set
      {
        // Only a real change touches path, so assigning the current value keeps an existing custom
        // path.
        if (ownPath != value)
        {
          ownPath = value;

          if (ownPath)
          {
            path = new ApplicationPath(ApplicationPathType.StreamingAssetsPath);
          }
          else
          {
            // Turning the own path off discards the custom path. Turning it on again starts over
            // from an empty streaming assets path.
            path = null;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the asset bundle path.
    /// </summary>
    public ApplicationPath Path
    {
      get
      {
        return path;
      }
      set
      {
        // The setter does not change ownPath, so assigning a path alone does not make
        // GetBundlePath use it.
        path = value;
      }
    }
    #endregion
  }
}
