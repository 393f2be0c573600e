/*
 * Supplies an asset through a direct reference stored in a field. It exposes that reference to the
 * editor as its asset field and reports whether one is set.
 */
using System;
using UnityEngine;

namespace Makinom
{
  /// <summary>
  /// Describes a reference asset.
  /// </summary>
  [EditorSettingInfo("Reference", "Select the asset that will be used.\nThis saves a direct reference to the asset.", "")]
  public class ReferenceAssetSource<T> : BaseAssetSource<T>
    where T : UnityEngine.Object
  {
    #region Public fields

    /// <summary>
    /// The asset.
    /// </summary>
    [EditorHelp("Asset", "Select the asset that will be used.", "")]
    [EditorInfo(hide = true, hideName = true, setWidth = true, fieldWidth = 150)]
    public T asset;

    #endregion

    #region Constructors

    /// <summary>
    /// Creates an empty reference asset source object.
    /// </summary>
    public ReferenceAssetSource()
    {
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Gets the asset.
    /// </summary>
    /// <returns>Returns the settings.</returns>
    public override T Get()
    {
      return asset;
    }

    #region BaseAssetSource overrides

    public override bool EditorHasAssetField
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// The editor asset.
    /// </summary>
    public override UnityEngine.Object EditorAsset
    {
      // Editor assignments to EditorAsset store the object in asset when it is of type T,
      // otherwise asset is cleared.
      get
      {
        return asset;
      }
      set
      {
        asset = value as T;
      }
    }

    /// <summary>
    /// Gets whether the asset exists.
    /// </summary>
    public override bool HasAsset
    {
      get
      {
        // The check uses UnityEngine.Object's overloaded null comparison, so a reference to a
        // destroyed object also counts as missing.
        return asset != null;
      }
    }

    public override string ToString()
    {
      // Shows the asset's name, or an empty string when no asset is set.
      return (asset != null) ? asset.name : "";
    }
    #endregion
    #endregion
  }
}
