using UnityEngine;

using Makinom.UI;

namespace Makinom
{
	/// <summary>
	/// The choice position setting.
	/// </summary>
	public class ChoicePositionSetting : BaseData
	{
		/// <summary>
		/// The position of the choice.
		/// </summary>
		[EditorHelp("Position", "Define the position of this choice.\nThe position is defined relative to the text displayed in the GUI box, i.e. X=0, Y=0 is located in the upper left corner of the new line after the text.")]
		public Vector2 position = Vector2.zero;
	
		/// <summary>
		/// The used anchor.
		/// </summary>
		[EditorHelp("Choice Anchor", "Select the anchor of the choice.")]
		public TextAnchor anchor = TextAnchor.MiddleCenter;

		/// <summary>
		/// Indicates if the size is overridden.
		/// </summary>
		[EditorHelp("Set Size", "Set the size of the choice.")]
		public bool setSize = false;

		/// <summary>
		/// The size of the choice.
		/// </summary>
		[EditorHelp("Size", "Define the width (X) and height (Y) of the choice.")]
		[EditorLayout("setSize", true, endCheckGroup = true)]
		public Vector2 size = new Vector2(50, 50);
	}
}
