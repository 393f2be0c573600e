/*
 * Where a speaker portrait is shown: its bounds relative to the box (or the screen), whether it
 * is drawn behind, within or in front of the box, and how the image is scaled into the bounds.
 */
using System;
using UnityEngine;

namespace Makinom
{
	[Serializable]
	public class PortraitPosition : BaseData
	{
		[EditorHelp("Box Position", "Select where the portrait is displayed:\n- Behind: Behind the GUI box.\n- Within: Inside the GUI box, before the text.\n- In Front: In front of the GUI box.", "")]
		public PortraitBoxPosition boxPosition = PortraitBoxPosition.InFront;

		[EditorHelp("Relative To Box", "The position is relative to the GUI box's position.\nIf disabled, it's a screen position.", "")]
		public bool relative = true;

		[EditorHelp("Bounds", "The position and size of the portrait.", "")]
		public Rect bounds = new Rect(0, -200, 200, 200);

		[EditorHelp("Anchor", "The anchor of the portrait's bounds.", "")]
		public TextAnchor anchor = TextAnchor.UpperLeft;

		[EditorHelp("Scale Mode", "How the image is scaled into the bounds.", "")]
		public ScaleMode scaleMode = ScaleMode.ScaleToFit;

		[EditorHelp("Scale Type", "Scale the bounds to the image's aspect:\n- None: Keep the bounds.\n- Horizontal: Adjust the width.\n- Vertical: Adjust the height.", "")]
		public PortraitScaleType scaleType = PortraitScaleType.None;

		public PortraitPosition()
		{
		}

		/// <summary>
		/// The portrait's bounds for an image, relative to the box bounds when set.
		/// </summary>
		public Rect GetBounds(Rect boxBounds, Texture image)
		{
			Rect r = this.bounds;
			if(image != null && image.width > 0 && image.height > 0)
			{
				if(PortraitScaleType.Horizontal == this.scaleType)
				{
					r.width = r.height * image.width / (float)image.height;
				}
				else if(PortraitScaleType.Vertical == this.scaleType)
				{
					r.height = r.width * image.height / (float)image.width;
				}
			}
			GUIHelper.GetRectAnchor(ref r, -r.width, -r.height, this.anchor);
			if(this.relative)
			{
				r.x += boxBounds.x;
				r.y += boxBounds.y;
			}
			return r;
		}
	}
}
