/*
 * List settings for GUI layouts, loaded from the project under the file name "guiLayouts" and
 * tagged with DataType.GUILayoutsSettings. CreateLayouts turns each stored setting into a runtime
 * layout in the same order, so layout indices match setting indices.
 */
using Makinom.UI;
using UnityEngine;

namespace Makinom
{
  /// <summary>
  /// Describes the settings for GUILayouts.
  /// </summary>
  public class GUILayoutsSettings : BaseListSettings<GUILayoutSetting>
  {
    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="project">The project path.</param>
    public GUILayoutsSettings(ProjectAsset project)
    {
      LoadProject(project);

      // Guarantees at least one entry, which the base class's Get relies on for its fallback to
      // index 0.
      if (data.Length == 0)
      {
        data = new GUILayoutSetting[] { new GUILayoutSetting("Default") };
      }

      // Real IDs are assigned after the default entry may have been added, so that entry receives
      // one too.
      SetRealIDs(data);
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Creates a new object.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>Returns the created instance.</returns>
    public override GUILayoutSetting CreateNew(string name)
    {
      return new GUILayoutSetting(name);
    }

    #region BaseListSettings overrides

    public override string Filename
    {
      get
      {
        return "guiLayouts";
      }
    }

    public override object Type
    {
      get
      {
        return DataType.GUILayoutsSettings;
      }
    }

    #endregion
    #endregion

    /// <summary>
    /// Creates the layouts.
    /// </summary>
    /// <returns>Returns the layouts.</returns>
    public GUIBaseLayout[] CreateLayouts()
    {
      GUIBaseLayout[] layouts = new GUIBaseLayout[data.Length];

      // Every layout is created inside a rect starting at the origin with the core's default
      // screen size. For example, a 1920x1080 default gives (0, 0, 1920, 1080).
      Rect parent = new Rect(Vector2.zero, MakiCore.Instance.DefaultScreenSize);

      for (int i = 0; i < data.Length; ++i)
      {
        layouts[i] = data[i].settings.Create(parent);
      }

      return layouts;
    }
  }
}
