/*
 * An image element of information HUDs: an image placed in the element's bounds by its own image
 * bounds (position, size and anchor, optionally in percent of the element). A click can trigger the
 * element's click actions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.UI
{
	[EditorSettingInfo("Image", "Display an image.", "")]
	public class ImageInformationHUDElementSetting : BaseInformationHUDElementSetting
	{
		public BaseImage image = new BaseImage();

		[EditorInfo(separator = true, titleLabel = "Image Bounds")]
		public HUDImageBounds imageBounds = new HUDImageBounds();

		[EditorInfo(separator = true, titleLabel = "Click Action", label = "Clicking on this HUD element can trigger an action.")]
		public ClickHUD click = new ClickHUD();

		public ImageInformationHUDElementSetting()
		{
		}

		public override void CreateLabels(ref List<BaseLabel> label, Rect displayBounds, GUIBox box, DataCall call)
		{
			ArrayHelper.GetBlank(ref label);
			ImageLabel imageLabel = image.Create(imageBounds.GetBounds(Vector2.zero, displayBounds));
			if(imageLabel != null)
			{
				label.Add(imageLabel);
			}
		}

		public override bool CheckClick(GameObject user, Vector2 position, float releasedAfter, ref bool clickConsumed)
		{
			return click.Click(user, releasedAfter, ref clickConsumed);
		}
	}
}
