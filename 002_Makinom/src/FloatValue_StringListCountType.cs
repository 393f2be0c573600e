/*
 * Counts the entries of a string variable list held by the first variable handler found for the
 * call, using the list key resolved from the call.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom
{
	// String list count.
	// The count of a string list.

	[EditorSettingInfo("String List Count", "The number of values in a string variable list.", "", listName = "List Count/String")]
	public class FloatValue_StringListCountType : FloatValue_BaseType
	{
		// Variables.
		
		public BaseVariable listCount = new BaseVariable();
		
		// Constructors.
		
		public FloatValue_StringListCountType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			VariableHandler handler = listCount.GetFirstHandler(call);
			// Without a handler, or when the handler holds no lists, the count is 0.
			if (null != handler && handler.HasLists)
			{
				return handler.Lists.CountString(listCount.key.GetValue(call));
			}
			return 0;
		}
		
		public override string ToString()
		{
			return listCount.ToString();
		}
	}
}
