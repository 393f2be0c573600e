/*
 * A named, indexed template that stores one variable change setup so it can be reused and applied
 * by its index or name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom
{
    public class VariableChangeTemplate : BaseIndexData
    {
		[EditorHelpAttribute("Name", "The name of the variable change template.", "")]
		[EditorInfoAttribute("Template Settings", "Define the name of this variable change template.", "", endFoldout=true, expandWidth=true)]
		public string name = "";

		public VariableSetter change = new VariableSetter ();


        public VariableChangeTemplate()
        {
        }
        
        public VariableChangeTemplate(string name)
        {
            this.name = name;
        }
		
		public override string Name
		{
        	get {
                return name;
            }
		}
		
		/// <summary>
		/// Passes the caller's reusable handler list straight through to the setter, so the rules
		/// for that list are the ones the setter applies.
		/// </summary>
		public void Change (DataCall call, ref List<VariableHandler> handlers)
		{
			change.SetVariables (call, ref handlers);
		}
    }
}
