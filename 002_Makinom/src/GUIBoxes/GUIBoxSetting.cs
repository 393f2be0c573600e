/*
 * The settings of one GUI box: its GUI layer, position and size, padding, how its height follows
 * the content, the text format, the name box, the layout of choices and value inputs, fading in
 * and out, the input keys that control it, and optional own skins, audio, inactive color, Ok/Cancel
 * buttons, header, portrait position and choice icon that override the defaults of the GUI boxes
 * settings.
 */
using System;
using Makinom.UI;
using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// Holds the settings of one GUI box as public fields that Unity can serialize through the
	/// Serializable attribute; the properties at the end resolve the input keys and the overridable
	/// defaults each time they are read.
	/// </summary>
	[Serializable]
	public class GUIBoxSetting : BaseIndexData
	{
		[EditorHelp("Name", "The name of this GUI box.", "")]
		[EditorInfo("Base Settings", "The name and GUI layer of this GUI box.", "", expandWidth = true)]
		public string name = "";

		/// <summary>
		/// An ID of a GUI layer, defaulting to 0.
		/// </summary>
		[EditorHelp("GUI Layer", "The GUI layer this GUI box is displayed on.", "")]
		[EditorInfo(DataType.GUILayer, endFoldout = true)]
		public int layerID = 0;

		// box
		[EditorHelp("Box Bounds", "The position and size of the GUI box.", "")]
		[EditorInfo("Box Settings", "The position, size and padding of the GUI box.", "")]
		public Rect boxBounds = new Rect(0, 0, 400, 200);

		/// <summary>
		/// Ties boxBounds' position to a point of the box: with Lower Center, the position given in
		/// boxBounds becomes the bottom center of the box, not its upper left corner.
		/// </summary>
		[EditorHelp("Box Anchor", "The anchor of the box's position (e.g. Lower Center places the box's bottom center at the position).", "")]
		public TextAnchor boxAnchor = TextAnchor.UpperLeft;

		/// <summary>
		/// Read as left, top, right, bottom through x, y, z and w, so a single Vector4 holds four
		/// unrelated sides.
		/// </summary>
		[EditorHelp("Box Padding", "The padding of the box's content - left (x), top (y), right (z) and bottom (w).", "")]
		public Vector4 boxPadding = new Vector4(10, 10, 10, 10);

		[EditorHelp("Show Box", "The box (GUI skin box or content box prefab) is displayed.\nIf disabled, only the content is displayed.", "")]
		public bool showBox = true;

		/// <summary>
		/// GUIBoxContent.GetInBoxPosition adds the content's scroll offset to click positions only
		/// when this is Scroll, so switching modes changes how clicks map onto content.
		/// </summary>
		[EditorHelp("Height Adjustment", "How the box's height follows its content:\n- None: The height stays.\n- Auto: The height fits the content.\n- Scroll: The content scrolls within the height.", "")]
		public BoxHeightAdjustment heightAdjustment = BoxHeightAdjustment.Auto;

		/// <summary>
		/// The layout attribute ties this to the Auto mode only; with None or Scroll the field is
		/// still stored but is not meant to apply.
		/// </summary>
		[EditorHelp("Use Min Height", "The box's height is at least the height of the box bounds.", "")]
		[EditorLayout("heightAdjustment", BoxHeightAdjustment.Auto, endCheckGroup = true)]
		public bool useAutoMinHeight = false;

		/// <summary>
		/// Tied to the Scroll mode in the same way as the minimum height is tied to Auto.
		/// </summary>
		[EditorHelp("Scroll Padding", "The space between the content and the scrollbar.", "")]
		[EditorLayout("heightAdjustment", BoxHeightAdjustment.Scroll, endCheckGroup = true)]
		public float scrollPadding = 5;

		[EditorHelp("Cursor Over", "The cursor being over this box counts as cursor over a GUI (e.g. blocks clicks into the scene).", "")]
		public bool cursorOver = true;

		/// <summary>
		/// When false, GUIBoxContent.CheckDragWindow returns false at once; when true, a press
		/// counts only inside the window's top strip, as high as the box's top padding: a window at
		/// y 100 with padding 10 takes presses from y 100 up to, but not including, 110.
		/// </summary>
		[EditorHelp("Drag Window", "The box can be dragged by its top (the height of its top padding).", "")]
		[EditorInfo(endFoldout = true)]
		public bool dragWindow = false;

		// text
		[EditorHelp("Is One Line", "Texts are displayed in one line.", "")]
		[EditorInfo("Text Settings", "How texts are displayed in this GUI box.", "")]
		public bool oneline = false;

		/// <summary>
		/// Works with textColumnSpacing, which sets the gap between neighbouring text columns.
		/// </summary>
		[EditorHelp("Text Columns", "The number of columns texts are displayed in.", "")]
		[EditorLimit(1, false)]
		public int textColumns = 1;

		[EditorHelp("Column Spacing", "The space between text columns.", "")]
		public float textColumnSpacing = 10;

		/// <summary>
		/// Its vertical alignment is what GUIBoxContent.AdjustVerticalContentPosition uses to shift
		/// the content down into free space when there is room left.
		/// </summary>
		[EditorInfo("Text Format", "The format of texts in this GUI box.", "", endFoldout = true)]
		public TextFormatSettings textFormat = TextFormatSettings.Default;

		/// <summary>
		/// The icon size setting is a separate object created with each box setting.
		/// </summary>
		[EditorInfo("Icon Size", "The size of icons in this GUI box.", "", endFoldout = true, endFolds = 2)]
		public IconSizeSetting iconSize = new IconSizeSetting();

		// name box
		[EditorHelp("Show Name Box", "Titles (e.g. the speaker's name of a dialogue) are displayed in a name box.", "")]
		[EditorInfo("Name Box Settings", "The name box displays the title of the content.", "")]
		public bool showNameBox = true;

		/// <summary>
		/// The default places the name box above the box: its top is 40 above the box top and with
		/// a height of 35 its bottom ends 5 above it.
		/// </summary>
		[EditorHelp("Name Box Bounds", "The position and size of the name box, relative to the GUI box.", "")]
		[EditorLayout("showNameBox", true)]
		public Rect nameBoxBounds = new Rect(0, -40, 200, 35);

		/// <summary>
		/// Same side order as boxPadding, applied within the name box.
		/// </summary>
		[EditorHelp("Name Box Padding", "The padding of the name box - left (x), top (y), right (z) and bottom (w).", "")]
		[EditorInfo(endFoldout = true)]
		[EditorLayout(endCheckGroup = true)]
		public Vector4 namePadding = new Vector4(5, 5, 5, 5);

		// choices
		[EditorHelp("Choice Columns", "The number of columns choices are displayed in.", "")]
		[EditorInfo("Choice Settings", "How choices and value inputs are displayed.", "")]
		[EditorLimit(1, false)]
		public int choiceColumns = 1;

		[EditorHelp("Column Spacing", "The space between choice columns.", "")]
		public float choiceColumnSpacing = 5;

		[EditorHelp("Choice Spacing", "The space between choice rows.", "")]
		public float choiceSpacing = 5;

		/// <summary>
		/// A minimum, so a choice button can be taller than this when its content needs more room.
		/// </summary>
		[EditorHelp("Choice Height", "The minimum height of a choice button.", "")]
		public float choiceHeight = 30;

		[EditorHelp("Choice Start Spacing", "The space between the text and the first choice.", "")]
		public float choiceStartSpacing = 10;

		[EditorHelp("Input Field Spacing", "The space between a value input's name and its field.", "")]
		public float inputFieldSpacing = 10;

		/// <summary>
		/// A separate ButtonSettings object that each box setting creates.
		/// </summary>
		[EditorInfo("Button Settings", "How choice buttons display their content.", "", endFoldout = true)]
		public ButtonSettings buttonSettings = new ButtonSettings();

		/// <summary>
		/// A separate NumberInputSettings object that each box setting creates.
		/// </summary>
		[EditorInfo("Number Input Settings", "How number values are entered.", "", endFoldout = true, endFolds = 2)]
		public NumberInputSettings numberInput = new NumberInputSettings();

		// fading
		[EditorHelp("Fade In", "The GUI box fades in when opened.", "")]
		[EditorInfo("Fade Settings", "Fading the GUI box in and out.", "")]
		public bool fadeIn = false;

		/// <summary>
		/// Only shown when fadeIn is on; the default is a quarter of a second.
		/// </summary>
		[EditorHelp("Fade In Time (s)", "The time in seconds used to fade in.", "")]
		[EditorLimit(0.0f, false)]
		[EditorLayout("fadeIn", true, endCheckGroup = true)]
		public float fadeInTime = 0.25f;

		[EditorHelp("Fade Out", "The GUI box fades out when closed.", "")]
		public bool fadeOut = false;

		/// <summary>
		/// Only shown when fadeOut is on; like the fade in time, it defaults to 0.25 seconds.
		/// </summary>
		[EditorHelp("Fade Out Time (s)", "The time in seconds used to fade out.", "")]
		[EditorLimit(0.0f, false)]
		[EditorInfo(endFoldout = true)]
		[EditorLayout("fadeOut", true, endCheckGroup = true)]
		public float fadeOutTime = 0.25f;

		// controls (the defaults are the default input keys: 0 Pause, 1 Interact, 2 Horizontal, 3 Vertical)
		[EditorHelp("Accept Key", "The input key used to accept (e.g. the selected choice).", "")]
		[EditorInfo("Control Settings", "The input keys used to control the GUI box.", "", DataType.InputKey)]
		public int acceptKeyID = 1;

		/// <summary>
		/// Like the other key IDs, this is only an index; the InputKey itself is looked up through
		/// the matching property when read.
		/// </summary>
		[EditorHelp("Cancel Key", "The input key used to cancel.", "")]
		[EditorInfo(DataType.InputKey)]
		public int cancelKeyID = 0;

		/// <summary>
		/// Defaults to 3, the vertical axis in the default key order.
		/// </summary>
		[EditorHelp("Vertical Key", "The input key (axis) used to change the selection.", "")]
		[EditorInfo(DataType.InputKey)]
		public int verticalKeyID = 3;

		/// <summary>
		/// Defaults to 2, the horizontal axis in the default key order.
		/// </summary>
		[EditorHelp("Horizontal Key", "The input key (axis) used to change value inputs.", "")]
		[EditorInfo(DataType.InputKey, endFoldout = true)]
		public int horizontalKeyID = 2;

		// overrides
		[EditorHelp("Own Skins", "This GUI box uses its own skins instead of the default skins.", "")]
		[EditorInfo("Override Settings", "Override the defaults of the GUI boxes settings.", "")]
		public bool ownSkins = false;

		/// <summary>
		/// Only used when ownSkins is set; the Skins property ignores this field otherwise, even if
		/// it is filled.
		/// </summary>
		[EditorLayout("ownSkins", true, endCheckGroup = true, autoInit = true)]
		public GUIBoxSkins skins;

		[EditorHelp("Own Audio", "This GUI box uses its own audio clips.", "")]
		public bool ownAudio = false;

		/// <summary>
		/// Only used when ownAudio is set, through the Audio property.
		/// </summary>
		[EditorLayout("ownAudio", true, endCheckGroup = true, autoInit = true)]
		public MenuAudioClips audio;

		[EditorHelp("Own Inactive Color", "This GUI box uses its own inactive color.", "")]
		public bool ownInactive = false;

		/// <summary>
		/// Only used when ownInactive is set, through the Inactive property.
		/// </summary>
		[EditorLayout("ownInactive", true, endCheckGroup = true, autoInit = true)]
		public InactiveColor inactive;

		[EditorHelp("Own Ok/Cancel Buttons", "This GUI box uses its own 'Ok' and 'Cancel' buttons.", "")]
		public bool ownOkCancel = false;

		/// <summary>
		/// Only used when ownOkCancel is set, through the OkCancel property.
		/// </summary>
		[EditorLayout("ownOkCancel", true, endCheckGroup = true, autoInit = true)]
		public GUIBoxButtons okCancel;

		[EditorHelp("Own Header Settings", "This GUI box uses its own choice header settings.", "")]
		public bool ownHeader = false;

		/// <summary>
		/// Only used when ownHeader is set, through the Header property.
		/// </summary>
		[EditorLayout("ownHeader", true, endCheckGroup = true, autoInit = true)]
		public HeaderSettings headerSettings;

		[EditorHelp("Own Portrait Position", "This GUI box uses its own portrait position.", "")]
		public bool ownPortraitPosition = false;

		/// <summary>
		/// Only used when ownPortraitPosition is set, through the PortraitPosition property.
		/// </summary>
		[EditorLayout("ownPortraitPosition", true, endCheckGroup = true, autoInit = true)]
		public PortraitPosition portraitPosition;

		[EditorHelp("Own Choice Icon", "This GUI box uses its own choice icon.", "")]
		public bool ownChoiceIcon = false;

		/// <summary>
		/// Only used when ownChoiceIcon is set, through the ChoiceIcon property.
		/// </summary>
		[EditorInfo(endFoldout = true)]
		[EditorLayout("ownChoiceIcon", true, endCheckGroup = true, autoInit = true)]
		public ChoiceIconSettings choiceIcon;

		/// <summary>
		/// Leaves every field at its declared default, including an empty name.
		/// </summary>
		public GUIBoxSetting()
		{
		}

		/// <summary>
		/// Sets only the name; all other fields keep their declared defaults.
		/// </summary>
		public GUIBoxSetting(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Returns the name field as the setting's Name.
		/// </summary>
		public override string Name
		{
			get { return this.name; }
		}

		/*
		============================================================================
		Controls (the box's input keys)
		============================================================================
		*/
		public InputKey AcceptKey
		{
			// Looks the key up on every read, so a changed acceptKeyID applies at once with
			// nothing cached.
			get { return Maki.InputKeys.Get(this.acceptKeyID); }
		}

		public InputKey CancelKey
		{
			get { return Maki.InputKeys.Get(this.cancelKeyID); }
		}

		public InputKey VerticalKey
		{
			get { return Maki.InputKeys.Get(this.verticalKeyID); }
		}

		public InputKey HorizontalKey
		{
			get { return Maki.InputKeys.Get(this.horizontalKeyID); }
		}

		/*
		============================================================================
		Overridable defaults
		============================================================================
		*/
		public GUIBoxSkins Skins
		{
			// Uses the box's own skins only when the flag is set and the skins exist: ownSkins
			// true with skins null still falls back to the shared Maki.GUIBoxes.skins, so the
			// property never returns this box's null.
			get { return this.ownSkins && this.skins != null ? this.skins : Maki.GUIBoxes.skins; }
		}

		public MenuAudioClips Audio
		{
			// Follows the same rule as Skins, falling back to the shared audio clips.
			get { return this.ownAudio && this.audio != null ? this.audio : Maki.GUIBoxes.audio; }
		}

		public InactiveColor Inactive
		{
			get { return this.ownInactive && this.inactive != null ? this.inactive : Maki.GUIBoxes.inactive; }
		}

		public GUIBoxButtons OkCancel
		{
			get { return this.ownOkCancel && this.okCancel != null ? this.okCancel : Maki.GUIBoxes.okCancel; }
		}

		public HeaderSettings Header
		{
			get { return this.ownHeader && this.headerSettings != null ? this.headerSettings : Maki.GUIBoxes.headerSettings; }
		}

		public PortraitPosition PortraitPosition
		{
			get { return this.ownPortraitPosition && this.portraitPosition != null ? this.portraitPosition : Maki.GUIBoxes.portraitPosition; }
		}

		public ChoiceIconSettings ChoiceIcon
		{
			// Follows the same rule as Skins, as do the other overridable properties above; each
			// depends on both its own flag and a non-null field.
			get { return this.ownChoiceIcon && this.choiceIcon != null ? this.choiceIcon : Maki.GUIBoxes.choiceIcon; }
		}
	}
}
