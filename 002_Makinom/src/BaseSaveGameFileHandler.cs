/*
 * Base of the kinds of storage for save game files (the save game menu settings' saveGameType
 * selects PlayerPrefs, files or a custom class). A save game is one text (the XML of the save
 * data, maybe compressed), stored under its slot index: 0 and up are the save slots,
 * SaveGameHandler's AUTOSAVE_INDEX and below the auto save slots (the retry save is kept in memory
 * by the handler). Own kinds can be set at runtime with SaveGameHandler.SetSaveFileHandler.
 */
using UnityEngine;

namespace Makinom
{
	public abstract class BaseSaveGameFileHandler : BaseTypeData
	{
		[EditorHelp("File Name", "The base name of the save game files (or PlayerPrefs keys).\n" +
			"The slot is added to it, e.g. 'savegame0' for the first save slot and 'savegameAUTO0' for the first auto save slot.", "")]
		[EditorInfo(expandWidth = true)]
		public string fileName = "savegame";

		public BaseSaveGameFileHandler()
		{
		}

		/// <summary>
		/// Stores the text of a save game under the slot index.
		/// </summary>
		public abstract void SaveFile(int index, string data);

		/// <summary>
		/// The text of the save game of the slot index, or an empty string if there is none.
		/// </summary>
		public abstract string LoadFile(int index);

		/// <summary>
		/// Removes the save game of the slot index.
		/// </summary>
		public abstract void DeleteFile(int index);

		/// <summary>
		/// Whether there is a save game for the slot index.
		/// </summary>
		public abstract bool FileExists(int index);

		/// <summary>
		/// The name of the save game of the slot index: the file name followed by the slot number,
		/// or by 'AUTO' and the auto save slot number.
		/// </summary>
		public virtual string GetFileName(int index)
		{
			if(index <= SaveGameHandler.AUTOSAVE_INDEX)
			{
				return this.fileName + "AUTO" + (SaveGameHandler.AUTOSAVE_INDEX - index);
			}
			return this.fileName + index;
		}
	}
}
