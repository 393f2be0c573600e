/*
 * Runs the save-game menu as a small state machine over up to three GUI boxes: the file list, an
 * optional question box and an optional saved-info box, plus any background boxes. Show stores
 * where to return and builds the backgrounds, then ShowList fills the list from the save system.
 * Choosing a file either opens the question or saves at once. Every box reports back through the
 * IChoice callbacks, and Closed picks the next step from which box closed and from backFlag, which
 * marks a close as going back rather than forward. The menu ends by showing backOption or calling
 * finishedCallback once, and the background boxes are closed and cleared at that point.
 */
namespace Makinom {
	using System.Collections.Generic;
	using UnityEngine;
	using Makinom.UI;

	/// <summary>
	/// Acts as the choice handler for all of its own boxes, so each callback first checks which box
	/// is the origin.
	/// </summary>
	public class SaveGameChoice : BaseData, IChoice, IChoiceSimple {
		[EditorHelp ("GUI Box", "The GUI box used to display the save game dialogue.", "")]
		[EditorInfo (DataType.GUIBoxSingle)]
		public int guiBoxID = 0;

		[EditorHelp ("Title", "The title of the box.", "")]
		[EditorInfo (expandWidth = true)]
		[EditorArray (DataType.String)]
		[EditorLayout ("useTitle", true, endCheckGroup = true, autoInit = true, autoLangSize = true)]
		public string[] title;
		[EditorHelp ("Show Title", "Display a title in the name box of the used GUI box.", "")]
		[EditorInfo (separator = true, titleLabel = "Title Settings")]
		public bool useTitle = false;
		[EditorHelp ("Use Delete Key", "Use the input key defined in the 'Delete File Settings' to delete the selected save file (choice).", "")]
		public bool useDeleteKey = false;
		[EditorInfo (separator = true)]
		public AddCancelButton cancelButton = new AddCancelButton ();
		[EditorHelp ("Save Text", "The text displayed in the save dialogue.", "")]
		[EditorInfo ("Save Text", "The text displayed in the save dialogue.", "", endFoldout = true, isTextArea = true)]
		[EditorArray (foldout = true, languageFoldout = true, dataType = DataType.String)]
		public string[] message = ArrayHelper.CreateArray<string> (Maki.Languages.Count, "");
		[EditorInfo ("File Button Custom Skin", "Optionally use a custom skin for saved save game buttons.", "", endFoldout = true)]
		public CustomChoiceSkin fileCustomSkin = new CustomChoiceSkin ();
		[EditorInfo ("Empty Button Custom Skin", "Optionally use a custom skin for empty save game buttons.", "", endFoldout = true)]
		public CustomChoiceSkin emptyCustomSkin = new CustomChoiceSkin ();

