/*
 * Settings for a HUD that shows details about the scene object under the cursor. Visibility
 * depends on the game state, the variable conditions and whether the current GUI tooltip content
 * is an allowed scene object type. When the tooltip comes from a scene object component, its game
 * object becomes the HUD's only user, so elements read that object's data.
 */
namespace Makinom.UI
{
	using Makinom.Behaviours;
	using Makinom;
	using Makinom.UI;
	using UnityEngine;

	[EditorSettingInfo("Tooltip", "Displays information about something the cursor hovers over, e.g. scene objects.")]
	public class TooltipHUDSetting : BaseHUDSetting
	{
		[EditorHelp("Display Empty Elements", "Empty HUD elements will be displayed.\nIf disabled, empty HUD elements will be hidden.", "")]
		[EditorInfo("Tooltip Settings", "Define the settings for this 'Tooltip' HUD.", "")]
		public bool emptyElements = false;

		[EditorHelp("Hide Empty HUD", "Hide this HUD if it doesn't have anything to display.", "")]
		public bool hideEmptyHUD = false;

		[EditorHelp("Use GUI Layout", "Uses a defined GUI layout to place the GUI box, ignores the position and anchor of the used GUI box.", "")]
		[EditorInfo(separator = true)]
		public bool useLayout = false;


		[EditorHelp("All Scene Object Types", "All scene object types will be displayed by this HUD.\nIf disabled, only defined scene object types will be displayed.", "")]
		[EditorInfo(separator = true, titleLabel = "Scene Object Types")]
		public bool tooltipAllSceneObjectTypes = true;

		/// <summary>
		/// Consulted only when tooltipAllSceneObjectTypes is false; an empty list then matches
		/// nothing.
		/// </summary>
		[EditorHelp("Scene Object Type", "Select the scene object type that can be displayed.", "")]
		[EditorInfo(DataType.SceneObjectType, noAutoAdd = true, endFoldout = true)]
		[EditorLayout("tooltipAllSceneObjectTypes", false, endCheckGroup = true)]
		[EditorArray(false, "Add Scene Object Type", "Adds a scene object type that can be dispalyed.", "", "Remove", "Removes this sceneObjectType.", "", isHorizontal = true)]
		public int[] tooltipSceneObjectTypeID = new int[0];

		[EditorInfo("Display Conditions", "Define when this HUD will be displayed.", "", titleLabel = "Game State Condition")]
		public GameStateCondition gameState = new GameStateCondition();

		[EditorInfo(separator = true, titleLabel = "Variable Conditions", endFoldout = true)]
		public VariableCondition variableCondition = new VariableCondition();

		[EditorLayout("useLayout", true, autoInit = true, endCheckGroup = true)]
		public GUILayoutSelection layout;

		public HUDImageSettings image = new HUDImageSettings();

		[EditorArray(false, "Add Tooltip Element", "Adds a tooltip element to this HUD.", "", "Remove", "Removes this tooltip element.", "", foldout = true, isMove = true, isCopy = true,
			foldoutText = new string[] { "Tooltip Element", "Set the position, size, content and background image of this element.", "" })]
		public TooltipHUDElement[] element = new TooltipHUDElement[0];


		public TooltipHUDSetting()
		{}

		public TooltipHUDSetting(DataObject data)
		{
			SetData(data);
		}


		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<bool>("showBackground") == true) {
				image.SetData(data);
			}


			// A missing or null element array keeps the current elements; otherwise one element is
			// built per stored entry.
			if (data.ContainsArray<DataObject>("tooltipElement") == true) {
				DataObject[] elements = data.GetFileArray("tooltipElement");

				if (elements != null) {

					element = new TooltipHUDElement[elements.Length];

					for (int i = 0; i < element.Length; i++) {
						element[i] = new TooltipHUDElement();
						element[i].SetData(elements[i]);
					}
				}
			}
		}


		public override GUIBoxContent Create(HUDSetting hud)
		{
			return new TooltipHUDContent(hud, this);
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

		public override bool UpdateUsers {
			get {
				return true;
			}
		}


		/// <summary>
		/// The tooltip check runs last, after both conditions pass.
		/// </summary>
		public override bool IsVisible(HUD instance, DataCall call)
		{
			if (gameState.Check() == true && variableCondition.CheckVariables(call) == true && CheckTooltip(Maki.GUI.TooltipContent) == true) {
				
				// Only a component has a game object to use as the user; a plain SceneObject keeps
				// the current users.
				if (Maki.GUI.TooltipContent is SceneObjectComponent) {
					instance.ChangeUsers(((SceneObjectComponent) Maki.GUI.TooltipContent).gameObject, ListChangeType.Set);
				}

				return true;
			}

			return false;
		}


		public override GUIBaseLayout GetLayout()
		{
			if (useLayout == true) {
				return layout.GetScreen();
			}

			return null;
		}


		/// <summary>
		/// Content that is neither a SceneObject nor a SceneObjectComponent always fails, including
		/// null, so other tooltips never show this HUD.
		/// </summary>
		private bool CheckTooltip(IContentSimple content)
		{
			if (content is SceneObject || content is SceneObjectComponent) {
				if (tooltipAllSceneObjectTypes == true) {
					return true;
				}

				IContent simpleContent = (IContent) content;

				// Linear match against the allowed IDs; with IDs 2 and 5, content of type 5 passes
				// and type 3 fails.
				for (int i = 0; i < tooltipSceneObjectTypeID.Length; i++) {
					if (tooltipSceneObjectTypeID[i] == simpleContent.TypeID) {
						return true;
					}
				}
			}

			return false;
		}
	}
}
