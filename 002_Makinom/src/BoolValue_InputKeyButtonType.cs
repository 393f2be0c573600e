namespace Makinom
{
	/// <summary>
	/// Value from an input key's button state.
	/// </summary>
	[EditorSettingInfo ("Input Key Button", "The state of an input key's button (true if the button is pressed).")]
	public class BoolValue_InputKeyButtonType : BoolValue_BaseType
	{
		/// <summary>
		/// The input key ID.
		/// </summary>
		[EditorHelp ("Input Key", "Select the input key that will be used.")]
		[EditorInfo (DataType.InputKey)]
		public int keyID = 0;
		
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
			return negate ? !Maki.InputKeys.Get(keyID).GetButton(call.inputID) : Maki.InputKeys.Get(keyID).GetButton(call.inputID);
		}
		
		
		/// <summary>
		/// Gets a summary of this setting.
		/// </summary>
		/// <returns>The summary.</returns>
		public override string ToString ()
		{
			return (negate ? "!" : "")+Maki.InputKeys.GetName(keyID);
		}
	}
}
