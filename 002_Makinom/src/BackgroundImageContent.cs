/*
 * The content of a background image's GUI box: the image, placed by its own bounds within the box's
 * content area (the box's bounds minus its padding). Drawn in the box's window with the legacy GUI,
 * or built as an image object in the content panel with the new UI.
 */
using UnityEngine;
using Makinom.UI;

namespace Makinom
{
	public class BackgroundImageContent : GUIBoxContent
	{
		private DisplayImage image;

		public BackgroundImageContent(DisplayImage image)
		{
			this.image = image;
		}

		public override void Init(GUIBox box)
		{
			base.Init(box);
			box.boxPadding = box.Settings.boxPadding;
			contentBounds = new Rect(box.boxPadding.x, box.boxPadding.y,
				box.bounds.width - (box.boxPadding.x + box.boxPadding.z),
				box.bounds.height - (box.boxPadding.y + box.boxPadding.w));
			box.ContentUpdated();
		}

		public override void ShowWindow()
		{
			if(image != null)
			{
				GUI.BeginGroup(contentBounds);
				image.Show();
				GUI.EndGroup();
			}
		}

		public override void CreateNewUI()
		{
			if(image != null && box != null && box.gameObject != null)
			{
				GameObject panel = UpdatePanel();
				ImageLabel label = image.Create(0, 0);
				if(label != null)
				{
					label.CreateObject(box, panel, false, false);
				}
			}
		}
	}
}
