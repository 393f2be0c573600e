/*
 * Counts the entries of an int variable list: the first variable handler for the call is found,
 * and its list store is asked for the count under the key resolved from the call.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom
{
	// Int list count.
	// The count of an int list.

	[EditorSettingInfo("Int List Count", "The number of values in an int variable list.", "", listName = "List Count/Int")]
	public class FloatValue_IntListCountType : FloatValue_BaseType
	{
		// Variables.
		
		public BaseVariable listCount = new BaseVariable();
		
		// Constructors.
		
		public FloatValue_IntListCountType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			VariableHandler handler = listCount.GetFirstHandler(call);
			// No handler, or a handler without lists, yields a count of 0.
			if (null != handler && handler.HasLists)
			{
				return handler.Lists.CountInt(listCount.key.GetValue(call));
			}
			return 0;
		}
		
		public override string ToString()
		{
			return listCount.ToString();
		}
	}
}
