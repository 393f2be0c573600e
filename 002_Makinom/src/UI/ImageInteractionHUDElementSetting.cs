/*
 * An image element of interaction HUDs: an image placed in the element's bounds by its own image
 * bounds (position, size and anchor, optionally in percent of the element).
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.UI
{
	[EditorSettingInfo("Image", "Display an image.", "")]
	public class ImageInteractionHUDElementSetting : BaseInteractionHUDElementSetting
	{
		public BaseImage image = new BaseImage();

		[EditorInfo(separator = true, titleLabel = "Image Bounds")]
		public HUDImageBounds imageBounds = new HUDImageBounds();

		public ImageInteractionHUDElementSetting()
		{
		}

		public override void CreateLabels(ref List<BaseLabel> label, Rect displayBounds, Makinom.Behaviours.BaseMachineComponent interaction, GUIBox box, DataCall call)
		{
			ArrayHelper.GetBlank(ref label);
			ImageLabel imageLabel = image.Create(imageBounds.GetBounds(Vector2.zero, displayBounds));
			if(imageLabel != null)
			{
				label.Add(imageLabel);
			}
		}
	}
}
