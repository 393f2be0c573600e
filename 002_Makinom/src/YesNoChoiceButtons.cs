/*
 * Defines the yes and no buttons for a confirmation, which are only handed out when the choice
 * option is enabled.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public class YesNoChoiceButtons : BaseData
	{
		[EditorHelp("Use Choice", "Use a choice to accept or cancel, the 'Yes' and 'No' options of the choice will be defined here.\nIf disabled, the 'Ok' and 'Cancel' buttons of the GUI box will be used.", "")]
		public bool				useChoice	= false;
		[EditorInfo("Yes Button", "The button used to accept.", "", endFoldout = true)]
		[EditorLayout("useChoice", true, autoInit = true, constTypes = new Type[] {typeof(string)}, constValues = new object[]{"Yes"})]
		public ContentButton	yesButton;
		[EditorInfo("No Button", "The button used to decline/cancel.", "", endFoldout = true)]
		[EditorLayout(endCheckGroup = true, autoInit = true, constTypes = new Type[] {typeof(string)}, constValues = new object[]{"No"})]
		public ContentButton	noButton;

		/// <summary>
		/// Returns a two-entry array with yes at index 0 and no at index 1, or null when useChoice
		/// is off.
		/// </summary>
		public ChoiceContent[]	GetButtons()	{ if (useChoice) { ChoiceContent[] c = new ChoiceContent[2]; c[0] = yesButton.GetChoiceContent(); c[1] = noButton.GetChoiceContent(); return c; } return null; }
	}
}
