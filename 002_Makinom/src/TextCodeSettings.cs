/*
 * Stores user-defined text codes loaded from the project file "textCodes". It exposes the code
 * strings for listing and applies every code's replacement to a given text in list order.
 */
namespace Makinom
{
  /// <summary>
  /// Describes the text code for text code.
  /// </summary>
  public class TextCodeSettings : BaseSettings
  {
    #region Public vars

    /// <summary>
    /// The text codes.
    /// </summary>
    [EditorArray(
      false,
      "Add Custom Text Code",
      "Adds a custom text code.",
      "",
      "Remove",
      "Removes this custom text code.",
      "",
      isCopy = true,
      isMove = true,
      foldout = true,
      foldoutText = new string[]
      {
        "Custom Text Code",
        "Define the text code and its replacement text.",
        ""
      })]
    public CustomTextCode[] textCode = new CustomTextCode[0];

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="project">The project path.</param>
    public TextCodeSettings(ProjectAsset project)
    {
      LoadProject(project);
    }
    #endregion

    #region Public methods

    #region BaseSettings overrides

    public override string Filename
    {
      get
      {
        return "textCodes";
      }
    }

    #endregion

    /// <summary>
    /// Gets the text codes.
    /// </summary>
    /// <returns>Returns the text codes.</returns>
    public string[] GetTextCodes()
    {
      // The codes come back in array order, so index i matches textCode[i]. An empty list yields
      // an empty array.
      string[] names = new string[textCode.Length];

      for (int i = 0; i < textCode.Length; ++i)
      {
        names[i] = textCode[i].textCode;
      }

      return names;
    }

    /// <summary>
    /// Replaces the text.
    /// </summary>
    /// <param name="text">The text.</param>
    public void ReplaceCustomTextCodes(ref string text)
    {
      // Replacements run in sequence on the same string. Each later code therefore sees the text
      // as already changed by earlier ones, and the order of the list can affect the result.
      for (int i = 0; i < textCode.Length; ++i)
      {
        textCode[i].Replace(ref text);
      }
    }

    #endregion
  }
}
