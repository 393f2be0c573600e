using System.Collections.Generic;

namespace Makinom
{
	/// <summary>
	/// Value defined by Bool list count.
	/// </summary>
	[EditorSettingInfo ("Bool List Count", "The number of values in a bool variable list.", listName = "List Count/Bool")]
	public class FloatValue_BoolListCountType : FloatValue_BaseType
	{
		/// <summary>
		/// The bool list variable.
		/// </summary>
		public BaseVariable listCount = new BaseVariable();
		
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="call">Internal data.</param>
		public override float GetValue (DataCall call)
		{
			VariableHandler handler = listCount.GetFirstHandler(call);
			if (handler != null && handler.HasLists)
			{
				return handler.Lists.CountBool(listCount.key.GetValue(call));
			}
			else
			{
				return 0;
			}
		}
		
		
		/// <summary>
		/// Gets a summary of this setting.
		/// </summary>
		/// <returns>The summary.</returns>
		public override string ToString ()
		{
			return listCount+"";
		}
	}
}
