/*
 * Settings for a HUD that shows click and touch control elements. It loads its elements and image
 * settings from a DataObject, is visible while both its game state and variable conditions pass,
 * and drives the HUD's control handling on each visible tick. Create hands the settings to a new
 * ControlHUDContent, which builds the displayed content from them.
 */
namespace Makinom.UI
{
	using Makinom;
	using Makinom.UI;
	using UnityEngine;

	[EditorSettingInfo("Control", "Displays control elements for click and touch input.")]
	public class ControlHUDSetting : BaseHUDSetting
	{
		[EditorHelp("Display Empty Elements", "Empty HUD elements will be displayed.\nIf disabled, empty HUD elements will be hidden.", "")]
		[EditorInfo("Control Settings", "Define the settings for this 'Control' HUD.", "")]
		public bool emptyElements = false;

		[EditorHelp("Hide Empty HUD", "Hide this HUD if it doesn't have anything to display.", "")]
		public bool hideEmptyHUD = false;

		[EditorHelp("Use GUI Layout", "Uses a defined GUI layout to place the GUI box, ignores the position and anchor of the used GUI box.", "")]
		[EditorInfo(separator = true)]
		public bool useLayout = false;

		[EditorInfo("Display Conditions", "Define when this HUD will be displayed.", "", titleLabel = "Game State Condition")]
		public GameStateCondition gameState = new GameStateCondition();

		[EditorInfo(separator = true, titleLabel = "Variable Conditions", endFoldout = true)]
		public VariableCondition variableCondition = new VariableCondition();


		/// <summary>
		/// Only read by GetLayout, and only while useLayout is true.
		/// </summary>
		[EditorInfo(endFoldout = true)]
		[EditorLayout("useLayout", true, endCheckGroup = true, autoInit = true)]
		public GUILayoutSelection layout;

		public HUDImageSettings image = new HUDImageSettings();

		[EditorArray(false, "Add Control Element", "Adds a control element to this HUD.", "", "Remove", "Removes this control element.", "", foldout = true, isMove = true, isCopy = true,
			foldoutText = new string[] { "Control Element", "Set the position, size, content and background image of this element.", "" })]
		public ControlHUDElement[] element = new ControlHUDElement[0];


		public ControlHUDSetting()
		{}

		public ControlHUDSetting(DataObject data)
		{
			SetData(data);
		}


		/// <summary>
		/// The base data is read first, then the older single-image keys and the element array; a
		/// missing or null element array keeps the current elements instead of clearing them.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// The "showBackground" key only exists in data saved in the older image format, so
			// HUDImageSettings converts it from the same data object rather than from a nested
			// one.
			if (data.Contains<bool>("showBackground") == true) {
				image.SetData(data);
			}


			if (data.ContainsArray<DataObject>("controlElement") == true) {
				DataObject[] elements = data.GetFileArray("controlElement");

				if (elements != null) {
					// The array is rebuilt with one new element per stored entry, in the same
					// order, so an empty stored array leaves zero elements.
					element = new ControlHUDElement[elements.Length];

					for (int i = 0; i < element.Length; i++) {
						element[i] = new ControlHUDElement();
						element[i].SetData(elements[i]);
					}
				}
			}
		}



		public override GUIBoxContent Create(HUDSetting hud)
		{
			return new ControlHUDContent(hud, this);
		}

		public override BaseHUDElement[] Elements {
			get {
				return element;
			}
		}

		public override HUDImageSettings Image {
			get {
				return image;
			}
		}

		public override bool EmptyElements {
			get {
				return emptyElements;
			}
		}


		/// <summary>
		/// Both conditions must pass; the game state is checked first, and the variable check is
		/// skipped when it fails.
		/// </summary>
		public override bool IsVisible(HUD instance, DataCall call)
		{
			return gameState.Check() == true && variableCondition.CheckVariables(call) == true;
		}


		/// <summary>
		/// Returning null tells the caller to use the GUI box's own position and anchor instead of
		/// a layout.
		/// </summary>
		public override GUIBaseLayout GetLayout()
		{
			if (useLayout == true) {
				return layout.GetScreen();
			}

			return null;
		}


		/// <summary>
		/// Runs only while the HUD is visible, so control input is only processed for a shown HUD.
		/// </summary>
		public override void TickVisible(HUD hud, DataCall call)
		{
			hud.ControlTick();
		}
	}
}
