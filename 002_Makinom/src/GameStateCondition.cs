/*
 * Combines a list of game state checks into one result, where either any single check or every
 * check must pass.
 */
using UnityEngine;
using System;
using System.Text;

namespace Makinom {
	[Serializable]
	public class GameStateCondition : BaseData {
		[EditorHelp("Needed", "Either all or only one game states must be valid.", "")]
		[EditorInfo(isEnumToolbar = true, toolbarWidth = 75)]
		public Needed needed = Needed.OneOf;
		[EditorArray(false, "Add Game State", "Adds a game state check that must be valid.", "", "Remove", "Removes this game state check.", "", isMove = true, isCopy = true,
			foldout = true, foldoutText = new string[]{"Game State Check","Define the game state check.",""})]
		public GameStateConditionCheck[] gameState = new GameStateConditionCheck[]{};

		public GameStateCondition ()
		{}
		
		/// <summary>
		/// An empty list always passes. OneOf returns true at the first passing check, and Every
		/// returns false at the first failing one. If the loop ends, Every has seen only passes and
		/// so returns true, while OneOf has seen only failures and so returns false.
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
		/// Gives each check's text joined with ", ", or an empty string when there are no checks.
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
