namespace Makinom
{
	/// <summary>
	/// A defined bool value.
	/// </summary>
	[EditorSettingInfo ("Value", "A defined value.")]
	public class BoolValue_ValueType : BoolValue_BaseType
	{
		#region Value
		/// <summary>
		/// The value to use.
		/// </summary>
		[EditorHelp ("Bool Value", "Define the bool value that will be used.")]
		public bool value = false;
		#endregion
		
		
		/// <summary>
		/// New value.
		/// </summary>
		public BoolValue_ValueType ()
		{
			
		}
		
		
		/// <summary>
		/// New value.
		/// </summary>
		/// <param name="value">Value.</param>
		public BoolValue_ValueType (bool value)
		{
			this.value = value;
		}
		
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="call">Internal data.</param>
		public override bool GetValue (DataCall call)
		{
			return value;
		}


		/// <summary>
		/// Gets a summary of this setting.
		/// </summary>
		/// <returns>The summary.</returns>
		public override string ToString ()
		{
			return value+"";
		}
	}
}
