/*
 * A value bar element of information HUDs: a value between a minimum and a maximum (resolved for
 * the HUD user) shown as a bar in the element's bounds. The HUD refreshes when the variables behind
 * the values change. A click can trigger the element's click actions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.UI
{
	[EditorSettingInfo("Value Bar", "Display a number value as a bar.", "")]
	public class ValueBarInformationHUDElementSetting : BaseInformationHUDElementSetting
	{
		public ValueBarHUD valueBar = new ValueBarHUD();

		[EditorInfo(separator = true, titleLabel = "Click Action", label = "Clicking on this HUD element can trigger an action.")]
		public ClickHUD click = new ClickHUD();

		public ValueBarInformationHUDElementSetting()
		{
		}

		public override void RegisterChanges(NotifyChanged refresh, DataCall call, ref List<VariableHandler> unregisterList, ref bool isTimeUpdate)
		{
			valueBar.RegisterChanges(refresh, call, ref unregisterList);
		}

		public override void CreateLabels(ref List<BaseLabel> label, Rect displayBounds, GUIBox box, DataCall call)
		{
			valueBar.Create(ref label, displayBounds, call);
		}

		public override bool CheckClick(GameObject user, Vector2 position, float releasedAfter, ref bool clickConsumed)
		{
			return click.Click(user, releasedAfter, ref clickConsumed);
		}

		public override void EditorCheck()
		{
			valueBar.bar.CheckImages();
		}
	}
}
