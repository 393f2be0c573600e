/*
 * Holds one language's texts and icon for a data entry: name, optional short name, description and
 * an icon asset source. It hands these out as strings, as a Texture or as a GUIContent. The static
 * Create builds one instance per configured language, all starting with the same name, so callers
 * index the resulting array by language. SetData loads the stored fields through the base class
 * first, then lets the icon upgrade itself from the same data under the key "icon".
 */
using UnityEngine;

namespace Makinom
{
  /// <summary>
  /// This data stores the content per language.
  /// </summary>
  public class LanguageContent : BaseData
  {
    #region Public vars

    /// <summary>
    /// The name.
    /// </summary>
    [EditorHelp("Name", "Define the name.", "")]
    [EditorInfo(expandWidth = true)]
    public string name = "";

    /// <summary>
    /// The short name.
    /// </summary>
    [EditorHelp("Short Name", "Define the short name.\nThe name is used if no short name is defined.", "")]
    [EditorInfo(expandWidth = true)]
    public string shortName = "";

    /// <summary>
    /// The description.
    /// </summary>
    [EditorHelp("Description", "Define the description.", "")]
    [EditorInfo(isTextArea = true)]
    public string description = "";

    /// <summary>
    /// The icon.
    /// </summary>
    [EditorHelp("Icon", "Select the icon.", "")]
    public AssetSource<Texture> icon = new AssetSource<Texture>();

    #endregion

    #region Constructor

    /// <summary>
    /// Creates an empty language content.
    /// </summary>
    public LanguageContent()
    {
    }

    /// <summary>
    /// Creates a language content setting the specified name.
    /// </summary>
    /// <param name="n">The name.</param>
    public LanguageContent(string n)
    {
      name = n;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Interprets the specified data.
    /// </summary>
    /// <param name="data">The data.</param>
    public override void SetData(DataObject data)
    {
      base.SetData(data);

      // This runs after the base load so the icon source can read the data that was just loaded.
      icon.Upgrade(data, "icon");
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <returns>Returns the name.</returns>
    public string GetName()
    {
      return name;
    }

    /// <summary>
    /// Gets the short name.
    /// </summary>
    /// <returns>Returns the short name.</returns>
    public string GetShortName()
    {
      // An empty short name falls back to the full name. For example, name "Potion" with shortName
      // "" returns "Potion", while shortName "Pot" returns "Pot".
      return (shortName == "") ? name : shortName;
    }

    /// <summary>
    /// Gets the description.
    /// </summary>
    /// <returns>Returns the description.</returns>
    public string GetDescription()
    {
      return description;
    }

    /// <summary>
    /// Gets the icon.
    /// </summary>
    /// <returns>Returns the icon.</returns>
    public Texture GetIcon()
    {
      // Returning the AssetSource<Texture> as a Texture compiles only through an implicit
      // conversion defined on AssetSource<T>. That conversion yields the referenced texture.
      return icon;
    }

    /// <summary>
    /// Gets the GUI content.
    /// </summary>
    /// <returns>Returns the GUI content.</returns>
    public GUIContent GetContent()
    {
      // GUIContent takes text, image and tooltip in that order, so the description becomes the
      // tooltip. The full name is always used here, never the short name.
      return new GUIContent(name, icon, description);
    }

    #endregion

    #region Static methods

    /// <summary>
    /// Create language content depending to the project game settings.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>Returns the created instance of language content.</returns>
    public static LanguageContent[] Create(string name)
    {
      // The array length is taken from Maki.Languages.Count at the moment of the call. Languages
      // added afterwards are not covered by an already created array.
      LanguageContent[] content = new LanguageContent[Maki.Languages.Count];

      for (int i = 0; i < content.Length; ++i)
      {
        content[i] = new LanguageContent(name);
      }

      return content;
    }
    #endregion
  }
}
