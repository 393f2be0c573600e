/*
 * A text element of interaction HUDs: the text (per language, with text codes replaced from the HUD
 * user's variables) laid out in the element's bounds. The HUD refreshes when the variables used in
 * the text change, and every 0.1 seconds for time codes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.UI
{
	[EditorSettingInfo("Text", "Display a text.", "")]
	public class TextInteractionHUDElementSetting : BaseInteractionHUDElementSetting
	{
		public TextHUD text = new TextHUD();

		public TextInteractionHUDElementSetting()
		{
		}

		public override void RegisterChanges(NotifyChanged refresh, DataCall call, ref List<VariableHandler> unregisterList, ref bool isTimeUpdate)
		{
			text.RegisterChanges(refresh, call, ref unregisterList, ref isTimeUpdate);
		}

		public override void CreateLabels(ref List<BaseLabel> label, Rect displayBounds, Makinom.Behaviours.BaseMachineComponent interaction, GUIBox box, DataCall call)
		{
			text.Create(ref label, displayBounds, box, call);
		}
	}
}
