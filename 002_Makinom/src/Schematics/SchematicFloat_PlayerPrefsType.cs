/*
 * Reads a stored number from Unity's PlayerPrefs by a fixed key. isInt selects whether the int or
 * the float entry is read, and an int result is converted to float.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Player Prefs", "The value of a PlayerPrefs int or float variable.", "", listName="Variable/Player Prefs")]
	public class SchematicFloat_PlayerPrefsType : SchematicFloat_BaseType
	{
		[EditorHelp("PlayerPrefs Key", "The key (name) of the PlayerPrefs that contains the value.", "")]
		[EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
		public string playerPrefsKey = "";
		[EditorHelp("Is Int", "The value will be taken from an Integer PlayerPrefs (using GetInt).\nIf disabled, the value will be taken from a Float PlayerPrefs (using GetFloat).", "")]
		public bool isInt = false;
		
		public SchematicFloat_PlayerPrefsType(){}
		public override float GetValue(Schematic schematic)
		{
			// The one-argument GetInt and GetFloat return 0 when the key is absent, so a missing
			// key reads as 0. ToString marks the chosen type after the key.
			if(isInt)
			{
				return PlayerPrefs.GetInt(this.playerPrefsKey);
			}
			else
			{
				return PlayerPrefs.GetFloat(this.playerPrefsKey);
			}
		}
		
		public override string ToString()
		{
			return (this.playerPrefsKey + (this.isInt ? " (int)" : " (float)"));
		}
	}
}
