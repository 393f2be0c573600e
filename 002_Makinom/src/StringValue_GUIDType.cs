namespace Makinom
{
	/// <summary>
	/// Creates a new unique GUID.
	/// </summary>
	[EditorSettingInfo ("GUID", "Creates a new, unique GUID.", listName = "Value/GUID")]
	public class StringValue_GUIDType : StringValue_BaseType
	{
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <returns>Value.</returns>
		/// <param name="call">Internal data.</param>
		public override string GetValue (DataCall call)
		{
			return System.Guid.NewGuid().ToString();
		}
		
		
		/// <summary>
		/// Gets a summary of the setting.
		/// </summary>
		/// <returns>Summary.</returns>
		public override string ToString ()
		{
			return "GUID";
		}
	}
}
