using System.Collections.Generic;

namespace Makinom
{
	/// <summary>
	/// Value from a float variable.
	/// </summary>
	[EditorSettingInfo ("Float Variable", "The value of a float variable.", listName = "Variable/Float")]
	public class FloatValue_FloatVariableType : FloatValue_BaseType
	{
		/// <summary>
		/// The float variable.
		/// </summary>
		public BaseVariableGet variable = new BaseVariableGet();
		
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="call">Internal data.</param>
		public override float GetValue (DataCall call)
		{
			VariableHandler handler = variable.GetFirstHandler(call);
			if (handler != null)
			{
				return variable.GetFloat(call, handler, variable.key.GetValue(call));
			}
			else
			{
				return 0;
			}
		}
		
		
		/// <summary>
		/// Gets the variable handlers used in this setting.
		/// </summary>
		/// <param name="list">List where handlers are added.</param>
		/// <param name="call">Internal data.</param>
		public override void GetUsedHandlers (ref List<VariableHandler> list, DataCall call)
		{
			variable.GetHandlers(ref list, call);
		}


		/// <summary>
		/// Gets a summary of this setting.
		/// </summary>
		/// <returns>The summary.</returns>
		public override string ToString ()
		{
			return variable+"";
		}
	}
}
