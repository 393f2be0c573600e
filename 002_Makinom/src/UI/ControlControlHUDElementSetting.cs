/*
 * A virtual control element of control HUDs (button, axis or joystick for touch and mouse input).
 * Its label draws the control over the element's bounds. Each GUI tick of the shown HUD hands the
 * element's bounds to the control, placed in the GUI layer by the box and its content area, so the
 * control can check touches and feed its input keys. Closing the HUD releases the control.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.UI
{
	[EditorSettingInfo("Control", "Display a virtual control (button, axis or joystick).", "")]
	public class ControlControlHUDElementSetting : BaseControlHUDElementSetting
	{
		public ControlHUD control = new ControlHUD();

		public ControlControlHUDElementSetting()
		{
		}

		public override void Init()
		{
			control.Release();
		}

		public override void Tick(ControlHUDContent content, Rect bounds)
		{
			if(content != null && content.box != null)
			{
				// The reverse of GUIBoxContent.GetInBoxPosition: window, content area, scrolling.
				GUIBox box = content.box;
				Rect layerBounds = new Rect(
					box.windowRect.x + content.contentBounds.x + bounds.x,
					box.windowRect.y + content.contentBounds.y + bounds.y,
					bounds.width, bounds.height);
				if(BoxHeightAdjustment.Scroll == box.Settings.heightAdjustment)
				{
					layerBounds.x -= content.scroll.x;
					layerBounds.y -= content.scroll.y;
				}
				control.Tick(layerBounds, Maki.GUILayers.Get(box.Settings.layerID));
			}
		}

		public override void Closed()
		{
			control.Release();
		}

		public override void CreateLabels(ref List<BaseLabel> label, Rect displayBounds, GUIBox box, DataCall call)
		{
			ArrayHelper.GetBlank(ref label);
			label.Add(new ControlLabel(control, displayBounds));
		}

		public override void EditorCheck()
		{
			if(control.usePressed)
			{
				if(control.pressedImage == null)
				{
					control.pressedImage = new BaseImage();
				}
				if(control.pressedImageBounds == null)
				{
					control.pressedImageBounds = new HUDImageBounds();
				}
			}
		}
	}
}
