/*
 * A value bar element of interaction HUDs: a value between a minimum and a maximum (resolved for
 * the HUD user) shown as a bar in the element's bounds. The HUD refreshes when the variables behind
 * the values change.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.UI
{
	[EditorSettingInfo("Value Bar", "Display a number value as a bar.", "")]
	public class ValueBarInteractionHUDElementSetting : BaseInteractionHUDElementSetting
	{
		public ValueBarHUD valueBar = new ValueBarHUD();

		public ValueBarInteractionHUDElementSetting()
		{
		}

		public override void RegisterChanges(NotifyChanged refresh, DataCall call, ref List<VariableHandler> unregisterList, ref bool isTimeUpdate)
		{
			valueBar.RegisterChanges(refresh, call, ref unregisterList);
		}

		public override void CreateLabels(ref List<BaseLabel> label, Rect displayBounds, Makinom.Behaviours.BaseMachineComponent interaction, GUIBox box, DataCall call)
		{
			valueBar.Create(ref label, displayBounds, call);
		}

		public override void EditorCheck()
		{
			valueBar.bar.CheckImages();
		}
	}
}
