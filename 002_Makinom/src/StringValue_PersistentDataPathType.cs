using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// A path based on the persistent data folder (Application.persistentDataPath).
	/// </summary>
	[EditorSettingInfo ("Persistent Data Path", "A path based on the persistent data folder (Application.persistentDataPath + defined path).", 
						listName = "Path/Persistent Data Path")]
	public class StringValue_PersistentDataPathType : StringValue_BaseType
	{
		/// <summary>
		/// The path string.
		/// </summary>
		[EditorHelp ("Path", "The path added to Application.persistentDataPath.")]
		[EditorInfo (isVariableField = true, expandWidth = true, hide = true, hideName = true, noHorizontal = true)]
		public string value = "";
		
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <returns>Value.</returns>
		/// <param name="call">Internal data.</param>
		public override string GetValue (DataCall call)
		{
			return Application.persistentDataPath + value;
		}
		
		
		/// <summary>
		/// Gets a summary of the setting.
		/// </summary>
		/// <returns>Summary.</returns>
		public override string ToString ()
		{
			return value;
		}
	}
}
