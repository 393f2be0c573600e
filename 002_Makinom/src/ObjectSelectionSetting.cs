/*
 * Selecting objects (game objects with a SelectableObject component) with input keys: the keys
 * select the nearest selectable object, the one left or right of the current selection (as seen
 * from the player), or clear the selection, optionally only within a range to the player. The
 * selected object gets a cursor instance of the cursor prefab, mounted as the cursor mount settings
 * define (InteractionHandler.Selected does the mounting).
 */
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom
{
	public class ObjectSelectionSetting : BaseData
	{
		[EditorHelp("Use Nearest Key", "An input key selects the nearest selectable object.", "")]
		[EditorInfo("Selection Keys", "Input keys that change the selected object.", "")]
		public bool useNearestKey = false;

		[EditorHelp("Nearest Key", "Select the input key that selects the nearest selectable object.", "")]
		[EditorInfo(DataType.InputKey)]
		[EditorLayout("useNearestKey", true, endCheckGroup = true)]
		public int nearestKey = 0;

		[EditorHelp("Use Left Key", "An input key selects the selectable object left of the current selection.", "")]
		public bool useLeftKey = false;

		[EditorHelp("Left Key", "Select the input key that selects the selectable object left of the current selection.", "")]
		[EditorInfo(DataType.InputKey)]
		[EditorLayout("useLeftKey", true, endCheckGroup = true)]
		public int leftKey = 0;

		[EditorHelp("Use Right Key", "An input key selects the selectable object right of the current selection.", "")]
		public bool useRightKey = false;

		[EditorHelp("Right Key", "Select the input key that selects the selectable object right of the current selection.", "")]
		[EditorInfo(DataType.InputKey)]
		[EditorLayout("useRightKey", true, endCheckGroup = true)]
		public int rightKey = 0;

		[EditorHelp("Use Clear Key", "An input key clears the selection.", "")]
		public bool useClearKey = false;

		[EditorHelp("Clear Key", "Select the input key that clears the selection.", "")]
		[EditorInfo(DataType.InputKey)]
		[EditorLayout("useClearKey", true, endCheckGroup = true)]
		public int clearKey = 0;

		[EditorHelp("Limit Range", "Only selectable objects within a defined range to the player can be selected.", "")]
		[EditorInfo(separator = true)]
		public bool useRange = false;

		[EditorLayout("useRange", true, endCheckGroup = true, autoInit = true)]
		[EditorInfo(endFoldout = true)]
		public RangeValue range = new RangeValue();

		[EditorHelp("Cursor Prefab", "Select the prefab that marks the selected object.\nNo cursor is used if no prefab is selected.", "")]
		[EditorInfo("Cursor Settings", "A cursor prefab can mark the selected object.", "")]
		public AssetSource<GameObject> cursorPrefab = new AssetSource<GameObject>();

		[EditorInfo(endFoldout = true)]
		public MountSettings cursorMount = new MountSettings();

		public ObjectSelectionSetting()
		{
		}

		/// <summary>
		/// A new instance of the cursor prefab, or null without a prefab.
		/// </summary>
		public GameObject CreateCursor()
		{
			GameObject prefab = this.cursorPrefab;
			if(prefab != null)
			{
				return UnityWrapper.Instantiate(prefab);
			}
			return null;
		}

		/// <summary>
		/// Checks the selection keys (for the control's input ID) and changes the selected object.
		/// </summary>
		public void CheckKeys()
		{
			GameObject player = Maki.Game.Player.GameObject;
			if(player == null)
			{
				return;
			}
			int inputID = Maki.Control.InputID;
			InteractionHandler interactions = Maki.Game.Interactions;
			Range limit = (this.useRange ? this.range : RangeValue.Infinity).GetRange(new DataCall(player));
			GameObject current = interactions.Selected != null ? interactions.Selected.gameObject : null;

			if(this.useNearestKey && Maki.InputKeys.Get(this.nearestKey).GetButton(inputID))
			{
				interactions.Selected = interactions.GetNearestSelectable(player, limit);
			}
			else if(this.useLeftKey && Maki.InputKeys.Get(this.leftKey).GetButton(inputID))
			{
				interactions.Selected = interactions.GetLeftSelectable(player, current, limit);
			}
			else if(this.useRightKey && Maki.InputKeys.Get(this.rightKey).GetButton(inputID))
			{
				interactions.Selected = interactions.GetRightSelectable(player, current, limit);
			}
			else if(this.useClearKey && Maki.InputKeys.Get(this.clearKey).GetButton(inputID))
			{
				interactions.Selected = null;
			}
		}
	}
}
