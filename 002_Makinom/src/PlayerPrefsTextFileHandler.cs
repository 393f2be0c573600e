/*
 * Stores texts as PlayerPrefs strings, the name being the PlayerPrefs key.
 */
using UnityEngine;

namespace Makinom
{
	[EditorSettingInfo("Player Prefs", "The text is stored as a PlayerPrefs string (the file name is the key).")]
	public class PlayerPrefsTextFileHandler : BaseTextFileHandler
	{
		public PlayerPrefsTextFileHandler()
		{
		}

		public override void SaveFile(string name, string data)
		{
			PlayerPrefs.SetString(name, data);
			// Writes the changed prefs to disk now, rather than only when the application quits.
			PlayerPrefs.Save();
		}

		public override string LoadFile(string name)
		{
			// A name never saved gives an empty string, the same as a saved empty text.
			return PlayerPrefs.GetString(name, "");
		}

		public override string ToString()
		{
			return "PlayerPrefs";
		}
	}
}
