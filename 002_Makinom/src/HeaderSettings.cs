using UnityEngine;
using System;


namespace Makinom {
	/// <summary>Defines the appearance of table headers, e.g. padding, is one line</summary>
	[Serializable]
	public class HeaderSettings : BaseData {
		/// <summary>The padding of the header texts - left (x), top (y), right (z) and bottom (w)</summary>
		[EditorHelp("Padding", "The padding of the header texts - left (x), top (y), right (z) and bottom (w).", "")]
		public Vector4 padding = new Vector4(10f, 10f, 10f, 10f);
		/// <summary>Choices are forced to display only one line of text.</summary>
		[EditorHelp("Is One Line", "Choices are forced to display only one line of text.", "")]
		public bool oneline = false;
		/// <summary>The space between text lines.</summary>
		[EditorHelp("Line Spacing", "The space between text lines.", "")]
		public float lineSpacing = 10f;

		/// <summary>Define the appearance of the header's text, e.g. color, shadow, font size.</summary>
		[EditorInfoAttribute("Header Text Format", "Define the appearance of the header's text, e.g. color, shadow, font size.", "", endFoldout = true)]
		public TextFormatSettings textFormat = TextFormatSettings.Default;
	}
}
