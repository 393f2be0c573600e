/*
 * Returns the string value of a variable stored in an ObjectVariablesComponent found on or around
 * a selected game object. GetValue resolves the object through fromObject and looks up one
 * component using the scope converted by ToSingleScope. It then reads the key from that
 * component's handler. A missing object, component or handler gives "".
 */
using UnityEngine;
using System;
using Makinom.Behaviours;

namespace Makinom.Formulas
{
	[EditorSettingInfo("Object Variable", "The string value of an object variable (from a game object).", "", listName="Variable/Object")]
	public class FormulaString_ObjectVariableType : FormulaString_BaseType 
	{
		[EditorInfo(expandWidth = true,
					isVariableField = true,
					noHorizontal = true,
					hideName = true,
					hide = true)]
		[EditorHelp("Variable Key", "The key (name) of a string variable that holds the value that will be used.", "")]
		public string value = "";
		
		public FormulaObjectSelection fromObject = new FormulaObjectSelection();

		[EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope objectScope = ComponentScope.InChildren;

        /// <summary>
        /// Compares the key and the object selection only. objectScope is not part of the check, so
        /// instances that differ only in scope count as equal.
        /// </summary>
        public override bool Equals(FormulaString_BaseType check)
        {
            if (check is FormulaString_ObjectVariableType)
            {
                FormulaString_ObjectVariableType obj = (FormulaString_ObjectVariableType)check;
                return (value == obj.value && fromObject.Equals(obj.fromObject));
            }
            return false;
        }

		public override string GetValue(FormulaCall call)
		{
			// Starts null so every failed step along the lookup chain ends in the same empty
			// result.
			VariableHandler handler = null;
			GameObject go = fromObject.GetObject(call);
			if (go != null)
			{
				ObjectVariablesComponent com = ComponentHelper.Get<ObjectVariablesComponent>(go, ComponentHelper.ToSingleScope(this.objectScope));
				if (com != null)
				{
					handler = com.Handler;
				}
			}

			if (handler != null)
            {
                // Missing keys are handled by the handler's own GetString; no default is applied
                // here.
                return handler.GetString(value);
			}
			return "";
		}
		
		public override string ToString ()
		{
			return value+" ("+fromObject+")";
		}
	}
}
