using System;
using UnityEngine;

namespace Makinom
{
  /// <summary>
  /// Describes the base asset source.
  /// </summary>
  public abstract class AssetSource : BaseData, ICustomVisualization
  {
    #region Public properties

    /// <summary>
    /// The source.
    /// </summary>
    public abstract BaseAssetSource Source { get; }
    #endregion

    #region Public methods

    /// <summary>
    /// Gets the type used by the settings.
    /// </summary>
    /// <returns>Returns the type.</returns>
    public abstract string GetSettingsType();

    /// <summary>
    /// Sets the type for the settings.
    /// </summary>
    /// <param name="type">The type.</param>
    public abstract void SetSettingsType(string type);

    /// <summary>
    /// Gets the type of the asset.
    /// </summary>
    /// <returns>Returns the asset type.</returns>
    public abstract Type GetAssetType();

    /// <summary>
    /// Gets whether this asset source holds an asset.
    /// </summary>
    public abstract bool HasAsset { get; }
    #endregion
  }
}
