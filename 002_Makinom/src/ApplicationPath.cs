/*
 * Describes a file location as an origin choice plus a relative path, and resolves the two into a
 * full path. Get resolves this instance's own fields, while the static GetPath does the same for
 * any origin and path pair. GetPath is also used directly by AssetBundleSimple.
 */
using System.IO;
using UnityEngine;

namespace Makinom
{
  /// <summary>
  /// Describes a path relative to an application path origin.
  /// </summary>
  public class ApplicationPath : BaseData, ICustomVisualization
  {
    #region Public vars

    /// <summary>
    /// The path origin.
    /// </summary>
    [EditorHelp("Path Origin", "Select where the path is located:\n- None: Only uses the defined path.\n- Data Path: Uses 'Application.dataPath'.\n- Persistent Data Path: Uses 'Application.persistentDataPath'.\n- Streaming Asset Path: Uses 'Application.streamingAssetsPath', usually located at 'Assets/StreamingAssets/' in your Unity project.\n- Temporary Cache Path: Uses 'Application.temporaryCachePath'.", "")]
    [EditorInfo(hide = true, hideName = true, setWidth = true, fieldWidth = 150, noHorizontal = true)]
    public ApplicationPathType pathOrigin = ApplicationPathType.DataPath;

    /// <summary>
    /// The path.
    /// </summary>
    [EditorHelp("Path", "Define the path within the path origin.", "")]
    [EditorInfo(hide = true, hideName = true, expandWidth = true, noHorizontal = true)]
    public string path = "";
    #endregion

    #region Constructors

    /// <summary>
    /// Creates an empty application path instance.
    /// </summary>
    public ApplicationPath()
    {
    }

    /// <summary>
    /// Creates an application path instance with the specified path origin.
    /// </summary>
    /// <param name="pathOrigin">The path origin.</param>
    public ApplicationPath(ApplicationPathType pathOrigin)
    {
      this.pathOrigin = pathOrigin;
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Gets the full path.
    /// </summary>
    /// <returns>Returns the full path.</returns>
    public string Get()
    {
      // The instance fields are resolved through the same switch the static method uses, so both
      // always agree.
      return GetPath(pathOrigin, path);
    }

    /// <summary>
    /// Combines the specified path with the path of the specified origin.
    /// </summary>
    /// <param name="pathOrigin">The path origin.</param>
    /// <param name="path">The path within the path origin.</param>
    /// <returns>Returns the full path.</returns>
    public static string GetPath(ApplicationPathType pathOrigin, string path)
    {
      // Each known origin is joined with path using Path.Combine. If path is already rooted,
      // Path.Combine returns it alone and the origin is ignored.
      switch (pathOrigin)
      {
        case ApplicationPathType.None:
          return path;
        case ApplicationPathType.DataPath:
          // For example, a dataPath of /Game/Assets and path "Bundles" give /Game/Assets/Bundles.
          return Path.Combine(Application.dataPath, path);
        case ApplicationPathType.PersistentDataPath:
          return Path.Combine(Application.persistentDataPath, path);
        case ApplicationPathType.StreamingAssetsPath:
          return Path.Combine(Application.streamingAssetsPath, path);
        case ApplicationPathType.TemporaryCachePath:
          return Path.Combine(Application.temporaryCachePath, path);
        // Origin values not listed here behave like None and return the path unchanged.
        default:
          return path;
      }
    }
    #endregion
  }
}
