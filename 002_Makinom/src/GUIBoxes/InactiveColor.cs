/*
 * Tinting of GUI boxes that aren't focused: the color multiplied into a controlable box while
 * another box has the focus.
 */
using System;
using UnityEngine;

namespace Makinom
{
	[Serializable]
	public class InactiveColor : BaseData
	{
		[EditorHelp("Tint Unfocused", "Controlable GUI boxes that aren't focused are tinted with the inactive color.", "")]
		public bool setColor = false;

		[EditorHelp("Inactive Color", "The color used to tint unfocused GUI boxes.", "")]
		[EditorLayout("setColor", true, endCheckGroup = true)]
		public Color color = new Color(0.5f, 0.5f, 0.5f, 1);

		public InactiveColor()
		{
		}
	}
}
