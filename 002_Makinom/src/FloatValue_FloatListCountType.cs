using System.Collections.Generic;

namespace Makinom
{
	/// <summary>
	/// Value defined by Float list count.
	/// </summary>
	[EditorSettingInfo ("Float List Count", "The number of values in a float variable list.", listName = "List Count/Float")]
	public class FloatValue_FloatListCountType : FloatValue_BaseType
	{
		/// <summary>
		/// The float list variable.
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
				return handler.Lists.CountFloat(listCount.key.GetValue(call));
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
