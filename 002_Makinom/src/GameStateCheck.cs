/*
 * Compares one game state's active flag, looked up by ID, against the expected value Active or
 * Inactive.
 */
using UnityEngine;
using System;

namespace Makinom {
	[Serializable]
	public class GameStateCheck : BaseData {
		
		[EditorHelp("Game State", "Select the game state that will be checked.", "")]
		[EditorInfo(DataType.GameState)]
		public int stateID = 0;
		
		[EditorHelp("Check State", "Check if the game state is active or inactive.", "")]
		public ActiveType check = ActiveType.Active;

		public GameStateCheck ()
		{}
		
		public bool Check ()
		{
			// A state that is inactive passes when check is anything other than Active.
			return Maki.GameStates.Get (stateID).IsActive == (check == ActiveType.Active);
		}
		
		public override string ToString ()
		{
			return Maki.GameStates.GetName(stateID)+" is " + check;
		}
	}
}
