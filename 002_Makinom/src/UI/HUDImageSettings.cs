/*
 * Holds the background and foreground images of a HUD, drawn behind and in front of its elements
 * and GUI box. SetData converts the older single-image format into one-entry arrays. The same
 * lists are either drawn directly each pass relative to a window rectangle, or turned into game
 * objects attached to a GUI box.
 */
namespace Makinom.UI
{
	using Makinom;
	using Makinom.UI;
	using UnityEngine;


	public class HUDImageSettings : BaseData
	{
		[EditorInfo("Image Settings", "A HUD can display a background and a foreground image.\nThe background image will be displayed behind all elements and the GUI box.\nThe foreground image will be displayed in front of all element and the GUI box.")]
		[EditorArray(false, "Add Background Image", "Adds a background image to this HUD.", "", "Remove", "Removes this background image.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Background Image", "Define the image and position of the background image.", "" })]
		public RelativeImage[] backgroundImage = new RelativeImage[0];

		[EditorInfo(endFoldout = true, separator = true)]
		[EditorArray(false, "Add Foreground Image", "Adds a foreground image to this HUD.", "", "Remove", "Removes this foreground image.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Foreground Image", "Define the image and position of the foreground image.", "" })]
		public RelativeImage[] foregroundImage = new RelativeImage[0];


		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// Only data in the older format carries "showBackground"; otherwise the arrays set by
			// the base data load are kept.
			if (data.Contains<bool>("showBackground") == true) {
				bool showImage = false;
				data.Get<bool>("showBackground", ref showImage);

				// An array is only replaced when its flag is true, so a false flag leaves whatever
				// images were already loaded.
				if (showImage == true) {
					backgroundImage = new RelativeImage[1];
					backgroundImage[0] = new RelativeImage();

					backgroundImage[0].SetData(data.GetFile("bgImage"));

					// The position settings are stored at the top level of the older data and are
					// copied onto the new image after its own data is read.
					data.Get<bool>("bgRelative", ref backgroundImage[0].isRelative);
					data.Get<TextAnchor>("bgRelativeTo", ref backgroundImage[0].relativeTo);
				}

				// The flag variable is reset so a missing "showForeground" key counts as false
				// rather than reusing the background value.
				showImage = false;
				data.Get<bool>("showForeground", ref showImage);

				if (showImage == true) {
					foregroundImage = new RelativeImage[1];
					foregroundImage[0] = new RelativeImage();

					foregroundImage[0].SetData(data.GetFile("fgImage"));

					data.Get<bool>("fgRelative", ref foregroundImage[0].isRelative);
					data.Get<TextAnchor>("fgRelativeTo", ref foregroundImage[0].relativeTo);
				}
			}
		}


		public void ShowBackground(Rect windowRect)
		{
			for (int i = 0; i < backgroundImage.Length; i++) {
				backgroundImage[i].ShowRelative(windowRect);
			}
		}

		public void ShowForeground(Rect windowRect)
		{
			for (int i = 0; i < foregroundImage.Length; i++) {
				foregroundImage[i].ShowRelative(windowRect);
			}
		}

		/// <summary>
		/// Returns one game object per background image, in array order; 0 is passed for each
		/// background image and 1 for each foreground image.
		/// </summary>
		public GameObject[] CreateBackground(GUIBox box)
		{
			GameObject[] bg = new GameObject[backgroundImage.Length];

			for (int i = 0; i < backgroundImage.Length; i++) {
				bg[i] = backgroundImage[i].CreateRelative(box, 0);
			}

			return bg;
		}

		public GameObject[] CreateForeground(GUIBox box)
		{
			GameObject[] fg = new GameObject[foregroundImage.Length];

			for (int i = 0; i < foregroundImage.Length; i++) {
				fg[i] = foregroundImage[i].CreateRelative(box, 1);
			}

			return fg;
		}
	}
}