		[EditorHelp ("Show Question", "Display a question dialogue before saving a selected save game file.", "")]
		[EditorInfo ("Save Question Dialogue", "A question dialogue can be displayed before saving the game.", "")]
		public bool useQuestion = false;
		/// <summary>
		/// When true, ChoiceSelected closes the list before the question, and a declined question
		/// rebuilds the list through ShowList. When false, the list stays open behind the question
		/// and only regains focus.
		/// </summary>
		[EditorHelp ("One Box", "Only one box is displayed at a time, i.e. question/info box will be displayed after the save box was closed.\nIf disabled, the question/info box will be displayed while still showing the save box (and block it).", "")]
		[EditorLayout (new string[] {"useQuestion", "useInfo"}, new object[] {true, true}, needed = Needed.Any, endCheckGroup = true, setDefault = true, defaultValue = false)]
		public bool oneBox = false;
		[EditorHelp ("GUI Box", "The GUI box used to display the save game question.", "")]
		[EditorInfo (DataType.GUIBoxSingle)]
		[EditorLayout ("useQuestion", true)]
		public int qGuiBoxID = 0;
		[EditorHelp ("Title (Question)", "The title of the box.", "")]
		[EditorInfo (expandWidth = true, label = "% = file number")]
		[EditorArray (DataType.String)]
		[EditorLayout ("useQTitle", true, endCheckGroup = true, autoInit = true, autoLangSize = true)]
		public string[] qTitle;
		[EditorHelp ("Show Title (Question)", "Display a title in the name box of the used GUI box.", "")]
		[EditorInfo (separator = true, titleLabel = "Title Settings")]
		public bool useQTitle = false;
		/// <summary>
		/// ShowQuestion replaces '%' with GetFileNumberText of the selected file.
		/// </summary>
		[EditorHelp ("Question Text", "The text displayed in the save question dialogue.", "")]
		[EditorInfo ("Question Text", "The text displayed in the save question dialogue.", "", endFoldout = true, isTextArea = true, label = "% = file number")]
		[EditorArray (foldout = true, languageFoldout = true, dataType = DataType.String)]
		[EditorLayout (autoInit = true, autoLangSize = true)]
		public string[] qMessage;
		[EditorInfo ("Yes Button", "The button used to accept the question.", "", endFoldout = true)]
		[EditorLayout ("useChoice", true, autoInit = true)]
		public ContentButton yesButton;
		/// <summary>
		/// When true, ShowQuestion builds a two-entry choice in which index 0 is yes.
		/// ChoiceSelected treats any other index as no.
		/// </summary>
		[EditorHelp ("Use Choice", "Use a choice to accept or cancel the question, the 'Yes' and 'No' options of the choice will be defined here.\nIf disabled, the 'Ok' and 'Cancel' buttons of the GUI box will be used.", "")]
		[EditorInfo (separator = true)]
		[EditorLayout (setDefault = true, defaultValue = false)]
		public bool useChoice = false;
		[EditorInfo ("No Button", "The button used to decline the question.", "", endFoldout = true, endFolds = 2)]
		[EditorLayout (endCheckGroup = true, endGroups = 2, autoInit = true)]
		public ContentButton noButton;

		[EditorHelp ("Show Saved Info", "Display an information dialogue after the save game has been saved.", "")]
		[EditorInfo ("Saved Info Dialogue", "An information dialogue can be displayed after saving the game.", "")]
		public bool useInfo = false;
		[EditorHelp ("GUI Box", "The GUI box used to display the game saved info.", "")]
		[EditorInfo (DataType.GUIBoxSingle)]
		[EditorLayout ("useInfo", true)]
		public int iGuiBoxID = 0;
		[EditorHelp ("Title (Info)", "The title of the box.", "")]
		[EditorInfo (expandWidth = true, label = "% = file number")]
		[EditorArray (DataType.String)]
		[EditorLayout ("useITitle", true, endCheckGroup = true, autoInit = true, autoLangSize = true)]
		public string[] iTitle;
		[EditorHelp ("Show Title (Info)", "Display a title in the name box of the used GUI box.", "")]
		[EditorInfo (separator = true, titleLabel = "Title Settings")]
		public bool useITitle = false;
		[EditorHelp ("Info Text", "The text displayed in the game saved dialogue.", "")]
		[EditorInfo ("Info Text", "The text displayed in the game saved dialogue.", "", endFoldout = true, endFolds = 2, isTextArea = true, label = "% = file number")]
		[EditorArray (foldout = true, languageFoldout = true, dataType = DataType.String)]
		[EditorLayout (endCheckGroup = true, autoInit = true, autoLangSize = true)]
		public string[] iMessage;

		/// <summary>
		/// When false, Show uses Maki.GUI.Settings.defaultSaveBG instead of background.
		/// </summary>
		[EditorHelp ("Own Background", "Override the default save menu background image settings.", "")]
		[EditorInfo ("Background Image", "Optionally override the default save menu background images.", "")]
		public bool ownBG = false;
		[EditorInfo (endFoldout = true)]
		[EditorLayout ("ownBG", true, endCheckGroup = true, autoInit = true)]
		[EditorArray (false, "Add Background", "Adds a background image.", "", "Remove", "Removes this background image.", "", foldout = true, foldoutText = new string[]{"Background Image", "Define the background image that will be displayed.", ""})]
		public BackgroundImage[] background;

		/// <summary>
		/// Show stores it, and Tick passes it to the delete key check.
		/// </summary>
		int inputID = 0;


