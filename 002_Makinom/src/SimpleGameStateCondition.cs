/*
 * Combines single game state checks with OneOf or Every logic. Unlike GameStateCondition it holds
 * plain GameStateCheck entries and cannot nest conditions or templates.
 */
using UnityEngine;
using System;
using System.Text;

namespace Makinom {
	[Serializable]
	public class SimpleGameStateCondition : BaseData {
		[EditorHelp("Needed", "Either all or only one game states must be valid.", "")]
		[EditorInfo(isEnumToolbar = true, toolbarWidth = 75)]
		public Needed needed = Needed.OneOf;
		/// <summary>
		/// The attribute links these entries to the game state data type through the "stateID"
		/// field.
		/// </summary>
		[EditorArray(false, "Add Game State", "Adds a game state that must be valid.", "", "Remove", "Removes this game state.", "", removeType = DataType.GameState, removeCheckField = "stateID",
			foldout = true, foldoutText = new string[]{"Game State","Define the game state that will be checked.",""})]
		public GameStateCheck[] gameState = new GameStateCheck[]{};

		public SimpleGameStateCondition ()
		{}
		
		/// <summary>
		/// An empty list passes. OneOf returns true at the first check that passes, Every returns
		/// false at the first that fails, and after the loop Every returns true while OneOf returns
		/// false.
		/// </summary>
		public bool Check ()
		{
			if(gameState.Length > 0){
				for (int i=0; i<gameState.Length; ++i) {
					if(gameState[i].Check()){
						if(Needed.OneOf == needed){
							return true;
						}
					}else if(needed == Needed.Every){
						return false;
					}
				}
				return needed == Needed.Every;
			}
			return true;
		}
		
		/// <summary>
		/// Lists each entry's text joined with ", ".
		/// </summary>
		public override string ToString ()
		{
			StringBuilder text = new StringBuilder ();
			for (int i=0; i<gameState.Length; ++i) {
				if(text.Length > 0){
					text.Append(", ");
				}
				text.Append(gameState[i]);
			}
			return text.ToString ();
		}
	}
}
