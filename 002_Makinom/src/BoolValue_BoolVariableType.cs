namespace Makinom
{
	/// <summary>
	/// Value from a bool variable.
	/// </summary>
	[EditorSettingInfo ("Bool Variable", "The value of a bool variable.")]
	public class BoolValue_BoolVariableType : BoolValue_BaseType
	{
		/// <summary>
		/// The bool variable.
		/// </summary>
		public BaseVariableGet variable = new BaseVariableGet();
		
		/// <summary>
		/// Negate the value?
		/// </summary>
		[EditorHelp ("Negate", "Negate the bool value, i.e. true becomes false, false becomes true.")]
		public bool negate = false;
		
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="call">Internal data.</param>
		public override bool GetValue (DataCall call)
		{
			bool value = false;
			VariableHandler handler = variable.GetFirstHandler(call);
			if (handler != null)
			{
				value = variable.GetBool(call, handler, variable.key.GetValue(call));
			}
			return negate ? !value : value;
		}
		
		
		/// <summary>
		/// Gets a summary of this setting.
		/// </summary>
		/// <returns>The summary.</returns>
		public override string ToString ()
		{
			return (negate ? "!" : "")+variable;
		}
	}
}