		/// <summary>
		/// After the base load, converts stored keys into the current fields. An 'addCancel' bool
		/// becomes cancelButton settings. When useChoice is set and 'yesButton' is stored as a data
		/// array, both buttons are rebuilt from their stored arrays.
		/// </summary>
		public override void SetData (DataObject data) {
			base.SetData (data);

			if (data.Contains<bool> ("addCancel")) {
				cancelButton.DataUpgrade (data, "addCancel", "cancelFirst");
			}
			if (useChoice && data.ContainsArray<DataObject> ("yesButton")) {
				yesButton = new ContentButton ();
				yesButton.DataUpgrade (data.GetFileArray ("yesButton"));
				noButton = new ContentButton ();
				noButton.DataUpgrade (data.GetFileArray ("noButton"));
			}
		}

		public int InputID { get { return inputID; } }
		/// <summary>
		/// Only the list box reacts, and only with useDeleteKey. The key handling lives in
		/// deleteFile.UseKey, which receives the selected file, inputID and ShowList as the refresh
		/// callback. Returns true when UseKey handled the input.
		/// </summary>
		public bool Tick (GUIBox origin) {
			if (box == origin) {
				if (useDeleteKey && Maki.SaveGameMenu.deleteFile.UseKey (origin, file, inputID, ShowList))
				    return true;
			}
			return false;
		}
		public bool UnfocusedTick (GUIBox origin) {
			return false;
		}
		public bool NotControlableTick (GUIBox origin) {
			return false;
		}

		/// <summary>
		/// The question box shows OK and Cancel, the info box shows only OK, and the list box shows
		/// neither.
		/// </summary>
		public bool ShowOKButton (GUIBox origin) {
			return qBox == origin || iBox == origin;
		}
		public bool ShowCancelButton (GUIBox origin) {
			return qBox == origin;
		}
		public bool IsOKButtonActive (GUIBox origin) {
			return true;
		}
		public bool IsCancelButtonActive (GUIBox origin) {
			return true;
		}

		/// <summary>
		/// Runs after a save. With useInfo, the info box opens and blocks focus, and its Closed
		/// branch finishes the menu. Otherwise, a still-open list box (oneBox off) is closed with
		/// backFlag set, so Closed's back branch returns and clears the backgrounds. If the list is
		/// already gone (oneBox on), the return and cleanup happen here, and finishedCallback gets
		/// true.
		/// </summary>
		public void SavedGame () {
			if (useInfo) {
				iBox = Maki.GUIBoxes.Create (iGuiBoxID);
				iBox.Content = new DialogueContent (iMessage[Maki.Game.Language].Replace ("%", Maki.SaveGame.GetFileNumberText (file)), useITitle ? iTitle[Maki.Game.Language].Replace ("%", Maki.SaveGame.GetFileNumberText (file)) : "", null, this, null);
				iBox.InitIn ();
				Maki.GUI.FocusBlocked = true;
			}
			else if (box != null) {
				backFlag = true;
				box.InitOut ();
			}
			else {
				if (backOption != null) {
					backOption.Show ();
				}
				else if (finishedCallback != null) {
					finishedCallback (true);
					// Cleared so that no later close can call it a second time.
					finishedCallback = null;
				}

				if (bgBox != null) {
					for (int i = 0; i < bgBox.Length; i++) {
						if (bgBox[i] != null) {
							bgBox[i].InitOut ();
							bgBox[i] = null;
						}
					}
					bgBox = null;
				}
			}
		}
		/// <summary>
		/// Without useQuestion, the file is saved at once. Otherwise the answer arrives through
		/// ChoiceSelected or Canceled on qBox, and the save happens in Closed.
		/// </summary>
		void ShowQuestion () {
			if (useQuestion) {
				if (useChoice) {
					qChoice = new ChoiceContent[2];
					qChoice[0] = yesButton.GetChoiceContent ();
					qChoice[1] = noButton.GetChoiceContent ();
				}
				else {
					// Null makes the dialogue use the box's own OK and Cancel buttons.
					qChoice = null;
				}

				qBox = Maki.GUIBoxes.Create (qGuiBoxID);
				qBox.Content = new DialogueContent (qMessage[Maki.Game.Language].Replace ("%", Maki.SaveGame.GetFileNumberText (file)), useQTitle ? qTitle[Maki.Game.Language].Replace ("%", Maki.SaveGame.GetFileNumberText (file)) : "", qChoice, this, null);
				qBox.InitIn ();
				// Keeps the list box behind from taking input. Closed resets the flag when qBox
				// closes.
				Maki.GUI.FocusBlocked = true;
			}
			else {
				Maki.SaveGame.Save (file);
			}
		}

