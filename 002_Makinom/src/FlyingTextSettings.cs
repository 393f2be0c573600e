/*
 * Holds the editor-set options for one kind of floating text and spawns that text on a scene
 * object. ShowText and ShowNumber get position settings through Position, which returns either
 * this instance's own settings or the global default. They ask those settings to create the text
 * objects on the target, then pass the content and these settings to the FlyingText that comes
 * back. SetData loads saved data and migrates a few fields.
 */
using System;
using UnityEngine;
using Makinom.Behaviours;
using UnityEngine.UI;


namespace Makinom
{
	public class FlyingTextSettings : BaseData
	{
		/// <summary>
		/// ShowText indexes this array by the current game language, so it needs one entry per
		/// language.
		/// </summary>
		[EditorHelp("Text", "You can define the text to be displayed in every language.\nUse % to display the number value (if used) - the % will be replaced with the value.")]
		[EditorInfo("Text Settings", "Define the text that will be displayed.",
			isTextArea = true, label = "% = number", expandWidth = true)]
		[EditorArray(DataType.String, foldout = true, languageFoldout = true)]
		public string[] text;

		[EditorInfo(endFoldout = true)]
		[EditorLayout("ownPositionSettings", true, endCheckGroup = true, autoInit = true)]
		public FlyingTextPositionSettings positionSettings;

		[EditorInfo(endFoldout = true)]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public FadeColorSettings flash;

		[EditorHelp("GUISkin", "The GUISkin used to display the text.")]
		[EditorLayout("gui:legacy", endCheckGroup = true)]
		public AssetSource<GUISkin> textSkin = new AssetSource<GUISkin> ();

		[EditorHelp("Count to Value", "Texts representing numbers (using %) can optionally be counted to their final values over time.\nIf enabled, the value will start at a defined percent value of the final value and interpolate to its final value.")]
		[EditorInfo(separator = true, titleLabel = "Count to Value")]
		public bool countToValue = false;

		[EditorHelp("Start from (%)", "The percent of the final value (i.e. the original value) the counting will begin.\nE.g. 50 % from a value of 200 will result in start counting by 100.")]
		[EditorLayout("countToValue", true)]
		public float startCountFrom = 0f;

		[EditorHelp("Interpolation", "The interpolation used for counting.")]
		public EaseType countInterpolate = EaseType.Linear;

		[EditorHelp("Time (s)", "The time in seconds used for counting.\nThe text will display the final (original) value after this time.")]
		[EditorLayout(endCheckGroup = true)]
		public float countTime = 1f;

		[EditorHelp("Schematic Asset", "Select a schematic asset that will be used to animate the text's game object in the scene.\nE.g. you can fade and move the text.")]
		[EditorInfo(separator = true)]
		public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();

		[EditorHelp("Destroy Time (s)", "The time in seconds the until the text's game object will be destroyed.\nThis is only used if no schematic is used.")]
		[EditorLimit(0f)]
		public float destroyTime = 3f;

		[EditorInfo("Text Format", "Define the appearance of the text, e.g. color, shadow, font size.", endFoldout=true, endFolds=2)]
		public TextFormatSettings textFormat = TextFormatSettings.Default;

		[EditorHelp("Own Position Settings", "This flying text overrides the default position settings defined in 'Menu > Menu Settings'.")]
		[EditorInfo("Position Settings", "Define where the text will be displayed and how it will behave.")]
		public bool ownPositionSettings = false;

		[EditorHelp("Use Flash", "The game object will be flashed.")]
		[EditorInfo("Flash Settings", "The game object can be flashed.")]
		public bool useFlash = false;

		[EditorHelp("Flash Children", "All child game objects of the will be flashed.")]
		[EditorLayout("useFlash", true)]
		public bool flashChildren = false;


		public FlyingTextSettings()
		{
		}

		/// <summary>
		/// Fills every language slot with the same text t, with the slot count taken from
		/// Maki.Languages.Count.
		/// </summary>
		public FlyingTextSettings(string t)
		{
			text = ArrayHelper.CreateArray (Maki.Languages.Count, t);
		}

		public override void SetData(DataObject data)
		{
			base.SetData (data);

			// If the data holds a 'mountText' bool, own position settings are switched on and read
			// from this same data object, not from a nested one.
			if (data.Contains<bool> ("mountText")) {
				ownPositionSettings = true;
				positionSettings = new FlyingTextPositionSettings ();
				positionSettings.SetData (data);
			}

			this.textSkin.Upgrade (data, "textSkin");
			this.schematicAsset.Upgrade (data, "schematicAsset");
		}
			

		public GUISkin GUISkin {
			get {
				// Relies on AssetSource converting implicitly to the GUISkin it refers to.
				return textSkin;
			}
		}

		/// <summary>
		/// When ownPositionSettings is off, this returns the shared default from the GUI settings.
		/// Editing that default changes every flying text that has no settings of its own.
		/// </summary>
		public FlyingTextPositionSettings Position {
			get {
				if (this.ownPositionSettings) {
					return this.positionSettings;
				}
				return Maki.GUI.Settings.defaultFlyingTextPositions;
			}
		}
		
		/// <summary>
		/// Creates nothing and returns null when gameObject is null. Every % in the current
		/// language's text is replaced with t, so '% damage' with t = '12' shows '12 damage'.
		/// </summary>
		public FlyingText ShowText(string t, GameObject gameObject)
		{
			FlyingText data = null;
			if (gameObject != null) {
				data = this.Position.CreateObjects (gameObject);
				data.ShowText (this.text[Maki.Game.Language].Replace("%", t), gameObject, this);
			}
			return data;
		}

		/// <summary>
		/// Passes the unformatted value and its format string to the created FlyingText, so
		/// formatting happens there. Returns null when gameObject is null.
		/// </summary>
		public FlyingText ShowNumber(float value, string numberFormat, GameObject gameObject)
		{
			FlyingText data = null;
			if (gameObject != null) {
				data = this.Position.CreateObjects (gameObject);
				data.ShowNumber (value, numberFormat, gameObject, this);
			}
			return data;
		}
	}
}
