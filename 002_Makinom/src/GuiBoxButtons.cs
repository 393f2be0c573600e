/*
 * Holds the button setup of a GUI box: an alpha for inactive buttons and optional Ok and Cancel
 * buttons, each built with its contents named "Ok" or "Cancel".
 */
using UnityEngine;

namespace Makinom {
	public class GUIBoxButtons : BaseData {

		[EditorHelp ("Inactive Alpha", "The alpha value (0-1) to use when displaying an inactive button (e.g. when a recipe can't be created due to missing ingredients).", "")]
		[EditorLimit (0.0f, 1.0f, isSlider = true)]
		public float inactiveAlpha = 0.5f;

		[EditorHelp ("Use Ok Button", "An 'Ok' button will be displayed in the GUI box.", "")]
		[EditorInfo ("Ok Settings", "Define the settings of the 'Ok' button.", "")]
		public bool useOk = true;

		[EditorInfo (endFoldout = true)]
		[EditorLayout ("useOk", true, endCheckGroup = true, autoInit = true)]
		public GUIBoxButton ok = new GUIBoxButton (new Rect (-150.0f, -30.0f, 150.0f, 30.0f), "Ok");

		[EditorHelp ("Use Cancel Button", "A 'Cancel' button will be displayed in the GUI box.", "")]
		[EditorInfo ("Cancel Settings", "Define the settings of the 'Cancel' button.", "")]
		public bool useCancel = true;

		/// <summary>
		/// Both buttons share width 150 and the same default anchor, so x -300 ends at -150 where
		/// the Ok button starts, placing Cancel directly left of it.
		/// </summary>
		[EditorInfo (endFoldout = true)]
		[EditorLayout ("useCancel", true, endCheckGroup = true, autoInit = true)]
		public GUIBoxButton cancel = new GUIBoxButton (new Rect (-300.0f, -30.0f, 150.0f, 30.0f), "Cancel");
		
	} // class.

} // namespace.
