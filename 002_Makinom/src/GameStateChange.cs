/*
 * Sets one game state, found by its ID, to active or inactive, and describes itself as "name =
 * change".
 */
using UnityEngine;

namespace Makinom {
	public class GameStateChange : BaseData {
		
		[EditorHelp("Game State", "Select the game state that will be changed.", "")]
		[EditorInfo(DataType.GameState)]
		public int stateID = 0;
		[EditorHelp("Set State", "Select if the game state is set active or inactive.", "")]
		public ActiveType change = ActiveType.Active;

		public GameStateChange ()
		{}
		
		public void Change ()
		{
			// Any value of change other than Active sets the state to inactive.
			Maki.GameStates.Get (stateID).IsActive = change == ActiveType.Active;
		}
		
		public override string ToString ()
		{
			return Maki.GameStates.GetName(stateID) + " = " + change;
		}
	}
}
