/*
 * Returns the string value of a variable held in selected data. GetValue collects the selected
 * data handlers for the call and resolves the data key once. For each one it asks for variable
 * handlers within objectScope and reads the key from the first handler that has it. The handler
 * lists are added to Maki.Pooling on every exit path, and "" is the result when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Formulas
{
	[EditorSettingInfo("Selected Data Variable", "The string value of a variable stored in selected data.", "", listName="Variable/Selected Data")]
	public class FormulaString_SelectedDataVariableType : FormulaString_BaseType 
	{
		[EditorInfo(expandWidth = true,
					isVariableField = true,
					noHorizontal = true,
					hideName = true,
					hide = true)]
		[EditorHelp("Variable Key", "The key (name) of a string variable that holds the value that will be used.", "")]
		public string value = "";
		
		public FormulaSelectedData selectedData = new FormulaSelectedData();
		
		[EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope objectScope = ComponentScope.InChildren;

        /// <summary>
        /// Key and selected data decide equality; objectScope is not compared.
        /// </summary>
        public override bool Equals(FormulaString_BaseType check)
        {
            if (check is FormulaString_SelectedDataVariableType)
            {
                FormulaString_SelectedDataVariableType obj = (FormulaString_SelectedDataVariableType)check;
                return (value == obj.value && selectedData.Equals(obj.selectedData));
            }
            return false;
        }

		public override string GetValue(FormulaCall call)
		{
			List<SelectedDataHandler> handlers = selectedData.GetHandlers(call);
			if (handlers.Count > 0)
			{
				string dataKey = selectedData.key.GetValue(call);
				for (int i=0; i<handlers.Count; i++)
				{
					// Null entries are skipped and produce no variable handler list, so nothing
					// from them is added to the pool.
					if (handlers[i] != null)
					{
						List<VariableHandler> allHandlers = handlers[i].GetVariableHandlers(dataKey, objectScope);
						for (int j=0; j<allHandlers.Count; j++)
						{
							// KeyExistsString guards the read, so a handler lacking the key is
							// skipped instead of answering. Search order decides which of several
							// holders wins.
							if (allHandlers[j] != null && allHandlers[j].KeyExistsString(value))
							{
								VariableHandler gotHandler = allHandlers[j];
                                // This early return bypasses the pool additions below, so both
                                // lists are added here first.
                                Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
                                Maki.Pooling.VariableHandlerLists.Add(allHandlers);
                                return gotHandler.GetString(value);
							}
						}
                        Maki.Pooling.VariableHandlerLists.Add(allHandlers);
					}
				}
			}
            // Covers the no-match path, including an empty handler list.
            Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
			return "";
		}
		
		public override string ToString ()
		{
			return value+" ("+selectedData+")";
		}
	}
}
