/*
 * A yes/no question dialogue in its own GUI box (e.g. before loading or deleting a save game).
 * Show opens the box with the message ('%' replaced by a given text, e.g. the file number) and
 * reports the answer to the callback once the box has closed: yes is the OK button or the first
 * choice, no the cancel button or the second choice. While the question is open, the other boxes
 * can't get the focus.
 */
using UnityEngine;

namespace Makinom
{
	public class QuestionChoice : BaseData, IChoice
	{
		[EditorHelp("GUI Box", "The GUI box used to display the question.", "")]
		[EditorInfo(DataType.GUIBoxSingle)]
		public int guiBoxID = 0;

		[EditorHelp("Title", "The title of the box.", "")]
		[EditorInfo(expandWidth = true, label = "% = file number")]
		[EditorArray(DataType.String)]
		[EditorLayout("useTitle", true, endCheckGroup = true, autoInit = true, autoLangSize = true)]
		public string[] title;

		[EditorHelp("Show Title", "Display a title in the name box of the used GUI box.", "")]
		[EditorInfo(separator = true, titleLabel = "Title Settings")]
		public bool useTitle = false;

		[EditorHelp("Question Text", "The text displayed in the question dialogue.", "")]
		[EditorInfo("Question Text", "The text displayed in the question dialogue.", "", endFoldout = true, isTextArea = true, label = "% = file number")]
		[EditorArray(foldout = true, languageFoldout = true, dataType = DataType.String)]
		public string[] message = ArrayHelper.CreateArray<string>(Maki.Languages.Count, "");

		[EditorInfo("Yes Button", "The button used to accept the question.", "", endFoldout = true)]
		[EditorLayout("useChoice", true, autoInit = true)]
		public ContentButton yesButton;

		[EditorHelp("Use Choice", "Use a choice to accept or cancel the question, the 'Yes' and 'No' options of the choice will be defined here.\n" +
			"If disabled, the 'Ok' and 'Cancel' buttons of the GUI box will be used.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout(setDefault = true, defaultValue = false)]
		public bool useChoice = false;

		[EditorInfo("No Button", "The button used to decline the question.", "", endFoldout = true)]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public ContentButton noButton;


		// the open question box and the callback of the answer
		private GUIBox box;
		private QuestionClosed closedCallback;
		private bool accepted = false;
		private int inputID = 0;

		public QuestionChoice()
		{
		}

		public QuestionChoice(string message)
		{
			this.message = ArrayHelper.CreateArray<string>(Maki.Languages.Count, message);
		}

		/// <summary>
		/// Whether the question box is open.
		/// </summary>
		public bool IsOpen
		{
			get { return this.box != null; }
		}

		/// <summary>
		/// The input ID that controls the question (the control's input ID when it was shown).
		/// </summary>
		public int InputID
		{
			get { return this.inputID; }
		}

		/// <summary>
		/// Opens the question; '%' in the title and message is replaced by the replace text. The
		/// answer is reported to the callback when the box has closed.
		/// </summary>
		public void Show(string replace, QuestionClosed closedCallback)
		{
			this.closedCallback = closedCallback;
			this.accepted = false;
			this.inputID = Maki.Control != null ? Maki.Control.InputID : 0;

			ChoiceContent[] choice = null;
			if(this.useChoice && this.yesButton != null && this.noButton != null)
			{
				choice = new ChoiceContent[]
				{
					this.yesButton.GetChoiceContent(),
					this.noButton.GetChoiceContent()
				};
			}

			int language = Maki.Game.Language;
			string text = this.GetText(this.message, language).Replace("%", replace);
			string name = this.useTitle ? this.GetText(this.title, language).Replace("%", replace) : "";

			this.box = Maki.GUIBoxes.Create(this.guiBoxID);
			this.box.Content = new DialogueContent(text, name, choice, this, null);
			this.box.InitIn();
			Maki.GUI.FocusBlocked = true;
		}

		private string GetText(string[] text, int language)
		{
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

		private void Answer(bool accept, GUIBox origin)
		{
			if(this.box == origin)
			{
				this.accepted = accept;
				this.box.InitOut();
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

		/// <summary>
		/// Without a choice, the box's OK (yes) and cancel (no) buttons answer.
		/// </summary>
		public bool ShowOKButton(GUIBox origin)
		{
			return !this.useChoice;
		}

		public bool ShowCancelButton(GUIBox origin)
		{
			return !this.useChoice;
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
		/// The first choice (or the OK button, index 0) is yes, any other is no.
		/// </summary>
		public void ChoiceSelected(int index, GUIBox origin)
		{
			this.Answer(index == 0, origin);
		}

		public void SelectionChanged(int index, GUIBox origin)
		{
		}

		public void Canceled(GUIBox origin)
		{
			if(this.box == origin)
			{
				origin.Audio.PlayCancel();
				this.Answer(false, origin);
			}
		}

		/// <summary>
		/// Reports the answer once the box has closed.
		/// </summary>
		public void Closed(GUIBox origin)
		{
			if(this.box == origin)
			{
				this.box = null;
				Maki.GUI.FocusBlocked = false;
				QuestionClosed callback = this.closedCallback;
				this.closedCallback = null;
				if(callback != null)
				{
					callback(this.accepted);
				}
			}
		}
	}
}
