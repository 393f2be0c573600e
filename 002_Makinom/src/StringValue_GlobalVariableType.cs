/*
 * Returns the global string variable whose key is stored as plain text in value; the call is not
 * used.
 */
using UnityEngine;

namespace Makinom
{
	// Global variable.
	// Variable linked to Maki global variables.

	[EditorSettingInfo("Global Variable", "The string value of a global variable.", "", listName = "Variable/Global")]
	public class StringValue_GlobalVariableType : StringValue_BaseType
	{
		/// <summary>
		/// A plain string, so unlike StringValue fields it is never resolved through the call.
		/// </summary>
		[EditorHelp(	"Variable Key",
		            "The key (name) of a string variable that holds the value that will be used.",
		            "")]
		[EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
		public string value = "";
		
		// Constructors.

		public StringValue_GlobalVariableType()
		{
		}
		
		// Methods.

		public override string GetValue(DataCall call)
		{
			return Maki.Game.Variables.GetString(value);
		}
		
		public override string ToString()
		{
			return value + "(Global Variable)";
		}
	}
}
