/*
 * Holds the project's list of game states and gives every state each change event that the game
 * raises. If the project asset has no saved states, five default states are created.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Makinom {
	public class GameStatesSettings : BaseListSettings<GameState> {
		
		public GameStatesSettings(ProjectAsset project) : base() {
			LoadProject(project);
			//No loaded data? Then create some default data.
			if(data.Length == 0){
				// Each default state gets a name, a flag, and two lists of change events. Only "In
				// Control" has the flag set to true.
				data = new GameState[]{new GameState("Game Running", false, new GameStateChangeType[]{GameStateChangeType.NewGame}, new GameStateChangeType[]{GameStateChangeType.GameOver}),
									   new GameState("Game Paused", false, new GameStateChangeType[]{GameStateChangeType.GamePaused}, new GameStateChangeType[]{GameStateChangeType.GameResumed}),
									   new GameState("Changing Scene", false, new GameStateChangeType[]{GameStateChangeType.OnRestart}, new GameStateChangeType[]{GameStateChangeType.SceneStarted}),
									   new GameState("Blocking Machine", false, new GameStateChangeType[]{GameStateChangeType.OnBlockMachine}, new GameStateChangeType[]{GameStateChangeType.OnUnblockMachine}),
									   new GameState("In Control", true, new GameStateChangeType[]{GameStateChangeType.OnBeingInControl}, new GameStateChangeType[]{GameStateChangeType.OnNoLongerControlled})
				};
			}
			// This runs after the defaults are filled in, so created defaults also get their IDs.
			SetRealIDs (data);
		}
		
		public override GameState CreateNew (string name)
		{
			return new GameState(name);
		}
		
		public override string Filename {
			get { return "gameStates";	}
		}
		
		public override object Type {
			get {
				return DataType.GameState;
			}
		}
		
		public void SetInitialStates ()
		{
			for (int i = 0; i < data.Length; ++i) {
				data [i].SetInitialState ();
			}
		}
		
		/// <summary>
		/// Every state receives every event, and each state decides for itself whether the event
		/// affects it.
		/// </summary>
		public void StateChangeEvent (GameStateChangeType type)
		{
			for (int i = 0; i < data.Length; ++i) {
				data [i].StateChangeEvent (type);
			}
		}
	}
}
