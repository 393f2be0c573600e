/*
 * An image shown on a GUI layer (kept by GUIHandler per layer and ID, drawn before the layer's GUI
 * boxes). Its bounds can be set at once or faded over time with an interpolation: position, size
 * or both. Tick advances a running fade, ShowGUI draws the image in the immediate-mode GUI, and with
 * the new UI an image object in the layer's image object follows the bounds. ClearObject removes
 * that object when the image is replaced or removed.
 */
using UnityEngine;
using Makinom.UI;

namespace Makinom
{
	public class ImageFader
	{
		private BaseImage image;

		private Rect bounds;

		/// <summary>
		/// The new UI image object (null with the legacy GUI).
		/// </summary>
		private GameObject imageObject;

		private RectTransform rectTransform;

		// bounds fading
		private bool fading = false;

		private Function ease;

		private Rect startBounds;

		private Rect endBounds;

		private float time = 0;

		private float duration = 0;

		/// <summary>
		/// Which parts of the bounds the running fade changes (position and/or size).
		/// </summary>
		private bool fadePosition = false;

		private bool fadeSize = false;

		/// <param name="layer">The GUI layer the image is shown on (its image object is the new UI parent).</param>
		/// <param name="image">The image.</param>
		/// <param name="bounds">The position and size of the image.</param>
		public ImageFader(int layer, BaseImage image, Rect bounds)
		{
			this.image = image;
			this.bounds = bounds;

			if(Maki.GUI.IsNewUI && image != null)
			{
				ImageLabel label = image.Create(bounds);
				if(label != null)
				{
					imageObject = label.CreateObject(Maki.GUI.GetLayerImageObject(layer));
					if(imageObject != null)
					{
						imageObject.name = "Image";
						rectTransform = imageObject.GetComponent<RectTransform>();
					}
				}
			}
		}

		/// <summary>
		/// The current position and size of the image.
		/// </summary>
		public Rect Bounds
		{
			get { return bounds; }
		}

		/// <summary>
		/// Advances a running bounds fade by t seconds.
		/// </summary>
		public void Tick(float t)
		{
			if(fading)
			{
				time += t;
				if(fadePosition)
				{
					bounds.x = Interpolate.Ease(ease, startBounds.x, endBounds.x - startBounds.x, time, duration);
					bounds.y = Interpolate.Ease(ease, startBounds.y, endBounds.y - startBounds.y, time, duration);
				}
				if(fadeSize)
				{
					bounds.width = Interpolate.Ease(ease, startBounds.width, endBounds.width - startBounds.width, time, duration);
					bounds.height = Interpolate.Ease(ease, startBounds.height, endBounds.height - startBounds.height, time, duration);
				}
				if(time >= duration)
				{
					fading = false;
				}
				UpdateObject();
			}
		}

		/// <summary>
		/// Draws the image (immediate-mode GUI, under the layer's matrix).
		/// </summary>
		public void ShowGUI()
		{
			if(image != null && imageObject == null)
			{
				image.Show(bounds);
			}
		}

		/// <summary>
		/// Removes the new UI image object: it goes back to the new UI pool for reuse, or is
		/// destroyed if it has no RectTransform.
		/// </summary>
		public void ClearObject()
		{
			fading = false;
			if(imageObject != null)
			{
				if(rectTransform != null && Maki.GUI.NewUIPool != null)
				{
					Maki.GUI.NewUIPool.AddImageLabel(rectTransform);
				}
				else
				{
					GameObject.Destroy(imageObject);
				}
				imageObject = null;
				rectTransform = null;
			}
		}

		public void SetBounds(Rect newBounds)
		{
			fading = false;
			bounds = newBounds;
			UpdateObject();
		}

		public void SetPosition(float x, float y)
		{
			fading = false;
			bounds.x = x;
			bounds.y = y;
			UpdateObject();
		}

		public void SetSize(float width, float height)
		{
			fading = false;
			bounds.width = width;
			bounds.height = height;
			UpdateObject();
		}

		public void FadeToBounds(Rect newBounds, EaseType interpolation, float fadeTime)
		{
			StartFade(newBounds, true, true, interpolation, fadeTime);
		}

		public void FadeToPosition(float x, float y, EaseType interpolation, float fadeTime)
		{
			StartFade(new Rect(x, y, bounds.width, bounds.height), true, false, interpolation, fadeTime);
		}

		public void FadeToSize(float width, float height, EaseType interpolation, float fadeTime)
		{
			StartFade(new Rect(bounds.x, bounds.y, width, height), false, true, interpolation, fadeTime);
		}

		/// <summary>
		/// Starts fading from the current bounds; a time of 0 or less sets the bounds at once.
		/// </summary>
		private void StartFade(Rect target, bool position, bool size, EaseType interpolation, float fadeTime)
		{
			if(fadeTime <= 0)
			{
				SetBounds(new Rect(position ? target.x : bounds.x, position ? target.y : bounds.y,
					size ? target.width : bounds.width, size ? target.height : bounds.height));
			}
			else
			{
				ease = Interpolate.Ease(interpolation);
				startBounds = bounds;
				endBounds = target;
				fadePosition = position;
				fadeSize = size;
				time = 0;
				duration = fadeTime;
				fading = true;
			}
		}

		private void UpdateObject()
		{
			if(rectTransform != null)
			{
				UIHelper.UpdateBounds(rectTransform, bounds);
			}
		}
	}
}
