/*
 * The load menu: a list of the save game files (auto save slots first) in a GUI box, optionally
 * with a question before loading, an info box (the game loads when it's closed) and background
 * boxes. Choosing an existing file loads it; when the load starts its scene change
 * (SaveGameHandler.SetLoadData calls LoadSaveGame), the menu's boxes close and the finished
 * callback gets true. Leaving the menu (cancel) goes back to the back option or calls the finished
 * callback with false. The delete key (save game menu settings) can delete the selected file.
 */
using System.Collections.Generic;
using UnityEngine;
using Makinom.UI;
using Makinom.Behaviours;

namespace Makinom
{
	public class LoadGameChoice : BaseData, IChoice, IChoiceSimple
	{
		[EditorHelp("GUI Box", "The GUI box used to display the load game dialogue.", "")]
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

		[EditorHelp("Show Empty Auto Slots", "Auto save slots without a save game are also listed.", "")]
		public bool allAutoSlots = false;

		[EditorHelp("Use Delete Key", "Use the input key defined in the 'Delete File Settings' to delete the selected save file (choice).", "")]
		public bool useDeleteKey = false;

		[EditorInfo(separator = true)]
		public AddCancelButton cancelButton = new AddCancelButton();

		[EditorHelp("Load Text", "The text displayed in the load dialogue.", "")]
		[EditorInfo("Load Text", "The text displayed in the load dialogue.", "", endFoldout = true, isTextArea = true)]
		[EditorArray(foldout = true, languageFoldout = true, dataType = DataType.String)]
		public string[] message = ArrayHelper.CreateArray<string>(Maki.Languages.Count, "");

		[EditorInfo("File Button Custom Skin", "Optionally use a custom skin for saved save game buttons.", "", endFoldout = true)]
		public CustomChoiceSkin fileCustomSkin = new CustomChoiceSkin();

		[EditorInfo("Empty Button Custom Skin", "Optionally use a custom skin for empty save game buttons.", "", endFoldout = true)]
		public CustomChoiceSkin emptyCustomSkin = new CustomChoiceSkin();

		[EditorHelp("Show Question", "Display a question dialogue before loading a selected save game file.", "")]
		[EditorInfo("Load Question Dialogue", "A question dialogue can be displayed before loading the game.", "")]
		public bool useQuestion = false;

		[EditorHelp("One Box", "Only one box is displayed at a time, i.e. question/info box will be displayed after the load box was closed.\n" +
			"If disabled, the question/info box will be displayed while still showing the load box (and block it).", "")]
		[EditorLayout(new string[] { "useQuestion", "useInfo" }, new object[] { true, true }, needed = Needed.Any, endCheckGroup = true, setDefault = true, defaultValue = false)]
		public bool oneBox = false;

		[EditorHelp("GUI Box", "The GUI box used to display the load game question.", "")]
		[EditorInfo(DataType.GUIBoxSingle)]
		[EditorLayout("useQuestion", true)]
		public int qGuiBoxID = 0;

		[EditorHelp("Title (Question)", "The title of the box.", "")]
		[EditorInfo(expandWidth = true, label = "% = file number")]
		[EditorArray(DataType.String)]
		[EditorLayout("useQTitle", true, endCheckGroup = true, autoInit = true, autoLangSize = true)]
		public string[] qTitle;

		[EditorHelp("Show Title (Question)", "Display a title in the name box of the used GUI box.", "")]
		[EditorInfo(separator = true, titleLabel = "Title Settings")]
		public bool useQTitle = false;

		[EditorHelp("Question Text", "The text displayed in the load question dialogue.", "")]
		[EditorInfo("Question Text", "The text displayed in the load question dialogue.", "", endFoldout = true, isTextArea = true, label = "% = file number")]
		[EditorArray(foldout = true, languageFoldout = true, dataType = DataType.String)]
		[EditorLayout(autoInit = true, autoLangSize = true)]
		public string[] qMessage;

		[EditorInfo("Yes Button", "The button used to accept the question.", "", endFoldout = true)]
		[EditorLayout("useChoice", true, autoInit = true)]
		public ContentButton yesButton;

