/*
 * Holds an image with its own bounds and draws or builds it at those bounds, optionally shifted by
 * a given offset.
 */
using UnityEngine;

namespace Makinom.UI {
	public class DisplayImage : BaseImage {
		[EditorHelpAttribute ("Image Bounds", "The position (X, Y) and size (W, H) used to display the image.", "")]
		public Rect bounds = new Rect (0, 0, 1920, 1080);

		/// <summary>
		/// When an image sub-entry exists, its file data is read after the regular data.
		/// </summary>
		public override void SetData (DataObject data) {
			base.SetData (data);
			// Read image from a file instead of from a resource
			if (data.Contains<DataObject> ("image")) {
				base.SetData (data.GetFile ("image"));
			}
		}

		public void Show () {
			Show (bounds);
		}

		public void Show (float x, float y) {
			Show (new Rect (bounds.x + x, bounds.y + y, bounds.width, bounds.height));
		} // Show

		public ImageLabel Create (float x, float y) {
			return Create (new Rect (bounds.x + x, bounds.y + y, bounds.width, bounds.height));
		} // Create
	} // DisplayImage
} // namespace Makinom.UI
