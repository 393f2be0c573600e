/*
 * Base for the ways an asset can be supplied, with editor hooks whose defaults do nothing. By
 * default there is no asset field, no editor asset, no asset and empty info text. The generic
 * subclass adds Get, which returns the asset typed as T. Concrete sources override only the
 * members they support, as the reference source does for its asset field.
 */
using System;
using UnityEngine;

namespace Makinom
{
  /// <summary>
  /// Describes the base asset source.
  /// </summary>
  public abstract class BaseAssetSource : BaseTypeData
  {
    #region Public properties

    /// <summary>
    /// Defines whether this asset source should show the asset field in the editor.
    /// </summary>
    public virtual bool EditorHasAssetField
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// The asset the editor asset field refers to.
    /// </summary>
    public virtual UnityEngine.Object EditorAsset
    {
      get
      {
        return null;
      }
      // The default setter ignores the value, so assigning EditorAsset has no effect unless a
      // subclass overrides the setter.
      set
      {
      }
    }

    /// <summary>
    /// Gets wether the asset source has an asset, this is used to tell the editor if an error box should be shown or not.
    /// </summary>
    public virtual bool HasAsset
    {
      get
      {
        // Defaults to false, so a source that doesn't override this is treated by the editor as
        // holding no asset.
        return false;
      }
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Called before the editor.
    /// </summary>
    public virtual void EditorBefore()
    {
    }

    /// <summary>
    /// Called after the editor.
    /// </summary>
    /// <param name="assetChanged">Defines if the editor asset has changed.</param>
    /// <param name="assetPath">The asset path.</param>
    public virtual void EditorAfter(bool assetChanged, string assetPath)
    {
    }

    /// <summary>
    /// Gets the generic type name.
    /// </summary>
    /// <returns>Returns the generic type name.</returns>
    public virtual string GetGenericTypeName()
    {
      // The name is taken from the runtime type, so it reflects the concrete subclass and not this
      // base class.
      return ReflectionTypeHandler.GetGenericTypeName(this.GetType());
    }

    /// <summary>
    /// Gets the info of this asset source.
    /// </summary>
    /// <returns>Returns the info.</returns>
    public virtual string GetInfoText()
    {
      return "";
    }
    #endregion
  }

  /// <summary>
  /// Describes the base type asset source.
  /// </summary>
  /// <typeparam name="T">The type of asset.</typeparam>
  public abstract class BaseAssetSource<T> : BaseAssetSource
    where T : UnityEngine.Object
  {
    #region Public methods

    /// <summary>
    /// Returns the asset.
    /// </summary>
    /// <returns>Returns the asset.</returns>
    public abstract T Get();
    #endregion
  }
}