		IChoiceSimple backOption;
		NotifyBool finishedCallback;
		/// <summary>
		/// Starts the menu with a return target. The parameterless Show reuses the stored
		/// backOption, finishedCallback and inputID.
		/// </summary>
		public void Show (IChoiceSimple back, NotifyBool finishedCallback, int inputID) {
			backOption = back;
			this.finishedCallback = finishedCallback;
			this.inputID = inputID;
			Show ();
		}
		public void Show () {
			// Own backgrounds are used only when enabled and non-empty. An enabled but empty list
			// creates no backgrounds and does not fall back to the defaults.
			if (ownBG && background != null && background.Length > 0) {
				bgBox = new GUIBox[background.Length];
				for (int i = 0; i < bgBox.Length; i++)
					bgBox[i] = background[i].Init ();
			}
			else if (!ownBG && Maki.GUI.Settings.defaultSaveBG.Length > 0) {
				bgBox = new GUIBox[Maki.GUI.Settings.defaultSaveBG.Length];
				for (int i = 0; i < bgBox.Length; i++)
					bgBox[i] = Maki.GUI.Settings.defaultSaveBG[i].Init ();
			}
			ShowList ();
		}

		/// <summary>
		/// Rebuilds fileChoice and action in parallel, so action[i] is the file number for choice
		/// i, and keeps the current file selected. For example, with action [0, 1, 2, -1] and file
		/// 1 the loop picks index 1, while an unmatched file leaves index 0.
		/// </summary>
		void ShowList () {
			List<ChoiceContent> fileChoices = new List<ChoiceContent> ();
			List<int> files = new List<int> ();
			Maki.SaveGame.GetFileList (false, false, fileChoices, files, cancelButton, fileCustomSkin, emptyCustomSkin);
			fileChoice = fileChoices.ToArray ();
			action = files.ToArray ();

			int index = 0;
			for (int i = 0; i < action.Length; i++) {
				if (action[i] == file) {
					index = i;
					break;
				}
			}

			// If the list is still open, its content is updated in place and SelectionChanged
			// syncs file with the highlighted entry. Otherwise a new list box is created.
			if (GUIBox.IsActive (box)) {
				((DialogueContent)box.Content).Update (message[Maki.Game.Language], useTitle ? title[Maki.Game.Language] : "", fileChoice, null, index, false);
				SelectionChanged (index, box);
			}
			else {
				box = Maki.GUIBoxes.Create (guiBoxID);
				box.Content = new DialogueContent (message[Maki.Game.Language], useTitle ? title[Maki.Game.Language] : "", fileChoice, this, null, index);
				box.InitIn ();
			}
		}

		GUIBox[] bgBox;
		GUIBox box;
		GUIBox qBox;
		GUIBox iBox;

		/// <summary>
		/// ShowList fills fileChoice and action together, and both are indexed by the same choice
		/// index.
		/// </summary>
		ChoiceContent[] fileChoice;
		int[] action;
		ChoiceContent[] qChoice;

