/*
 * One entry of a game state condition. Its type selects a single game state check, a nested simple
 * condition, or a stored template, and only the field that goes with that type is used. The editor
 * layout attributes show the matching field for the selected type.
 */
using UnityEngine;
using System;

namespace Makinom {
	[Serializable]
	public class GameStateConditionCheck : BaseData {
		/// <summary>
		/// This field has no initializer. Only the layout attribute's autoInit option refers to
		/// creating it.
		/// </summary>
		[EditorLayout("conditionType", GameStateConditionType.Conditions, endCheckGroup = true, autoInit = true)]
		public SimpleGameStateCondition condition;
		[EditorHelp("Condition Type", "Select what will be checked:\n"+
			"- Game State: A single game state will be checked.\n"+
			"- Conditions: Defined game state conditions will be checked, allows more complex conditions.\n"+
			"- Template: A game state condition template will be used.", "")]
		public GameStateConditionType conditionType = GameStateConditionType.GameState;
		[EditorInfo(separator = true)]
		[EditorLayout("conditionType", GameStateConditionType.GameState, endCheckGroup = true, autoInit = true)]
		public GameStateCheck gameState = new GameStateCheck();
		[EditorHelp("Template", "Select the game state condition template that will be used.", "")]
		[EditorInfo(DataType.GameStateCondition)]
		[EditorLayout("conditionType", GameStateConditionType.Template, endCheckGroup = true)]
		public int templateID = 0;
		
		public GameStateConditionCheck ()
		{}
		
		/// <summary>
		/// The check is sent to whichever field matches conditionType. A type that is not handled
		/// always fails.
		/// </summary>
		public bool Check ()
		{
			if(conditionType == GameStateConditionType.GameState){
				return gameState.Check();
			}else if(GameStateConditionType.Conditions == conditionType){
				return condition.Check();
			}else if(GameStateConditionType.Template == conditionType){
				// The template is found by ID each time the check runs, so a change to the
				// template is seen on the next check.
				return Maki.GameStateConditionTemplates.Get (templateID).Check ();
			}
			return false;
		}
				
		/// <summary>
		/// For nested conditions only the word "Conditions" is shown rather than their content, and
		/// an unknown type gives an empty string.
		/// </summary>
		public override string ToString ()
		{
			if(conditionType == GameStateConditionType.GameState){
				return gameState.ToString();
			}else if(GameStateConditionType.Conditions == conditionType){
				return "Conditions";
			}else if(GameStateConditionType.Template == conditionType){
				return Maki.GameStateConditionTemplates.GetName(templateID);
			}
			return "";
		}
	}
}//NS
