/*
 * The skins of a GUI box: the GUISkin of the legacy GUI (box, labels, buttons) with the skin of
 * the selected choice, and the prefabs of the new UI (content box, buttons, scrollbar, value
 * inputs).
 */
using System;
using Makinom.UI;
using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// Holds the assets a GUI box is drawn with: GUISkin sources for the legacy GUI, and prefab
	/// sources, button settings and two height flags for the new UI. Each field gets its value from
	/// its initializer, so a new instance has no null members.
	/// </summary>
	[Serializable]
	public class GUIBoxSkins : BaseData
	{
		[EditorHelp("GUI Skin", "The GUISkin used to display the GUI box (legacy GUI).", "")]
		[EditorInfo(titleLabel = "Legacy GUI")]
		public AssetSource<GUISkin> skin = new AssetSource<GUISkin>();

		[EditorHelp("Selected Skin", "The GUISkin used to display the selected choice (legacy GUI).\nIf none is selected, the GUI skin is used.", "")]
		public AssetSource<GUISkin> selectSkin = new AssetSource<GUISkin>();

		[EditorHelp("Content Box Prefab", "The prefab used as background of the GUI box (new UI).", "")]
		[EditorInfo(separator = true, titleLabel = "New UI")]
		public AssetSource<GameObject> contentBoxPrefab = new AssetSource<GameObject>();

		/// <summary>
		/// Unlike the other new UI entries, the button prefab is held in its own settings object
		/// instead of a single asset source.
		/// </summary>
		[EditorInfo("Button Settings", "The prefab used for buttons (new UI).", "", endFoldout = true)]
		public NewUIButtonSettings button = new NewUIButtonSettings();

		[EditorHelp("Scrollbar Prefab", "The prefab used for vertical scrollbars (new UI).", "")]
		public AssetSource<GameObject> scrollbarPrefab = new AssetSource<GameObject>();

		[EditorHelp("Text Input Prefab", "The prefab used for text inputs (new UI, needs an 'InputField' component).", "")]
		public AssetSource<GameObject> textInputPrefab = new AssetSource<GameObject>();

		/// <summary>
		/// At the default false, text inputs don't take their height from the prefab.
		/// </summary>
		[EditorHelp("Keep Text Input Height", "Text inputs use the height of the prefab.", "")]
		public bool keepTextInputHeight = false;

		[EditorHelp("Slider Input Prefab", "The prefab used for slider inputs (new UI, needs a 'Slider' component).", "")]
		public AssetSource<GameObject> sliderInputPrefab = new AssetSource<GameObject>();

		[EditorHelp("Keep Slider Input Height", "Slider inputs use the height of the prefab.", "")]
		public bool keepSliderInputHeight = false;

		/// <summary>
		/// Left empty, as the field initializers already set every default.
		/// </summary>
		public GUIBoxSkins()
		{
		}
	}
}
