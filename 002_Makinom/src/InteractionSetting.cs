/*
 * How the player interacts: through the interaction controller (the player's trigger that
 * collects interaction machines), through the selected object, or both (either one first). The
 * interact key starts the interaction; the ranges limit the selected object's interactions and
 * the machines' start distances, and the cursor settings define how interaction machines under
 * the mouse cursor are found.
 */
using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// Interaction options as plain data: the editor attributes lay out and describe the fields,
	/// and the four properties at the end test which control type is chosen.
	/// </summary>
	public class InteractionSetting : BaseData
	{
		[EditorHelp("Interact Key", "Select the input key used to interact with the current interaction.", "")]
		[EditorInfo(DataType.InputKey)]
		public int interactKey = 1;

		[EditorHelp("Interaction Control", "Select what the player interacts with:\n" +
			"- Interaction Controller: The interaction machines in the player's interaction controller.\n" +
			"- Selected Object: The interaction machines of the selected object.\n" +
			"- Both Controller: The interaction controller first, then the selected object.\n" +
			"- Both Selected: The selected object first, then the interaction controller.", "")]
		[EditorInfo(separator = true)]
		public InteractionControlType controlType = InteractionControlType.InteractionController;

		[EditorHelp("Limit Range", "The selected object's interactions are only used within a defined range to the player.", "")]
		[EditorLayout("controlType", InteractionControlType.InteractionController, elseCheckGroup = true)]
		public bool soLimitRange = false;

		/// <summary>
		/// Used only together with soLimitRange, which switches the range check for the selected
		/// object's interactions on or off.
		/// </summary>
		[EditorLayout("soLimitRange", true, endCheckGroup = true, endGroups = 2, autoInit = true)]
		public RangeValue soRange = new RangeValue();

		[EditorHelp("Max. Interaction Distance", "The maximum distance between the player and an interaction machine to start it by the interact key.\n" +
			"Use -1 for no limit. Machines can override this distance.", "")]
		[EditorInfo(separator = true)]
		public float maxInteractionDistance = -1;

		[EditorHelp("Max. Mouse Distance", "The maximum distance between the player and an interaction machine to start it by mouse/touch.\n" +
			"Use -1 for no limit. Machines can override this distance.", "")]
		public float maxMouseDistance = -1;

		[EditorHelp("Cursor Raycast Distance", "The distance of the raycast that finds the interaction machines under the mouse cursor.", "")]
		[EditorInfo(separator = true, titleLabel = "Cursor Interactions")]
		public float cusrorRaycastDistance = 100.0f;

		[EditorHelp("Cursor Layer Mask", "Select the layers the raycast checks for interaction machines under the mouse cursor.", "")]
		public LayerMask cusrorLayerMask = -1;

		[EditorHelp("From Root", "The interaction machines are searched from the root object of the hit game object.", "")]
		public bool cursorFromRoot = false;

		[EditorHelp("In Children", "The interaction machines are also searched in the child objects.", "")]
		public bool cursorInChildren = false;

		public InteractionSetting()
		{
		}

		/// <summary>
		/// Each of these four properties compares controlType with a single value, so for any
		/// setting at most one of them is true; the two 'Both' values differ only in which source
		/// is tried first.
		/// </summary>
		public bool IsInteractionController
		{
			get { return InteractionControlType.InteractionController == this.controlType; }
		}

		public bool IsSelectedObject
		{
			get { return InteractionControlType.SelectedObject == this.controlType; }
		}

		public bool IsBothController
		{
			get { return InteractionControlType.BothController == this.controlType; }
		}

		public bool IsBothSelected
		{
			get { return InteractionControlType.BothSelected == this.controlType; }
		}
	}
}
