/*
 * Counts the entries of a Vector3 variable list held by the first variable handler found for the
 * call, under the key resolved from the call.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom
{
	// Vector3 list count.
	// The count of a Vector3 list.

	[EditorSettingInfo("Vector3 List Count", "The number of values in a Vector3 variable list.", "", listName = "List Count/Vector3")]
	public class FloatValue_Vector3ListCountType : FloatValue_BaseType
	{
		// Variables.
		
		public BaseVariable listCount = new BaseVariable();
		
		// Constructors.
		
		public FloatValue_Vector3ListCountType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			VariableHandler handler = listCount.GetFirstHandler(call);
			// Returns 0 when no handler is found or when the handler has no lists.
			if (null != handler && handler.HasLists)
			{
				return handler.Lists.CountVector3(listCount.key.GetValue(call));
			}
			return 0;
		}
		
		public override string ToString()
		{
			return listCount.ToString();
		}
	}
}
