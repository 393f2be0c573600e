/*
 * Settings for a HUD that shows the interaction currently available to the player, taken from the
 * interaction control, the cursor or both. The visibility test also does the tracking: each time
 * it finds a different interaction, it makes that interaction's game object the only HUD user and
 * can move the HUD to it. Elements and image settings load from a DataObject like the other HUD
 * types.
 */
namespace Makinom.UI
{
	using Makinom.Behaviours;
	using Makinom;
	using Makinom.UI;
	using UnityEngine;

	[EditorSettingInfo("Interaction", "Display available interactions (i.e. an interactable object is inside the trigger of the interaction controller of the player).")]
	public class InteractionHUDSetting : BaseHUDSetting
	{
		[EditorHelp("Display Empty Elements", "Empty HUD elements will be displayed.\nIf disabled, empty HUD elements will be hidden.", "")]
		[EditorInfo("Interaction Settings", "Define the settings for this 'Interaction' HUD.", "")]
		public bool emptyElements = false;

		[EditorHelp("Hide Empty HUD", "Hide this HUD if it doesn't have anything to display.", "")]
		public bool hideEmptyHUD = false;

		[EditorHelp("Use GUI Layout", "Uses a defined GUI layout to place the GUI box, ignores the position and anchor of the used GUI box.", "")]
		[EditorInfo(separator = true)]
		public bool useLayout = false;


		[EditorHelp("At Interaction Position", "Display the HUD at the position of the interaction's game object.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout(elseCheckGroup = true)]
		public bool interactionAtPosition = false;

		[EditorHelp("Path to Child", "The HUD is positioned at a child object of the interaction's game object.\nLeave empty if no child object should be used.", "")]
		[EditorInfo(expandWidth = true)]
		[EditorLayout("interactionAtPosition", true)]
		public string interactionChildName = "";


		[EditorHelp("Offset", "Offset added to the interaction's position.", "")]
		[EditorInfo(endFoldout = true)]
		[EditorLayout(endCheckGroup = true, endGroups = 2)]
		public Vector2 interactionPositionOffset = Vector2.zero;

		[EditorHelp("Interaction Source", "Select where the interaction is coming from:\n- Interaction Control: Only from the selected interaction control of the player.\n- Cursor: Only from the game object the cursor is currently placed above.\n- Interaction Control First: Uses both IC and cursor, checking the IC first.\n- Cursor First: Uses both IC and cursor, checking the cursor first.", "")]
		[EditorInfo("Display Conditions", "Define when this HUD will be displayed.", "", titleLabel = "Interactions")]
		public InteractionHUDSource interactionSource = InteractionHUDSource.InteractionControl;

		[EditorInfo(separator = true)]
		public InteractionCheck interaction = new InteractionCheck();

		[EditorInfo(separator = true, titleLabel = "Game State Condition")]
		public GameStateCondition gameState = new GameStateCondition();

		[EditorInfo(separator = true, titleLabel = "Variable Conditions", endFoldout = true)]
		public VariableCondition variableCondition = new VariableCondition();

		[EditorLayout("useLayout", true, autoInit = true)]
		public GUILayoutSelection layout;

		public HUDImageSettings image = new HUDImageSettings();

		[EditorArray(false, "Add Interaction Element", "Adds an interaction element to this HUD.", "", "Remove", "Removes this interaction element.", "", foldout = true, isMove = true, isCopy = true,
			foldoutText = new string[] { "Interaction Element", "Set the position, size, content and background image of this element.", "" })]
		public InteractionHUDElement[] element = new InteractionHUDElement[0];


		/// <summary>
		/// The interaction seen by the last successful visibility test; it lets later tests skip
		/// updating users when the interaction has not changed.
		/// </summary>
		private BaseMachineComponent currentInteraction;


		public InteractionHUDSetting()
		{
		}

		public InteractionHUDSetting(DataObject data)
		{
			SetData(data);
		}


		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<bool>("showBackground") == true) {
				image.SetData(data);
			}


			if (data.ContainsArray<DataObject>("interactionElement") == true) {
				DataObject[] elements = data.GetFileArray("interactionElement");

				if (elements != null) {

					element = new InteractionHUDElement[elements.Length];

					for (int i = 0; i < element.Length; i++) {
						element[i] = new InteractionHUDElement();
						element[i].SetData(elements[i]);
					}
				}
			}
		}


		public override GUIBoxContent Create(HUDSetting hud)
		{
			return new InteractionHUDContent(hud, this);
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
		/// Has side effects: besides deciding visibility, it updates the HUD's user and target
		/// object whenever the found interaction changes.
		/// </summary>
		public override bool IsVisible(HUD instance, DataCall call)
		{
			// Blocked control hides the HUD before any interaction lookup is done.
			if (Maki.Control.Blocked == false && gameState.Check() == true) {
				// GetFirst applies the chosen source order, e.g. the interaction control before
				// the cursor.
				BaseMachineComponent foundInteraction = interaction.GetFirst(interactionSource);

				if (foundInteraction != null && variableCondition.CheckVariables(call) == true) {
					// When nothing is found, the remembered interaction is kept, so the same
					// interaction found again later does not reset the user or target.
					if (currentInteraction != foundInteraction) {
						currentInteraction = foundInteraction;

						if (currentInteraction != null) {
							// The interaction's game object becomes the only user, so elements
							// show that object's data.
							instance.ChangeUsers(currentInteraction.gameObject, ListChangeType.Set);

							if (interactionAtPosition == true) {
								// The HUD follows the interaction object, or its child when one is
								// found, shifted by the offset.
								instance.SetTargetObject(TransformHelper.GetChildObject(interactionChildName, currentInteraction.gameObject), interactionPositionOffset);
							}
							else {
								// Clears any earlier target so the box goes back to its normal
								// position.
								instance.SetTargetObject(null, Vector3.zero);
							}
						}
					}

					return true;
				}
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
	}
}