		[EditorHelp("Use Choice", "Use a choice to accept or cancel the question, the 'Yes' and 'No' options of the choice will be defined here.\n" +
			"If disabled, the 'Ok' and 'Cancel' buttons of the GUI box will be used.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout(setDefault = true, defaultValue = false)]
		public bool useChoice = false;

		[EditorInfo("No Button", "The button used to decline the question.", "", endFoldout = true, endFolds = 2)]
		[EditorLayout(endCheckGroup = true, endGroups = 2, autoInit = true)]
		public ContentButton noButton;

		[EditorHelp("Show Load Info", "Display an information dialogue before the game is loaded.\nThe game is loaded when the dialogue is closed.", "")]
		[EditorInfo("Load Info Dialogue", "An information dialogue can be displayed before loading the game.", "")]
		public bool useInfo = false;

		[EditorHelp("GUI Box", "The GUI box used to display the load info.", "")]
		[EditorInfo(DataType.GUIBoxSingle)]
		[EditorLayout("useInfo", true)]
		public int iGuiBoxID = 0;

		[EditorHelp("Title (Info)", "The title of the box.", "")]
		[EditorInfo(expandWidth = true, label = "% = file number")]
		[EditorArray(DataType.String)]
		[EditorLayout("useITitle", true, endCheckGroup = true, autoInit = true, autoLangSize = true)]
		public string[] iTitle;

		[EditorHelp("Show Title (Info)", "Display a title in the name box of the used GUI box.", "")]
		[EditorInfo(separator = true, titleLabel = "Title Settings")]
		public bool useITitle = false;

		[EditorHelp("Info Text", "The text displayed in the load info dialogue.", "")]
		[EditorInfo("Info Text", "The text displayed in the load info dialogue.", "", endFoldout = true, endFolds = 2, isTextArea = true, label = "% = file number")]
		[EditorArray(foldout = true, languageFoldout = true, dataType = DataType.String)]
		[EditorLayout(endCheckGroup = true, autoInit = true, autoLangSize = true)]
		public string[] iMessage;

		[EditorHelp("Own Background", "Override the default save menu background image settings.", "")]
		[EditorInfo("Background Image", "Optionally override the default save menu background images.", "")]
		public bool ownBG = false;

		[EditorInfo(endFoldout = true)]
		[EditorLayout("ownBG", true, endCheckGroup = true, autoInit = true)]
		[EditorArray(false, "Add Background", "Adds a background image.", "", "Remove", "Removes this background image.", "", foldout = true, foldoutText = new string[] { "Background Image", "Define the background image that will be displayed.", "" })]
		public BackgroundImage[] background;


		// where the menu returns to and who is told about the end
		private IChoiceSimple backOption;
		private NotifyBool finishedCallback;
		private int inputID = 0;

		private GUIBox[] bgBox;
		private GUIBox box;
		private GUIBox qBox;
		private GUIBox iBox;

		// the choices and the file of each choice (-1 is the cancel button)
		private ChoiceContent[] fileChoice;
		private int[] action;
		private ChoiceContent[] qChoice;
		private int file = -2;

		// set before a box closes to go back, or after a load started
		private bool backFlag = false;
		private bool loadFlag = false;

		public LoadGameChoice()
		{
		}

		/// <summary>
		/// After the base load, converts an older 'addCancel' bool into cancelButton settings and
		/// rebuilds the yes/no buttons from stored arrays.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if(data.Contains<bool>("addCancel"))
			{
				this.cancelButton.DataUpgrade(data, "addCancel", "cancelFirst");
			}
			if(this.useChoice && data.ContainsArray<DataObject>("yesButton"))
			{
				this.yesButton = new ContentButton();
				this.yesButton.DataUpgrade(data.GetFileArray("yesButton"));
				this.noButton = new ContentButton();
				this.noButton.DataUpgrade(data.GetFileArray("noButton"));
			}
		}

		public int InputID
		{
			get { return this.inputID; }
		}

		private static string GetText(string[] text)
		{
			int language = Maki.Game.Language;
			if(text == null || text.Length == 0)
			{
				return "";
			}
			if(language < 0 || language >= text.Length || text[language] == null)
			{
				language = 0;
			}
			return text[language] != null ? text[language] : "";
		}


		/*
		============================================================================
		Show functions
		============================================================================
		*/
		/// <summary>
		/// Starts the menu with a return target; the parameterless Show reuses them.
		/// </summary>
		public void Show(IChoiceSimple back, NotifyBool finishedCallback, int inputID)
		{
			this.backOption = back;
			this.finishedCallback = finishedCallback;
			this.inputID = inputID;
			this.Show();
		}

		public void Show()
		{
			this.loadFlag = false;
			if(this.ownBG && this.background != null && this.background.Length > 0)
			{
				this.bgBox = new GUIBox[this.background.Length];
				for(int i = 0; i < this.bgBox.Length; i++)
				{
					this.bgBox[i] = this.background[i].Init();
				}
			}
			else if(!this.ownBG && Maki.GUI.Settings.defaultSaveBG.Length > 0)
			{
				this.bgBox = new GUIBox[Maki.GUI.Settings.defaultSaveBG.Length];
				for(int i = 0; i < this.bgBox.Length; i++)
				{
					this.bgBox[i] = Maki.GUI.Settings.defaultSaveBG[i].Init();
				}
			}
			this.ShowList();
		}

		/// <summary>
		/// Fills the list with the save game files (and the cancel button) and keeps the current
		/// file selected.
		/// </summary>
		private void ShowList()
		{
			List<ChoiceContent> fileChoices = new List<ChoiceContent>();
			List<int> files = new List<int>();
			Maki.SaveGame.GetFileList(true, this.allAutoSlots, fileChoices, files,
				this.cancelButton, this.fileCustomSkin, this.emptyCustomSkin);
			this.fileChoice = fileChoices.ToArray();
			this.action = files.ToArray();

			int index = 0;
			for(int i = 0; i < this.action.Length; i++)
			{
				if(this.action[i] == this.file)
				{
					index = i;
					break;
				}
			}

			string name = this.useTitle ? GetText(this.title) : "";
			if(GUIBox.IsActive(this.box))
			{
				((DialogueContent)this.box.Content).Update(GetText(this.message), name, this.fileChoice, null, index, false);
				this.SelectionChanged(index, this.box);
			}
			else
			{
				this.box = Maki.GUIBoxes.Create(this.guiBoxID);
				this.box.Content = new DialogueContent(GetText(this.message), name, this.fileChoice, this, null, index);
				this.box.InitIn();
			}
		}

		/// <summary>
		/// Asks the question before loading, else goes on to the info or the load.
		/// </summary>
		private void ShowQuestion()
		{
			if(this.useQuestion)
			{
				if(this.useChoice && this.yesButton != null && this.noButton != null)
				{
					this.qChoice = new ChoiceContent[]
					{
						this.yesButton.GetChoiceContent(),
						this.noButton.GetChoiceContent()
					};
				}
				else
				{
					// the box's own OK and cancel buttons answer
					this.qChoice = null;
				}
				string number = Maki.SaveGame.GetFileNumberText(this.file);
				this.qBox = Maki.GUIBoxes.Create(this.qGuiBoxID);
				this.qBox.Content = new DialogueContent(GetText(this.qMessage).Replace("%", number),
					this.useQTitle ? GetText(this.qTitle).Replace("%", number) : "", this.qChoice, this, null);
				this.qBox.InitIn();
				Maki.GUI.FocusBlocked = true;
			}
			else
			{
				this.ShowInfo();
			}
		}

		/// <summary>
		/// Shows the load info (the game loads when it's closed), else loads the game.
		/// </summary>
		private void ShowInfo()
		{
			if(this.useInfo)
			{
				string number = Maki.SaveGame.GetFileNumberText(this.file);
				this.iBox = Maki.GUIBoxes.Create(this.iGuiBoxID);
				this.iBox.Content = new DialogueContent(GetText(this.iMessage).Replace("%", number),
					this.useITitle ? GetText(this.iTitle).Replace("%", number) : "", null, this, null);
				this.iBox.InitIn();
				Maki.GUI.FocusBlocked = true;
			}
			else
			{
				Maki.SaveGame.Load(this.file);
			}
		}

		private void CloseBackgrounds()
		{
			if(this.bgBox != null)
			{
				for(int i = 0; i < this.bgBox.Length; i++)
				{
					if(this.bgBox[i] != null)
					{
						this.bgBox[i].InitOut();
						this.bgBox[i] = null;
					}
				}
				this.bgBox = null;
			}
		}

		/// <summary>
		/// Leaves the menu without loading.
		/// </summary>
		private void Back()
		{
			this.backFlag = true;
			this.box.InitOut();
			this.CloseBackgrounds();
		}

		/// <summary>
		/// The end of the menu after leaving it: the back option is shown, else the finished
		/// callback gets false.
		/// </summary>
		private void Left()
		{
			if(this.backOption != null)
			{
				this.backOption.Show();
			}
			else if(this.finishedCallback != null)
			{
				NotifyBool callback = this.finishedCallback;
				this.finishedCallback = null;
				callback(false);
			}
			this.CloseBackgrounds();
		}

		/// <summary>
		/// Called when a loaded save game starts changing the scene: the menu's boxes close and the
		/// finished callback gets true.
		/// </summary>
		public void LoadSaveGame(SceneChanger sceneChanger)
		{
			if(this.box != null || this.finishedCallback != null)
			{
				this.loadFlag = true;
				if(this.box != null)
				{
					this.box.InitOut();
				}
				this.CloseBackgrounds();
				NotifyBool callback = this.finishedCallback;
				this.finishedCallback = null;
				this.backOption = null;
				if(callback != null)
				{
					callback(true);
				}
			}
		}


		/*
		============================================================================
		Choice interface
		============================================================================
		*/
		/// <summary>
		/// The list box handles the delete key (if used).
		/// </summary>
		public bool Tick(GUIBox origin)
		{
			if(this.box == origin && this.useDeleteKey &&
				Maki.SaveGameMenu.deleteFile.UseKey(origin, this.file, this.inputID, this.ShowList))
			{
				return true;
			}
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

		/// <summary>
		/// The question box shows OK and cancel (without a choice), the info box only OK.
		/// </summary>
		public bool ShowOKButton(GUIBox origin)
		{
			return (this.qBox == origin && this.qChoice == null) || this.iBox == origin;
		}

		public bool ShowCancelButton(GUIBox origin)
		{
			return this.qBox == origin && this.qChoice == null;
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
		/// On the list, the cancel button (-1) leaves the menu and an existing file goes on to the
		/// question (oneBox closes the list first). On the question, the first choice accepts.
		/// </summary>
		public void ChoiceSelected(int index, GUIBox origin)
		{
			if(this.box == origin)
			{
				if(index >= 0 && index < this.action.Length)
				{
					this.file = this.action[index];
					if(this.file == -1)
					{
						this.Back();
					}
					else if(Maki.SaveGame.FileExists(this.file))
					{
						if(this.oneBox && (this.useQuestion || this.useInfo))
						{
							this.box.InitOut();
						}
						else
						{
							this.ShowQuestion();
						}
					}
				}
			}
			else if(this.qBox == origin)
			{
				if(index != 0)
				{
					this.backFlag = true;
				}
				this.qBox.InitOut();
			}
			else if(this.iBox == origin)
			{
				this.iBox.InitOut();
			}
		}

		public void SelectionChanged(int index, GUIBox origin)
		{
			if(this.box == origin && index >= 0 && index < this.action.Length)
			{
				this.file = this.action[index];
			}
		}

		public void Canceled(GUIBox origin)
		{
			if(this.box == origin)
			{
				origin.Audio.PlayCancel();
				this.Back();
			}
			else if(this.qBox == origin)
			{
				origin.Audio.PlayCancel();
				this.backFlag = true;
				this.qBox.InitOut();
			}
		}

		/// <summary>
		/// Picks the next step from the box that closed: going back from the list leaves the menu,
		/// from the question returns to the list; otherwise the list (oneBox) goes on to the
		/// question, the accepted question to the info or load, and the info box loads the game.
		/// </summary>
		public void Closed(GUIBox origin)
		{
			if(this.box == origin)
			{
				this.box = null;
				if(this.backFlag)
				{
					this.backFlag = false;
					if(!this.loadFlag)
					{
						this.Left();
					}
				}
				else if(!this.loadFlag)
				{
					// oneBox: the list closed for the question
					this.ShowQuestion();
				}
			}
			else if(this.qBox == origin)
			{
				this.qBox = null;
				Maki.GUI.FocusBlocked = false;
				if(this.backFlag)
				{
					this.backFlag = false;
					if(this.oneBox)
					{
						this.ShowList();
					}
					else if(this.box != null)
					{
						this.box.SetFocus();
					}
				}
				else
				{
					this.ShowInfo();
				}
			}
			else if(this.iBox == origin)
			{
				this.iBox = null;
				Maki.GUI.FocusBlocked = false;
				Maki.SaveGame.Load(this.file);
			}
		}
	}
}
