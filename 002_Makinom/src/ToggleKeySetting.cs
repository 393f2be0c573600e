/*
 * An input key that toggles something on and off (e.g. a HUD's visibility): each press of the key
 * flips the toggle state. toggleStartState is the state at the start of the game.
 */
using UnityEngine;

namespace Makinom
{
	public class ToggleKeySetting : BaseData
	{
		[EditorHelp("Use Toggle Key", "An input key toggles the state on and off.", "")]
		public bool useKey = false;

		[EditorHelp("Toggle Key", "Select the input key used to toggle the state.", "")]
		[EditorInfo(DataType.InputKey)]
		[EditorLayout("useKey", true)]
		public int keyID = 0;

		[EditorHelp("Start State", "The toggle state at the start: on (enabled) or off (disabled).", "")]
		[EditorLayout(endCheckGroup = true)]
		public bool toggleStartState = true;

		public ToggleKeySetting()
		{
		}

		/// <summary>
		/// Flips the state when the toggle key is pressed (for the input ID).
		/// </summary>
		public void GetToggleState(ref bool state, int inputID)
		{
			if(this.useKey && Maki.InputKeys.Get(this.keyID).GetButton(inputID))
			{
				state = !state;
			}
		}
	}
}
