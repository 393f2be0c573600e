/*
 * The project's save game settings: the number of save and auto save slots, where save games are
 * stored (saveFileSettings, a swappable storage kind), what a save game contains (time, player
 * position, scene, music, object variables, terrain changes, block states, input ID, which global
 * variables) and the save, load and save point menus with their texts (file info, empty file info,
 * auto save names and the auto save message). The storage type (SaveGameType) selects the
 * class of saveFileSettings: PlayerPrefs, files or a custom BaseSaveGameFileHandler class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	public class SaveGameMenuSettings : BaseSettings
	{
		// slots
		[EditorHelp("Save Slots", "The number of save game slots available.", "")]
		[EditorInfo("Save Game Settings", "Define the save game slots and where save games are stored.", "")]
		[EditorLimit(1, false)]
		public int saveSlots = 5;

		[EditorHelp("Auto Save Slots", "The number of auto save slots available.", "")]
		[EditorLimit(0, false)]
		public int autoSaveSlots = 1;

		[EditorHelp("Storage Type", "Select where save games are stored:\n" +
			"- Player Prefs: As PlayerPrefs strings.\n" +
			"- File: As files.\n" +
			"- Custom: By a custom save game file handler class (derived from 'BaseSaveGameFileHandler').", "")]
		[EditorInfo(separator = true)]
		public SaveGameType saveGameType = SaveGameType.PlayerPrefs;

		[EditorHelp("Custom Handler Class", "The full name of the class that stores the save games (derived from 'BaseSaveGameFileHandler').", "")]
		[EditorInfo(expandWidth = true)]
		[EditorLayout("saveGameType", SaveGameType.Custom, endCheckGroup = true)]
		public string customHandlerType = "";

		[EditorInfo(endFoldout = true)]
		public BaseSaveGameFileHandler saveFileSettings = new PlayerPrefsSaveGameFileHandler();

		// save data
		[EditorHelp("Store Language", "The selected language is stored in PlayerPrefs and used when the game starts again.", "")]
		[EditorInfo("Save Data Settings", "Define what is stored in a save game.", "")]
		public bool storeOptionLanguage = false;

		[EditorHelp("Save Time", "The game time is saved.", "")]
		[EditorInfo(separator = true)]
		public bool saveTime = true;

		[EditorHelp("Save Player Position", "The player's position, the scene and the camera are saved.\n" +
			"If disabled, a loaded game starts in the defined scene at the defined spawn point.", "")]
		public bool savePlayerPosition = true;

		[EditorHelp("Scene Name", "The scene a loaded game starts in, if no player position is saved.", "")]
		[EditorInfo(expandWidth = true)]
		public string saveSceneName = "";

		[EditorHelp("Spawn ID", "The spawn point a loaded game starts at, if no player position is saved.", "")]
		public int saveSpawnID = 0;

		[EditorHelp("Save Music", "The currently playing music is saved.", "")]
		[EditorLayout("savePlayerPosition", true, endCheckGroup = true)]
		public bool saveMusic = true;

		[EditorHelp("Object Variables", "Select how object variables are saved:\n" +
			"- None: They're not kept.\n" +
			"- Game: They're kept during the game, but not saved.\n" +
			"- Save: They're kept and saved.", "")]
		[EditorInfo(separator = true)]
		public SaveOption objectVariableOption = SaveOption.Save;

		[EditorHelp("Terrain Changes", "Select how terrain changes are saved:\n" +
			"- None: They're not kept.\n" +
			"- Game: They're kept during the game, but not saved.\n" +
			"- Save: They're kept and saved.", "")]
		public SaveOption terrainChangesOption = SaveOption.Save;

		[EditorHelp("Save Block States", "The blocked input keys and HUDs are saved.", "")]
		public bool saveBlockStates = true;

		[EditorHelp("Save Input ID", "The control's input ID is saved.", "")]
		public bool saveInputID = true;

		[EditorHelp("Save Global Variables", "Select which global variables are saved:\n" +
			"- None: No variables are saved.\n" +
			"- Select: Only the variables of the defined keys are saved.\n" +
			"- All: All variables are saved, except those of the defined keys.", "")]
		[EditorInfo(separator = true)]
		public Selector variableSelector = Selector.All;

		[EditorHelp("Variable Key", "The key of the variable.", "")]
		[EditorInfo(endFoldout = true)]
		[EditorArray(false, "Add Variable Key", "Adds a variable key.", "", "Remove", "Removes this variable key.", "")]
		public string[] variableList = new string[0];

		// texts
		[EditorInfo("File Info", "The button of a save game file.\n'%' = file number, '%s' = save count, '%t' = game time.", "", endFoldout = true)]
		[EditorArray(foldout = true, languageFoldout = true)]
		public LanguageContent[] fileInfo = LanguageContent.Create("File %");

		[EditorInfo("Empty File Info", "The button of an empty save game slot.\n'%' = file number.", "", endFoldout = true)]
		[EditorArray(foldout = true, languageFoldout = true)]
		public LanguageContent[] emptyInfo = LanguageContent.Create("Empty %");

		[EditorHelp("Auto Save Name", "The name of an auto save slot, used as its file number.\n'%' = auto save slot number.", "")]
		[EditorInfo("Auto Save Name", "The name of an auto save slot.", "", endFoldout = true)]
		[EditorArray(foldout = true, languageFoldout = true, dataType = DataType.String)]
		public string[] autoFileName = ArrayHelper.CreateArray<string>(Maki.Languages.Count, "A%");

		[EditorHelp("GUI Box", "The GUI box used to display the auto save message.", "")]
		[EditorInfo("Auto Save Message", "The message displayed after an auto save.", "", isPopup = true, popupType = DataType.GUIBoxSingle)]
		public int autoSaveGuiBoxID = 0;

		[EditorHelp("Visibility Time (s)", "The time in seconds the auto save message is displayed.", "")]
		public float autoSaveTime = 2.0f;

		[EditorHelp("Message", "The text of the auto save message.", "")]
		[EditorInfo(endFoldout = true, isTextArea = true)]
		[EditorArray(foldout = true, languageFoldout = true, dataType = DataType.String)]
		public string[] autoSaveMessage = ArrayHelper.CreateArray<string>(Maki.Languages.Count, "Game saved.");

		// menus
		[EditorInfo("Save Menu", "The menu used to save the game.", "", endFoldout = true)]
		public SaveGameChoice saveMenu = new SaveGameChoice();

		[EditorInfo("Load Menu", "The menu used to load a game.", "", endFoldout = true)]
		public LoadGameChoice loadMenu = new LoadGameChoice();

		[EditorInfo("Delete File Settings", "Save game files can be deleted in the save and load menus with an input key.", "", endFoldout = true)]
		public SaveGameDeleteFile deleteFile = new SaveGameDeleteFile();

		[EditorHelp("Show Save Point Choice", "The save point displays a choice to save or load.\n" +
			"If disabled, the save point directly opens the save menu.", "")]
		[EditorInfo("Save Point", "The menu of save points.", "")]
		public bool showSPChoice = true;

		[EditorLayout("showSPChoice", true, endCheckGroup = true)]
		[EditorInfo(endFoldout = true)]
		public SavePointChoice savePoint = new SavePointChoice();

		public SaveGameMenuSettings(ProjectAsset project)
		{
			LoadProject(project);
		}

		public override string Filename
		{
			get { return "saveGameMenu"; }
		}

		/// <summary>
		/// After the base load, makes saveFileSettings an instance of the storage type's class and
		/// reads its stored settings into it.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			this.CheckSaveFileSettings(data.Contains<DataObject>("saveFileSettings") ?
				data.GetFile("saveFileSettings") : null);
		}

		/// <summary>
		/// Replaces saveFileSettings when its class isn't the one the storage type selects (keeping
		/// the values of shared fields); a custom class that can't be created gives PlayerPrefs
		/// storage.
		/// </summary>
		private void CheckSaveFileSettings(DataObject settingsData)
		{
			BaseSaveGameFileHandler handler = this.saveFileSettings;
			if(SaveGameType.File == this.saveGameType)
			{
				if(!(handler is FileSaveGameFileHandler))
				{
					handler = new FileSaveGameFileHandler();
				}
			}
			else if(SaveGameType.Custom == this.saveGameType)
			{
				if(handler == null || !handler.IsType(this.customHandlerType))
				{
					object instance = ReflectionTypeHandler.Instance.CreateInstance(this.customHandlerType, typeof(BaseSaveGameFileHandler));
					if(instance is BaseSaveGameFileHandler)
					{
						handler = (BaseSaveGameFileHandler)instance;
					}
					else
					{
						Debug.LogWarning("Save game file handler class not found: " + this.customHandlerType + ", PlayerPrefs are used.");
						handler = new PlayerPrefsSaveGameFileHandler();
					}
				}
			}
			else if(!(handler is PlayerPrefsSaveGameFileHandler))
			{
				handler = new PlayerPrefsSaveGameFileHandler();
			}

			if(handler != this.saveFileSettings)
			{
				if(settingsData == null && this.saveFileSettings != null)
				{
					settingsData = this.saveFileSettings.GetData();
				}
				this.saveFileSettings = handler;
				if(settingsData != null)
				{
					this.saveFileSettings.SetData(settingsData);
				}
			}
		}


		/*
		============================================================================
		Save data functions
		============================================================================
		*/
		/// <summary>
		/// Whether the global variable of the key is saved: with 'Select' only the listed keys,
		/// with 'All' all keys except the listed ones, with 'None' no key.
		/// </summary>
		public bool CanSaveVariable(string key)
		{
			if(Selector.Select == this.variableSelector)
			{
				return System.Array.IndexOf(this.variableList, key) >= 0;
			}
			else if(Selector.All == this.variableSelector)
			{
				return System.Array.IndexOf(this.variableList, key) < 0;
			}
			return false;
		}


		/*
		============================================================================
		Text functions
		============================================================================
		*/
		private static T GetLanguage<T>(T[] array, int language)
		{
			if(array == null || array.Length == 0)
			{
				return default(T);
			}
			if(language < 0 || language >= array.Length || array[language] == null)
			{
				language = 0;
			}
			return array[language];
		}

		/// <summary>
		/// A new GUI content of the file info in the current language.
		/// </summary>
		public GUIContent GetFileInfo()
		{
			LanguageContent content = GetLanguage(this.fileInfo, Maki.Game.Language);
			return content != null ? content.GetContent() : new GUIContent("");
		}

		/// <summary>
		/// A new GUI content of the empty file info in the current language.
		/// </summary>
		public GUIContent GetEmptyInfo()
		{
			LanguageContent content = GetLanguage(this.emptyInfo, Maki.Game.Language);
			return content != null ? content.GetContent() : new GUIContent("");
		}

		/// <summary>
		/// The name of an auto save slot (0 is the first), '%' replaced by the slot number.
		/// </summary>
		public string GetAutoName(int index)
		{
			string name = GetLanguage(this.autoFileName, Maki.Game.Language);
			return name != null ? name.Replace("%", (index + 1).ToString()) : (index + 1).ToString();
		}

		/// <summary>
		/// Displays the auto save message (if it has a text).
		/// </summary>
		public void ShowAutoSaveMessage()
		{
			string text = GetLanguage(this.autoSaveMessage, Maki.Game.Language);
			if(!string.IsNullOrEmpty(text))
			{
				Maki.GUI.ShowInfo(text, "", this.autoSaveGuiBoxID, this.autoSaveTime, null, Vector2.zero);
			}
		}
	}
}
