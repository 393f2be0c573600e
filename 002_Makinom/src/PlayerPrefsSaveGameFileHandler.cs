/*
 * Stores save games as PlayerPrefs strings (the default storage). PlayerPrefs are written to disk
 * after each save and delete.
 */
using UnityEngine;

namespace Makinom
{
	[EditorSettingInfo("Player Prefs", "Save games are stored as PlayerPrefs strings.")]
	public class PlayerPrefsSaveGameFileHandler : BaseSaveGameFileHandler
	{
		public PlayerPrefsSaveGameFileHandler()
		{
		}

		public override void SaveFile(int index, string data)
		{
			PlayerPrefs.SetString(this.GetFileName(index), data);
			PlayerPrefs.Save();
		}

		public override string LoadFile(int index)
		{
			return PlayerPrefs.GetString(this.GetFileName(index), "");
		}

		public override void DeleteFile(int index)
		{
			PlayerPrefs.DeleteKey(this.GetFileName(index));
			PlayerPrefs.Save();
		}

		public override bool FileExists(int index)
		{
			return PlayerPrefs.HasKey(this.GetFileName(index));
		}
	}
}
