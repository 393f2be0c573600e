/*
 * Applies one variable change, either a change set up in place or a stored variable change
 * template found by ID. The call context and the list of handlers are passed on to whichever one
 * is chosen.
 */
using System;
using System.Collections.Generic;

namespace Makinom
{
	public class ChangeVariable : BaseData
	{
		[EditorHelp("Change Type", "Select what will be changed:\n"+
			"- Variable: A single variable will be changed.\n"+
			"- Template: A variable change template will be used.", "")]
		public VariableChangeType changeType = VariableChangeType.Variable;
		[EditorInfo(separator = true)]
		[EditorLayout("changeType", VariableChangeType.Variable, endCheckGroup = true, autoInit = true)]
		public ChangeVariableBase variable = new ChangeVariableBase();
		[EditorHelp("Template", "Select the variable change template that will be used.", "")]
		[EditorInfo(DataType.VariableChange)]
		[EditorLayout("changeType", VariableChangeType.Template, endCheckGroup = true)]
		public int templateID = 0;
				
		public ChangeVariable ()
		{}
		
		/// <summary>
		/// The handler list is passed by ref, so the chosen change may replace the list the caller
		/// holds. A change type other than Variable or Template does nothing.
		/// </summary>
		public void Change (DataCall call, ref List<VariableHandler> handlers)
		{
			if(changeType == VariableChangeType.Variable){
				variable.Change (call, ref handlers);
			}else if(VariableChangeType.Template == changeType){
				// The template is looked up by templateID on every call, not kept, so the current
				// template is always used.
				Maki.VariableChangeTemplates.Get (templateID).Change (call, ref handlers);
			}
		}
		
		/// <summary>
		/// Shows the inline change's text or the template's name, and an empty string for any other
		/// type.
		/// </summary>
		public override string ToString ()
		{
			if(changeType == VariableChangeType.Variable){
				return variable.ToString();
			}else if(VariableChangeType.Template == changeType){
				return Maki.VariableChangeTemplates.GetName(templateID);
			}
			return "";
		}
	}
}
