/*
 * A custom text code of a scene object component: each occurrence of the code in a text is
 * replaced by the defined text, e.g. code "#owner" and text "Kim" turn "#owner's house" into
 * "Kim's house".
 */
using System;

namespace Makinom
{
	[Serializable]
	public class SceneObjectTextCode : BaseData
	{
		[EditorHelp("Text Code", "The text code that will be replaced, e.g. '#owner'.", "")]
		public string textCode = "";

		[EditorHelp("Text", "The text that replaces the text code.", "")]
		public string text = "";

		public SceneObjectTextCode()
		{
		}

		public void Replace(ref string value)
		{
			if (value != null && !string.IsNullOrEmpty(textCode))
			{
				value = value.Replace(textCode, text);
			}
		}
	}
}
