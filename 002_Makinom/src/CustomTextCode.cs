/*
 * A user-defined text code: each occurrence of the code (e.g. "#hero") in a text is replaced by
 * the replacement text of the current language (value holds one text per language). Used by the
 * text code settings and by scene objects and scene object types, which can overrule the codes.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public class CustomTextCode : BaseData
	{
		[EditorHelp("Text Code", "The text code that will be replaced, e.g. '#hero'.", "")]
		[EditorInfo(expandWidth = true)]
		public string textCode = "";

		[EditorHelp("Replacement Text", "The text that will replace the text code.", "")]
		[EditorInfo(isTextArea = true)]
		[EditorArray(DataType.Language, foldout = true, languageFoldout = true)]
		[EditorLayout(autoInit = true, autoLangSize = true)]
		public string[] value = new string[0];

		public CustomTextCode()
		{
		}

		/// <summary>
		/// The replacement text in the current game language (the first language's text if the
		/// current one has none).
		/// </summary>
		public string GetValue()
		{
			if(this.value == null || this.value.Length == 0)
			{
				return "";
			}
			int language = Maki.Game.Language;
			if(language < 0 || language >= this.value.Length || this.value[language] == null)
			{
				language = 0;
			}
			return this.value[language] != null ? this.value[language] : "";
		}

		/// <summary>
		/// Replaces every occurrence of the text code in the text with the replacement text.
		/// </summary>
		public void Replace(ref string text)
		{
			if(!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(this.textCode) &&
				text.Contains(this.textCode))
			{
				text = text.Replace(this.textCode, this.GetValue());
			}
		}
	}
}