		public void FocusGained (GUIBox origin) {
		}
		public void FocusLost (GUIBox origin) {
		}
		public void OutOfBoxClick (GUIBox origin) {
		}
		/// <summary>
		/// Picks the next step from which box closed. With backFlag set, the close means going
		/// back: the list closing ends the menu, and the question closing returns to the list.
		/// Without it, the list closing (oneBox) opens the question, the question closing saves,
		/// and the info box closing ends the menu.
		/// </summary>
		public void Closed (GUIBox origin) {
			if (backFlag) {
				backFlag = false;
				if (box == origin) {
					box = null;

					if (backOption != null) {
						backOption.Show ();
					}
					else if (finishedCallback != null) {
						// False reports that the menu was left through the back path.
						finishedCallback (false);
						finishedCallback = null;
					}

					if (bgBox != null) {
						for (int i = 0; i < bgBox.Length; i++) {
							if (bgBox[i] != null) {
								bgBox[i].InitOut ();
								bgBox[i] = null;
							}
						}
						bgBox = null;
					}
				}
				else if (qBox == origin) {
					qBox = null;
					Maki.GUI.FocusBlocked = false;

					if (oneBox) {
						// In oneBox mode the list was closed before the question, so it is rebuilt
						// rather than refocused.
						ShowList ();
					}
					else {
						box.SetFocus ();
					}
				}
			}
			else {
				if (box == origin) {
					box = null;
					// Reached in oneBox mode after a file choice, since ChoiceSelected closed the
					// list without setting backFlag.
					ShowQuestion ();
				}
				else if (qBox == origin) {
					qBox = null;
					Maki.GUI.FocusBlocked = false;

					// The save happens only once the accepted question box has fully closed.
					Maki.SaveGame.Save (file);
				}
				else if (iBox == origin) {
					iBox = null;
					Maki.GUI.FocusBlocked = false;

					if (box != null) {
						// Closing the backgrounds here leaves bgBox null, so the later back branch
						// for the list box finds none left to close.
						backFlag = true;
						box.InitOut ();
						if (bgBox != null) {
							for (int i = 0; i < bgBox.Length; i++) {
								if (bgBox[i] != null) {
									bgBox[i].InitOut ();
									bgBox[i] = null;
								}
							}
							bgBox = null;
						}
					}
					else {
						if (backOption != null) {
							backOption.Show ();
						}
						else if (finishedCallback != null) {
							finishedCallback (true);
							finishedCallback = null;
						}

						if (bgBox != null) {
							for (int i = 0; i < bgBox.Length; i++) {
								if (bgBox[i] != null) {
									bgBox[i].InitOut ();
									bgBox[i] = null;
								}
							}
							bgBox = null;
						}
					}
				}
			}
		}
		/// <summary>
		/// On the list, the chosen entry's file number is stored, and -1 leaves the menu. Otherwise
		/// oneBox closes the list first, with Closed then asking the question, or the question
		/// opens on top. On the question box, index 0 accepts and any other index sets backFlag
		/// before closing. The info box just closes.
		/// </summary>
		public void ChoiceSelected (int index, GUIBox origin) {
			if (box == origin) {
				// Indexes outside action are ignored, leaving file unchanged.
				if (index >= 0 && index < action.Length) {
					file = action[index];
					if (file == -1) {
						backFlag = true;
						box.InitOut ();
						if (bgBox != null) {
							for (int i = 0; i < bgBox.Length; i++) {
								if (bgBox[i] != null) {
									bgBox[i].InitOut ();
									bgBox[i] = null;
								}
							}
							bgBox = null;
						}
					}
					else if (oneBox) {
						box.InitOut ();
					}
					else {
						ShowQuestion ();
					}
				}
			}
			else if (qBox == origin) {

				if (index != 0)
					backFlag = true;

				qBox.InitOut ();
			}
			else if (iBox == origin) {
				iBox.InitOut ();
			}
		}
		/// <summary>
		/// Keeps file in step with the highlighted entry, so the delete key and ShowList act on it.
		/// </summary>
		public void SelectionChanged (int index, GUIBox origin) {
			if (box == origin) {
				if (index >= 0 && index < action.Length) {
					file = action[index];
				}
			}
		}
		/// <summary>
		/// Cancel on the list leaves the menu and closes the backgrounds at once. Cancel on the
		/// question only returns to the list through Closed's back branch. The info box shows no
		/// cancel button and is ignored here.
		/// </summary>
		public void Canceled (GUIBox origin) {
			if (box == origin) {
				origin.Audio.PlayCancel ();
				backFlag = true;
				box.InitOut ();
				if (bgBox != null) {
					for (int i = 0; i < bgBox.Length; i++) {
						if (bgBox[i] != null) {
							bgBox[i].InitOut ();
							bgBox[i] = null;
						}
					}
					bgBox = null;
				}
			}
			else if (qBox == origin) {
				origin.Audio.PlayCancel ();
				backFlag = true;
				qBox.InitOut ();
			}
		}

		/// <summary>
		/// Set just before a box is closed to mark the close as going back. Closed reads it and
		/// resets it.
		/// </summary>
		bool backFlag = false;
		/// <summary>
		/// Holds the selected file number from action, and ChoiceSelected treats -1 as leaving the
		/// menu. It starts at -2, so the first ShowList keeps index 0 unless action holds -2.
		/// </summary>
		int file = -2;
	}
}
