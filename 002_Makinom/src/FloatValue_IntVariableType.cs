/*
 * Reads an int variable from the first handler found for the call and returns it as a float, or 0
 * if no handler is found. GetUsedHandlers lets callers collect the handlers this variable setting
 * refers to.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom
{
	// Int variable.
	// The value of an int variable.

	[EditorSettingInfo("Int Variable", "The value of an int variable.", "", listName = "Variable/Int")]
	public class FloatValue_IntVariableType : FloatValue_BaseType
	{
		// Variables.
		
		public BaseVariableGet variable = new BaseVariableGet();
		
		// Constructors.
		
		public FloatValue_IntVariableType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			VariableHandler handler = variable.GetFirstHandler(call);
			if (null != handler)
			return variable.GetInt(call, handler, variable.key.GetValue(call));
			return 0;
		}
		
		public override void GetUsedHandlers(ref List<VariableHandler> list, DataCall call)
		{
			variable.GetHandlers(ref list, call);
		}
		
		public override string ToString()
		{
			return variable.ToString();
		}
	}
}
