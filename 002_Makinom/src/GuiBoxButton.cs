using UnityEngine;

namespace Makinom {
	/// <summary>
	/// A button from a GUIBox.
	/// </summary>
	public class GUIBoxButton : BaseData {

		/// <summary>
		/// The alignment of the button in the GUI Box.
		/// </summary>
		[EditorHelp ("Position (Anchor)", "The position of the buttons in the GUI box.", "")]
		public TextAnchor anchor = TextAnchor.LowerRight;

		/// <summary>
		/// The bounds of the button in the GUI box.
		/// </summary>
		[EditorHelp ("Bounds", "The bounds of the button.\nX=0, Y=0 is at the selected position of the GUI box.", "")]
		public Rect bounds = new Rect (-150.0f, 30.0f, 150.0f, 30.0f);

		/// <summary>
		/// Settings of the button.
		/// </summary>
		[EditorInfo ("Button Settings", "Define the settings (padding, alignment, etc.) of this button.", "", endFoldout = true, foldoutDefault = false)]
		public ButtonSettings settings = new ButtonSettings ();

		/// <summary>
		/// The button content (icons, rich text, strings).
		/// </summary>
		[EditorInfo (separator = true, titleLabel = "Button Content")]
		[EditorArray (foldout = true, languageFoldout = true, dataType = DataType.EditorDataConstructor, foldoutDefault = false)]
		public TextImageContent[] content = TextImageContent.Create ("");


		/// <summary>
		/// Constructor.
		/// </summary>
		public GUIBoxButton () {}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="b">The button's bounds in the GUI Box.</param>
		/// <param name="n">The name set on each of the button's contents.</param>
		public GUIBoxButton (Rect b, string n) {
			bounds = b;
			
			for (int i = 0; i < this.content.Length; i++)
				this.content [i].name = n;
		}

		/// <summary>
		/// Gets an instance of the actual GUI button.
		/// </summary>
		/// <returns>The button.</returns>
		/// <param name="box">The button's parent GUIBox.</param>
		public ChoiceContent GetButton (GUIBox box) {
			ChoiceContent button = this.content [Maki.Game.Language].GetChoiceContent ();

			button.InitContent (new Rect (0.0f, 0.0f, this.bounds.width, this.bounds.height), this.settings, true);

			if (button.IconSize == null)
				button.IconSize = box.IconSize;

			Rect r = this.bounds;
			GUIHelper.GetRectAnchor (ref r, box.bounds.width, box.bounds.height, anchor);
			button.SetBounds (r);

			button.AdjustVerticalContentPosition (settings);

			return button;
		}
	}
}
