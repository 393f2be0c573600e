using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// A path based on the game data folder (Application.dataPath).
	/// </summary>
	[EditorSettingInfo ("Data Path", "A path based on the game data folder (Application.dataPath + defined path).", 
						listName = "Path/Data Path")]
	public class StringValue_DataPathType : StringValue_BaseType
	{
		/// <summary>
		/// The path string.
		/// </summary>
		[EditorHelp ("Path", "The path added to Application.dataPath.")]
		[EditorInfo (isVariableField = true, expandWidth = true, hide = true, hideName = true, noHorizontal = true)]
		public string value = "";
		
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <returns>Value.</returns>
		/// <param name="call">Internal data.</param>
		public override string GetValue (DataCall call)
		{
			return Application.dataPath + value;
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
