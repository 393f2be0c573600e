/*
 * Deleting save game files from the save and load menus with an input key, optionally after a
 * yes/no question. UseKey is called by a menu's list box each tick with the selected file; when
 * the key deletes a file, the menu's list is refreshed through the given callback.
 */
using UnityEngine;

namespace Makinom
{
	public class SaveGameDeleteFile : BaseData
	{
		[EditorHelp("Delete Key", "Select the input key used to delete the selected save game file.", "")]
		[EditorInfo(DataType.InputKey)]
		public int keyID = 0;

		[EditorHelp("Show Question", "Display a question dialogue before deleting the selected save game file.", "")]
		[EditorInfo(separator = true)]
		public bool useQuestion = true;

		[EditorLayout("useQuestion", true, endCheckGroup = true, autoInit = true)]
		public QuestionChoice question = new QuestionChoice("Delete file %?");


		// the file and menu of an open question
		private int file = -1;
		private GUIBox origin;
		private NotifyChanged refresh;

		public SaveGameDeleteFile()
		{
		}

		/// <summary>
		/// Checks the delete key for the menu's box: if it's pressed and the selected file exists,
		/// the file is deleted (after the question, if used) and the menu is refreshed. Returns true
		/// when the key was used.
		/// </summary>
		public bool UseKey(GUIBox origin, int file, int inputID, NotifyChanged refresh)
		{
			if(file >= SaveGameHandler.AUTOSAVE_INDEX - Maki.SaveGameMenu.autoSaveSlots + 1 &&
				file != SaveGameHandler.RETRY_INDEX &&
				!this.question.IsOpen &&
				Maki.InputKeys.Get(this.keyID).GetButton(inputID) &&
				Maki.SaveGame.FileExists(file))
			{
				if(this.useQuestion)
				{
					this.file = file;
					this.origin = origin;
					this.refresh = refresh;
					this.question.Show(Maki.SaveGame.GetFileNumberText(file), this.QuestionClosed);
				}
				else
				{
					Maki.SaveGame.DeleteFile(file);
					if(refresh != null)
					{
						refresh();
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Deletes the file when the question was accepted, then gives the focus back to the menu
		/// and refreshes it.
		/// </summary>
		public void QuestionClosed(bool accepted)
		{
			if(accepted)
			{
				Maki.SaveGame.DeleteFile(this.file);
			}
			if(GUIBox.IsActive(this.origin))
			{
				this.origin.SetFocus();
			}
			NotifyChanged callback = this.refresh;
			this.origin = null;
			this.refresh = null;
			this.file = -1;
			if(accepted && callback != null)
			{
				callback();
			}
		}
	}
}
