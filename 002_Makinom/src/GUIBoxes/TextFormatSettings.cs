/*
 * The stored look of a text: color, shadow, outline, font, size, style, line spacing and
 * alignment. TextFormat (the struct the labels draw with) is made from it; Default gives a new
 * white, 10 px line-spaced format for field initializers.
 */
using System;
using UnityEngine;

namespace Makinom
{
	[Serializable]
	public class TextFormatSettings : BaseData
	{
		[EditorHelp("Text Color", "The color of the text.", "")]
		public Color color = Color.white;

		[EditorHelp("Show Shadow", "A shadow will be displayed behind the text.", "")]
		[EditorInfo(separator = true)]
		public bool showShadow = false;

		[EditorHelp("Shadow Color", "The color of the text's shadow.", "")]
		[EditorLayout("showShadow", true)]
		public Color shadowColor = Color.black;

		[EditorHelp("Shadow Offset", "The offset of the shadow to the text.", "")]
		[EditorLayout(endCheckGroup = true)]
		public Vector2 shadowOffset = new Vector2(1, 1);

		[EditorHelp("Show Outline", "An outline will be displayed around the text.", "")]
		[EditorInfo(separator = true)]
		public bool showOutline = false;

		[EditorHelp("Outline Color", "The color of the text's outline.", "")]
		[EditorLayout("showOutline", true)]
		public Color outlineColor = Color.black;

		[EditorHelp("Outline Offset", "The offset of the outline to the text.", "")]
		[EditorLayout(endCheckGroup = true)]
		public Vector2 outlineOffset = new Vector2(1, 1);

		[EditorHelp("Font", "The font used to display the text.\nIf none is selected, the default font is used.", "")]
		[EditorInfo(separator = true)]
		public AssetSource<Font> font = new AssetSource<Font>();

		[EditorHelp("Font Size", "The size of the font, 0 uses the font's own size.", "")]
		[EditorLimit(0, false)]
		public int fontSize = 0;

		[EditorHelp("Font Style", "The style of the font.", "")]
		public FontStyle fontStyle = FontStyle.Normal;

		[EditorHelp("Line Spacing", "The space between text lines.", "")]
		public float lineSpacing = 10;

		[EditorHelp("Text Alignment", "The horizontal alignment of the text.", "")]
		public TextAlignment alignment = TextAlignment.Left;

		[EditorHelp("Vertical Alignment", "The vertical alignment of the text.", "")]
		public VerticalTextAlignment vAlignment = VerticalTextAlignment.Top;

		public TextFormatSettings()
		{
		}

		/// <summary>
		/// A new instance with the default values each time, so fields never share one.
		/// </summary>
		public static TextFormatSettings Default
		{
			get { return new TextFormatSettings(); }
		}

		/// <summary>
		/// Sets font, size and style of the GUI style, like TextFormat.SetTextFormat.
		/// </summary>
		public void SetTextFormat(GUIStyle textStyle)
		{
			new TextFormat(this).SetTextFormat(textStyle);
		}
	}
}
