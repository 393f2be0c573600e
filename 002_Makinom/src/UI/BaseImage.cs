/*
 * An image (texture) with the way it is drawn: scale mode, alpha blending and aspect ratio. Show
 * draws it at given bounds in the immediate-mode GUI, and Create makes an image label for it (used
 * by HUDs and by the new UI, which builds an object from the label). Without a texture nothing is
 * drawn and Create gives null.
 */
using UnityEngine;

namespace Makinom.UI
{
	public class BaseImage : BaseData
	{
		[EditorHelp("Image", "Select the image that will be displayed.", "")]
		public AssetSource<Texture> image = new AssetSource<Texture>();

		[EditorHelp("Scale Mode", "How to scale the image when the aspect ratio of it doesn't fit the aspect ratio to be drawn within.", "")]
		public ScaleMode scaleMode = ScaleMode.StretchToFill;

		[EditorHelp("Alpha Blend", "Whether to alpha blend the image on to the display (the default).\nIf false, the picture is drawn on to the display.", "")]
		public bool alphaBlend = true;

		[EditorHelp("Image Aspect", "Aspect ratio to use for the source image.\nIf 0 (the default), the aspect ratio from the image is used. Pass in w/h for the desired aspect ratio.", "")]
		public float imageAspect = 0;

		public BaseImage()
		{
		}

		/// <summary>
		/// Older data stored the texture itself under "image"; it becomes a reference source.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if(image == null)
			{
				image = new AssetSource<Texture>();
			}
			image.Upgrade(data, "image");
		}

		/// <summary>
		/// The texture of the image, or null.
		/// </summary>
		public Texture Texture
		{
			get { return image; }
		}

		/// <summary>
		/// Draws the image at the bounds (immediate-mode GUI).
		/// </summary>
		public void Show(Rect bounds)
		{
			Texture texture = image;
			if(texture != null)
			{
				GUI.DrawTexture(bounds, texture, scaleMode, alphaBlend, imageAspect);
			}
		}

		/// <summary>
		/// An image label showing the image at the bounds; null without a texture.
		/// </summary>
		public ImageLabel Create(Rect bounds)
		{
			Texture texture = image;
			if(texture != null)
			{
				return new ImageLabel(texture, bounds, scaleMode, alphaBlend, imageAspect);
			}
			return null;
		}
	}
}
