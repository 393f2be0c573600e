/*
 * A tooltip HUD element that shows a number as a value bar and can trigger an action when clicked.
 * Change registration and label creation go to the value bar, and click checks go to the click
 * settings.
 */
namespace Makinom.UI
{
	using Makinom;
	using Makinom.UI;
	using System.Collections.Generic;
	using UnityEngine;


	[EditorSettingInfo("Value Bar", "Display a number value as a bar.")]
	public class ValueBarTooltipHUDElementSetting : BaseTooltipHUDElementSetting
	{
		public ValueBarHUD valueBar = new ValueBarHUD();

		[EditorInfo(separator = true, titleLabel = "Click Action", label = "Clicking on this HUD element can trigger an action.")]
		public ClickHUD click = new ClickHUD();


		/// <summary>
		/// Registers the bar's variable listeners with the refresh callback; isTimeUpdate is left
		/// as passed in.
		/// </summary>
		public override void RegisterChanges(NotifyChanged refresh, DataCall call, ref List<VariableHandler> unregisterList, ref bool isTimeUpdate)
		{
			valueBar.RegisterChanges(refresh, call, ref unregisterList);
		}

		public override void CreateLabels(ref List<BaseLabel> label, Rect displayBounds, GUIBox box, DataCall call)
		{
			valueBar.Create(ref label, displayBounds, call);
		}


		/// <summary>
		/// The click position is not used; the result depends only on the user, the release time
		/// and the click settings.
		/// </summary>
		public override bool CheckClick(GameObject user, Vector2 position, float releasedAfter, ref bool clickConsumed)
		{
			return click.Click(user, releasedAfter, ref clickConsumed);
		}


		#region Editor
		/// <summary>
		/// The editor check only covers the bar's images.
		/// </summary>
		public override void EditorCheck()
		{
			valueBar.bar.CheckImages();
		}
		#endregion
	}
}
