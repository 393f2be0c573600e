/*
 * The save point menu: a choice between saving (the save menu) and loading (the load menu), plus
 * an optional cancel button. Both menus return to the save point menu when they're left; a game
 * loaded from the load menu ends the save point with true (the calling schematic stops), leaving
 * it (cancel) ends it with false. If the save game menu settings don't show the save point choice,
 * the save menu is opened directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Makinom.UI;
using Makinom.Schematics;

namespace Makinom
{
	public class SavePointChoice : BaseData, IChoice, IChoiceSimple
	{
		[EditorHelp("GUI Box", "The GUI box used to display the save point dialogue.", "")]
		[EditorInfo(DataType.GUIBoxSingle)]
		public int guiBoxID = 0;

		[EditorHelp("Title", "The title of the box.", "")]
		[EditorInfo(expandWidth = true)]
		[EditorArray(DataType.String)]
		[EditorLayout("useTitle", true, endCheckGroup = true, autoInit = true, autoLangSize = true)]
		public string[] title;

		[EditorHelp("Show Title", "Display a title in the name box of the used GUI box.", "")]
		[EditorInfo(separator = true, titleLabel = "Title Settings")]
		public bool useTitle = false;

		[EditorHelp("Save Point Text", "The text displayed in the save point dialogue.", "")]
		[EditorInfo("Save Point Text", "The text displayed in the save point dialogue.", "", endFoldout = true, isTextArea = true)]
		[EditorArray(foldout = true, languageFoldout = true, dataType = DataType.String)]
		public string[] message = ArrayHelper.CreateArray<string>(Maki.Languages.Count, "");

		[EditorInfo("Save Button", "The button that opens the save menu.", "", endFoldout = true)]
		public ContentButton saveButton = new ContentButton("Save");

		[EditorInfo("Load Button", "The button that opens the load menu.", "", endFoldout = true)]
		public ContentButton loadButton = new ContentButton("Load");

		[EditorInfo(separator = true)]
		public AddCancelButton cancelButton = new AddCancelButton();


		// the schematic that called the save point and who is told about the end
		private Schematic schematic;
		private IChoiceSimple backOption;
		private NotifyBool loadedCallback;
		private int inputID = 0;

		private GUIBox box;
		private int[] action;

		// 0 = save, 1 = load, -1 = leave (cancel), -2 = nothing chosen
		private int chosen = -2;

		public SavePointChoice()
		{
		}

		public int InputID
		{
			get { return this.inputID; }
		}


		/*
		============================================================================
		Show functions
		============================================================================
		*/
		/// <summary>
		/// Opens the save point for a schematic; the loaded callback gets true when a game was
		/// loaded, false when the save point was left.
		/// </summary>
		public void Show(Schematic schematic, IChoiceSimple back, NotifyBool loadedCallback, int inputID)
		{
			this.schematic = schematic;
			this.backOption = back;
			this.loadedCallback = loadedCallback;
			this.inputID = inputID;

			if(Maki.SaveGameMenu.showSPChoice)
			{
				this.Show();
			}
			else
			{
				Maki.SaveGameMenu.saveMenu.Show(null, this.SaveMenuClosed, inputID);
			}
		}

		/// <summary>
		/// Opens the save point choice (also when returning from the save or load menu).
		/// </summary>
		public void Show()
		{
			this.chosen = -2;
			List<ChoiceContent> choices = new List<ChoiceContent>();
			List<int> actions = new List<int>();
			choices.Add(this.saveButton.GetChoiceContent());
			actions.Add(0);
			choices.Add(this.loadButton.GetChoiceContent());
			actions.Add(1);
			this.cancelButton.AddButton(null, choices, actions);
			this.action = actions.ToArray();

			int language = Maki.Game.Language;
			string text = this.message != null && language < this.message.Length ? this.message[language] : "";
			string name = this.useTitle && this.title != null && language < this.title.Length ? this.title[language] : "";

			this.box = Maki.GUIBoxes.Create(this.guiBoxID);
			this.box.Content = new DialogueContent(text, name, choices.ToArray(), this, null);
			if(this.schematic != null)
			{
				this.schematic.AddGUIBox(this.box);
			}
			this.box.InitIn();
		}

		/// <summary>
		/// The save menu opened without the save point choice was closed.
		/// </summary>
		public void SaveMenuClosed(bool success)
		{
			this.Finish(false);
		}

		/// <summary>
		/// The load menu ended with a loaded game.
		/// </summary>
		public void LoadMenuClosed(bool success)
		{
			this.Finish(success);
		}

		private void Finish(bool loaded)
		{
			NotifyBool callback = this.loadedCallback;
			IChoiceSimple back = this.backOption;
			this.loadedCallback = null;
			this.backOption = null;
			this.schematic = null;
			if(!loaded && back != null)
			{
				back.Show();
			}
			else if(callback != null)
			{
				callback(loaded);
			}
		}


		/*
		============================================================================
		Choice interface
		============================================================================
		*/
		public bool Tick(GUIBox origin)
		{
			return false;
		}

		public bool UnfocusedTick(GUIBox origin)
		{
			return false;
		}

		public bool NotControlableTick(GUIBox origin)
		{
			return false;
		}

		public bool ShowOKButton(GUIBox origin)
		{
			return false;
		}

		public bool ShowCancelButton(GUIBox origin)
		{
			return false;
		}

		public bool IsOKButtonActive(GUIBox origin)
		{
			return true;
		}

		public bool IsCancelButtonActive(GUIBox origin)
		{
			return true;
		}

		public void FocusGained(GUIBox origin)
		{
		}

		public void FocusLost(GUIBox origin)
		{
		}

		public void OutOfBoxClick(GUIBox origin)
		{
		}

		/// <summary>
		/// Stores the choice and closes the box; Closed opens the chosen menu.
		/// </summary>
		public void ChoiceSelected(int index, GUIBox origin)
		{
			if(this.box == origin && index >= 0 && index < this.action.Length)
			{
				this.chosen = this.action[index];
				this.box.InitOut();
			}
		}

		public void SelectionChanged(int index, GUIBox origin)
		{
		}

		public void Canceled(GUIBox origin)
		{
			if(this.box == origin)
			{
				origin.Audio.PlayCancel();
				this.chosen = -1;
				this.box.InitOut();
			}
		}

		public void Closed(GUIBox origin)
		{
			if(this.box == origin)
			{
				if(this.schematic != null)
				{
					this.schematic.RemoveGUIBox(this.box);
				}
				this.box = null;
				if(this.chosen == 0)
				{
					Maki.SaveGameMenu.saveMenu.Show(this, null, this.inputID);
				}
				else if(this.chosen == 1)
				{
					Maki.SaveGameMenu.loadMenu.Show(this, this.LoadMenuClosed, this.inputID);
				}
				else if(this.chosen == -1)
				{
					this.Finish(false);
				}
			}
		}
	}
}
