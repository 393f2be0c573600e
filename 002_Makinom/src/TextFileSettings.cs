/*
 * Where a text is stored and loaded by name: the type string names the storage kind
 * (BaseTextFileHandler: PlayerPrefs or file), fileSettings holds an instance of it. SetData and
 * EditorAutoSetup keep the two in step, falling back to PlayerPrefs when the named class can't be
 * created.
 */
using UnityEngine;

namespace Makinom
{
	public class TextFileSettings : BaseData
	{
		[EditorHelp("Storage Type", "Select where the text is stored:\n" +
			"- Player Prefs: As a PlayerPrefs string.\n" +
			"- File: As a file.", "")]
		[EditorInfo(settingBaseType = typeof(BaseTextFileHandler), settingAutoSetup = "fileSettings")]
		public string type = typeof(PlayerPrefsTextFileHandler).ToString();

		public BaseTextFileHandler fileSettings = new PlayerPrefsTextFileHandler();

		public TextFileSettings()
		{
		}

		/// <summary>
		/// Replaces fileSettings with an instance of the class type names (keeping the values of
		/// shared fields); an unknown class gives PlayerPrefs storage.
		/// </summary>
		public override void EditorAutoSetup(string fieldName)
		{
			if("fileSettings" == fieldName && !this.fileSettings.IsType(this.type))
			{
				DataObject data = this.fileSettings.GetData();
				object instance = ReflectionTypeHandler.Instance.CreateInstance(this.type, typeof(BaseTextFileHandler));
				if(instance is BaseTextFileHandler)
				{
					this.fileSettings = (BaseTextFileHandler)instance;
				}
				else
				{
					this.fileSettings = new PlayerPrefsTextFileHandler();
					this.type = this.fileSettings.GetType().ToString();
				}
				this.fileSettings.SetData(data);
			}
		}

		public override string ToString()
		{
			return this.fileSettings.ToString();
		}
	}
}
