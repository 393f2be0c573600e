/*
 * Tests whether a game object's name, its tag or an attached component named by the name field
 * meets a rule. The static overload combines a list of these checks with OneOf or Every logic.
 */
using UnityEngine;
using System;

namespace Makinom
{
	[Serializable]
	public class MachineStartObjectCheck : BaseData {
		[EditorHelp("Check Type", "Select how the object will be checked:\n"+
			"- Name: The object's name will be checked.\n"+
			"- Tag: The object's tag will be checked.\n"+
			"- Component: The object is checked for an attached component.", "")]
		public FindObjectTypeSimple type = FindObjectTypeSimple.Name;
		
		[EditorHelp("Name", "The name or tag of the object, or the name of the component.", "")]
		[EditorInfo(expandWidth = true)]
		public string name = "";
		
		/// <summary>
		/// The layout attribute shows this field only when the type is Name or Tag, because the
		/// Component check ignores it.
		/// </summary>
		[EditorHelp("Check Type", "The check is valid if:\n"+
			"- Is Equal: The game object's name/tag equals the defined value.\n"+
			"- Starts With: The game object's name/tag starts with the defined value.\n"+
			"- Ends With: The game object's name/tag ends with the defined value.\n"+
			"- Contains: The game object's name/tag contains the defined value.", "")]
		[EditorLayout(new string[]{"type","type"}, new object[]{FindObjectTypeSimple.Name,FindObjectTypeSimple.Tag}, needed = Needed.OneOf, endCheckGroup = true)]
		public StringValueCheck check = StringValueCheck.IsEqual;

		/// <summary>
		/// The raw check result is compared with isValid, so turning it off inverts the check.
		/// Example: a name "EnemyBoss" with Contains "Boss" gives true, and with isValid false the
		/// result is false.
		/// </summary>
		[EditorHelp("Is Valid", "The check must be valid to use the game object.\nIf disabled, the check must be invalid (e.g. name doesn't contain the defined value).", "")]
		public bool isValid = true;

		public MachineStartObjectCheck ()
		{
		}
		
		/// <summary>
		/// A check type other than the three handled here always fails, whatever isValid holds.
		/// </summary>
		public bool CheckObject (GameObject gameObject)
		{
			if(type == FindObjectTypeSimple.Name){
				return isValid == ValueHelper.CheckValue(gameObject.name,this.name,check);
			}else if(FindObjectTypeSimple.Tag == type){
				return isValid == ValueHelper.CheckValue(gameObject.tag,this.name,check);
			}else if(FindObjectTypeSimple.Component == type){
				// The component counts as found when ComponentHelper.Get returns a non-null result
				// for the given name.
				return isValid == (ComponentHelper.Get(gameObject, this.name) != null);
			}
			return false;
		}
		
		/// <summary>
		/// An empty list passes. OneOf passes at the first passing check, and Every fails at the
		/// first failing check. When the loop ends, Every returns true because all checks passed,
		/// while OneOf returns false because none did.
		/// </summary>
		public static bool CheckObject(GameObject gameObject, Needed needed, MachineStartObjectCheck[] objectCheck)
		{
			if(objectCheck.Length > 0){
				for (int i = 0; i < objectCheck.Length; ++i) {
					if(objectCheck[i].CheckObject(gameObject)){
						if(Needed.OneOf == needed){
							return true;
						}
					}else if(needed == Needed.Every){
						return false;
					}
				}
				if(needed == Needed.Every){
					return true;
				}
				return false;
				
			}
			return true;
		}
	}
}
