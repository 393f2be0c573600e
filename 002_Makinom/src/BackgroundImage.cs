/*
 * A background image shown in its own GUI box, e.g. behind the save game menus. Init opens a box of
 * the selected GUI box settings that takes neither control nor focus and shows the image inside
 * (BackgroundImageContent); the caller closes the returned box with InitOut.
 */
using UnityEngine;
using Makinom.UI;

namespace Makinom
{
	public class BackgroundImage : BaseData
	{
		[EditorHelp("GUI Box", "Select the GUI box used to display the background image.", "")]
		[EditorInfo(DataType.GUIBox)]
		public int guiBoxID = 0;

		[EditorInfo(separator = true, titleLabel = "Background Image")]
		public DisplayImage image = new DisplayImage();

		public BackgroundImage()
		{
		}

		/// <summary>
		/// Opens the box showing the image and returns it.
		/// </summary>
		public GUIBox Init()
		{
			GUIBox box = Maki.GUIBoxes.Create(guiBoxID);
			box.inPause = true;
			box.controlable = false;
			box.focusable = false;
			box.Content = new BackgroundImageContent(image);
			box.InitIn();
			return box;
		}
	}
}
