/*
 * A text element of control HUDs: the text (per language, with text codes replaced from the HUD
 * user's variables) laid out in the element's bounds. The HUD refreshes when the variables used in
 * the text change, and every 0.1 seconds for time codes. A click can trigger the element's click
 * actions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.UI
{
	[EditorSettingInfo("Text", "Display a text.", "")]
	public class TextControlHUDElementSetting : BaseControlHUDElementSetting
	{
		public TextHUD text = new TextHUD();

		[EditorInfo(separator = true, titleLabel = "Click Action", label = "Clicking on this HUD element can trigger an action.")]
		public ClickHUD click = new ClickHUD();

		public TextControlHUDElementSetting()
		{
		}

		public override void RegisterChanges(NotifyChanged refresh, DataCall call, ref List<VariableHandler> unregisterList, ref bool isTimeUpdate)
		{
			text.RegisterChanges(refresh, call, ref unregisterList, ref isTimeUpdate);
		}

		public override void CreateLabels(ref List<BaseLabel> label, Rect displayBounds, GUIBox box, DataCall call)
		{
			text.Create(ref label, displayBounds, box, call);
		}

		public override bool CheckClick(GameObject user, Vector2 position, float releasedAfter, ref bool clickConsumed)
		{
			return click.Click(user, releasedAfter, ref clickConsumed);
		}
	}
}
