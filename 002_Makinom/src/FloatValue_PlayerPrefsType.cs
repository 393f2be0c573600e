/*
 * Reads a number stored in Unity's PlayerPrefs under a fixed key, as an int or as a float
 * depending on isInt, and returns it as a float.
 */
using UnityEngine;

namespace Makinom
{
	// PlayerPrefs.
	// The value of a PlayerPrefs variable.

	[EditorSettingInfo("Player Prefs", "The value of a PlayerPrefs int or float variable.", "", listName = "Variable/Player Prefs")]
	public class FloatValue_PlayerPrefsType : FloatValue_BaseType
	{
		/// <summary>
		/// Used exactly as typed; unlike the StringValue keys in other value types, it is not
		/// resolved through the call.
		/// </summary>
		[EditorHelp(	"PlayerPrefs Key",
		            "The key (name) of the PlayerPrefs that contains the value.",
		            "")]
		[EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
		public string playerPrefsKey = "";


		[EditorHelp(	"Is Int",
		            "The value will be taken from an Integer PlayerPrefs (using GetInt).\nIf disabled, the value will be taken from a Float PlayerPrefs (using GetFloat).",
		            "")]
		public bool isInt = false;

		// Constructors.
		
		public FloatValue_PlayerPrefsType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			// No default is passed, so a key that was never saved gives 0 from both
			// PlayerPrefs.GetInt and PlayerPrefs.GetFloat.
			if (isInt)
			{
				return PlayerPrefs.GetInt(playerPrefsKey);
			}
			else
			{
				return PlayerPrefs.GetFloat(playerPrefsKey);
			}
		}
		
		public override string ToString()
		{
			return playerPrefsKey;
		}
	}
}
