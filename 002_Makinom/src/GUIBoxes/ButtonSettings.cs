/*
 * How a button shows its content: whether the button itself (its background) is drawn, the
 * padding of the content inside it, the content's alignment and if it is kept to one line.
 */
using System;
using UnityEngine;

namespace Makinom
{
	[Serializable]
	public class ButtonSettings : BaseData
	{
		[EditorHelp("Show Button", "The button's background (GUI skin button or button prefab) is displayed.\nIf disabled, only the content of the button is displayed.", "")]
		public bool showButton = true;

		[EditorHelp("Padding", "The padding of the button's content - left (x), top (y), right (z) and bottom (w).", "")]
		public Vector4 padding = new Vector4(5, 5, 5, 5);

		[EditorHelp("Text Alignment", "The horizontal alignment of the button's content.", "")]
		public TextAlignment alignment = TextAlignment.Center;

		[EditorHelp("Vertical Alignment", "The vertical alignment of the button's content.", "")]
		public VerticalTextAlignment vAlignment = VerticalTextAlignment.Middle;

		[EditorHelp("Is One Line", "The button's content is displayed in one line.", "")]
		public bool oneline = true;

		public ButtonSettings()
		{
		}
	}
}
