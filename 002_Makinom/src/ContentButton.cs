/*
 * A selectable button whose text, image and description exist once per language, plus a custom
 * skin. GetChoiceContent picks the entry for the current game language and wraps it in a
 * ChoiceContent with the skin applied. The array is sized from the language count when the
 * instance is created.
 */
using UnityEngine;

namespace Makinom
{
  /// <summary>
  /// A button that has content per language.
  /// </summary>
  public class ContentButton : BaseData
  {
    #region Public vars

    /// <summary>
    /// The button.
    /// </summary>
    [EditorArray(foldout = true, languageFoldout = true, dataType = DataType.TextImageDescriptionContent)]
    public TextImageDescriptionContent[] button = ArrayHelper.CreateArray<TextImageDescriptionContent>(Maki.Languages.Count);

    /// <summary>
    /// The custom skin for the selection.
    /// </summary>
    [EditorInfo(separator = true, titleLabel = "Custom Skin")]
    public Makinom.UI.CustomChoiceSkin customSkin = new Makinom.UI.CustomChoiceSkin();

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor of this class without any parameters.
    /// </summary>
    public ContentButton()
    {
    }

    /// <summary>
    /// Creates a new language content button instance.
    /// </summary>
    /// <param name="name">The name.</param>
    public ContentButton(string name)
    {
      for (int i = 0; i < button.Length; ++i)
      {
        // Every language entry receives the same name, so a new button reads identically in all
        // languages until translated.
        button[i].name = name;
      }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Do data upgrade.
    /// </summary>
    /// <param name="data">The data.</param>
    public void DataUpgrade(DataObject[] data)
    {
      if (data != null)
      {
        for (int i = 0; i < data.Length; ++i)
        {
          // Stored entries beyond the current language count are dropped. Languages without stored
          // data keep their defaults, and a null array leaves everything unchanged.
          if (i < button.Length)
          {
            button[i].SetData(data[i]);
          }
        }
      }
    }

    /// <summary>
    /// Gets choice content.
    /// </summary>
    /// <returns>Returns the choice content.</returns>
    public ChoiceContent GetChoiceContent()
    {
      // Maki.Game.Language is used directly as the array index. It must therefore lie within the
      // language count the array was created with, or indexing throws.
      ChoiceContent content = new ChoiceContent(button[Maki.Game.Language].GetContent());

      customSkin.SetSkin(content);

      return content;
    }

    #endregion
  }
}
