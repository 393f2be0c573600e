/*
 * Runs one dialogue for a schematic node in a GUI box: a message, a list of choices, a message
 * that closes after a time, or a notification. Show(schematic, next) resets the state for one run
 * and calls Show(), which plays optional audio, creates the box on the first display, builds the
 * choices and sets the title, message, portrait and position. Non-waiting types finish the node at
 * once. The GUI box then calls back through the interface methods: ChoiceSelected and Canceled set
 * `current` and start closing the box, and Closed stores the selection, maps the choice to its
 * next node, stops audio and finishes waiting types. Tick and SchematicStopped can rebuild or end
 * a display that is already running.
 */
using Makinom.Schematics;
using Makinom.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	public class DialogueChoice :
		BaseData,
		IChoice,
		IChoiceSimple
	{
		[EditorHelp("Dialogue Type", "Select the type of the dialogue:\n- Message: Displays a message.\n- Choice: Displays a message and a list of choices.\n- Auto Close: Displays a message and closes it after time.\n- Notification: Displays a message and closes it after time, the schematic continues immediately. If another notification is currently displayed, this notification either replaces the current notification or will be displayed after all previous notifications are close.", "")]
		public DialogueType type = DialogueType.Message;

		[EditorHelp("Wait", "The schematic waits until the dialogue is closed.\nIf disabled, the schematic will continue without waiting for the dialogue.", "")]
		[EditorLayout("type", DialogueType.Message)]
		public bool waitClose = true;

		/// <summary>
		/// Only takes effect for a Message that doesn't wait; then the OK and cancel buttons are
		/// hidden and inactive, and Show sets the box to not controlable.
		/// </summary>
		[EditorHelp("Not Controlable", "The dialogue can't be closed by the player (e.g. through accept/cancel input or buttons).\nThe dialogue has to be closed using a 'Close All Dialogues' node.", "")]
		[EditorLayout("waitClose", false, endCheckGroup = true, endGroups = 2)]
		public bool waitCloseNotControlable = false;

		[EditorHelp("GUI Box", "The GUI box used to display the dialogue.", "")]
		[EditorInfo(DataType.IDRadioGrid, separator = true)]
		public int guiBoxID = 0;

		[EditorHelp("Auto Update Text", "Check the text of the dialogue for changes (e.g. when using variable text codes) in defined intervals.\nThe content of the GUI box will be updated if the text changed.", "")]
		public bool useUpdate = false;

		/// <summary>
		/// Passed to the content only when useUpdate is set, and only after the content exists.
		/// </summary>
		[EditorHelp("Update Interval (s)", "The time in seconds between text update checks.", "")]
		[EditorLimit(0, false)]
		[EditorLayout("useUpdate", true, endCheckGroup = true)]
		public float updateInterval = 1.0f;

		[EditorHelp("Queue Notification", "The notification will be queued, i.e. displayed after all previous notifications are closed.\nIf disabled, this notification will replace the current notification.\nOnly notifications of the same 'Notification Key' will be replaced/queued.", "")]
		[EditorLayout("type", DialogueType.Notification)]
		public bool notificationQueue = true;

		[EditorHelp("Notification Key", "Separate notifications by using different keys.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public SchematicString notificationKey;

		[EditorHelp("Use Speaker", "A selected actor will be used as speaker.\nYou can display the name and a portrait of the speaker. The speaker's game object can be used to play an audio clip.", "")]
		[EditorInfo(separator = true, titleLabel = "Speaker Settings")]
		public bool useSpeaker = false;

		[EditorHelp("Actor", "Select the actor that will be used as speaker.", "")]
		[EditorInfo(isTabPopup = true, tabPopupID = 0)]
		[EditorLayout("useSpeaker", true)]
		public int actorID = 0;

		[EditorHelp("Display At Actor", "The GUI box will be displayed at the position of the actor.\nIf disabled or the actor has no game object, the GUI box position is used.", "")]
		[EditorInfo(separator = true)]
		public bool atActorPosition = false;

		[EditorHelp("Path to Child", "The GUI box is positioned at a child object of the actor.\nLeave empty if no child object should be used.", "")]
		[EditorInfo(expandWidth = true)]
		[EditorLayout("atActorPosition", true)]
		public string posChildName = "";

		[EditorHelp("Offset", "Offset added to the object's position.", "")]
		[EditorLayout(endCheckGroup = true)]
		public Vector2 posOff = Vector2.zero;

		[EditorHelp("Show Name", "Show the name of the speaker in the name box of the GUI box.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout(setDefault = true, defaultValue = false)]
		public bool speakerName = false;

		[EditorHelp("Show Portrait", "Show a portrait of the speaker.", "")]
		[EditorLayout(setDefault = true, defaultValue = false)]
		public bool speakerPortrait = false;

		[EditorHelp("Portrait Type", "Select the portrait type that will be displayed.\nIf the speaker doesn't have the selected type, no portrait will be displayed.", "")]
		[EditorLayout("speakerPortrait", true)]
		[EditorInfo(DataType.ActorPortraitPopup)]
		public int portraitType = 0;

		[EditorHelp("Own Position", "Overrides the default, GUI box and actor portrait position settings.", "")]
		public bool ownPortraitPosition = false;

		[EditorInfo(separator = true)]
		[EditorLayout("ownPortraitPosition", true, endCheckGroup = true, autoInit = true, endGroups = 3)]
		public PortraitPosition portraitPosition;

		[EditorHelp("Show Title", "Display a title in the name box of the used GUI box.", "")]
		[EditorInfo(separator = true, titleLabel = "Title Settings")]
		[EditorLayout("speakerName", false, setDefault = true, defaultValue = false)]
		public bool useTitle = false;

		[EditorHelp("Title", "The title of the dialogue.", "")]
		[EditorInfo(expandWidth = true, label = "%n = speaker name, %sn = speaker short name (when using a speaker)")]
		[EditorArray(DataType.String)]
		[EditorLayout("useTitle", true, endCheckGroup = true, endGroups = 2, autoInit = true, autoLangSize = true)]
		public string[] title;

		/// <summary>
		/// One entry per language, read with Maki.Game.Language in Show and with index 0 in
		/// ToString.
		/// </summary>
		[EditorHelp("Message", "The text displayed in the dialogue.", "")]
		[EditorInfo("Message", "The text displayed in the dialogue.", "", endFoldout = true, isTextArea = true, textAreaType = 1)]
		[EditorArray(foldout = true, languageFoldout = true, dataType = DataType.String)]
		public string[] message = ArrayHelper.CreateArray(Maki.Languages.Count, "");

		[EditorHelp("Play Audio", "Play an audio clip when displaying the dialogue.", "")]
		[EditorInfo(separator = true, titleLabel = "Audio Options")]
		public bool useAudio = false;

		[EditorHelp("Audio Clip", "Select the audio clip that will be played.", "")]
		[EditorLayout("useAudio", true, autoInit = true)]
		public SchematicAudioClipSelection audioClip;

		[EditorInfo(separator = true)]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public PlayAudioSettings audio;

		[EditorHelp("Stop On Close", "Closing the dialogue will stop the playback.", "")]
		public bool stopAudio = true;

		[EditorHelp("On Speaker", "The audio clip will be played on the object of the speaker.\nIf disabled, the audio clip will be played at the Makinom game object (e.g. like the cursor/accept sounds - use non 3D audio clips if you don't hear anything).", "")]
		[EditorLayout("useSpeaker", true)]
		public bool onSpeaker = false;

		[EditorHelp("On Child", "A child object of the speaker is used for to play the audio clip (e.g. Path/to/Child).\nLeave empty if you don't want to use a child object.", "")]
		[EditorLayout("onSpeaker", true, endCheckGroup = true, endGroups = 2)]
		public string childName = "";

		[EditorHelp("Allow Cancel", "The choice can be canceled using the cancel button.", "")]
		[EditorInfo(separator = true, titleLabel = "Choice Settings")]
		[EditorLayout("type", DialogueType.Choice, setDefault = true, defaultValue = false)]
		public bool allowCancel = false;

		/// <summary>
		/// Becomes `current` on cancel; because `canceled` is then set, Closed passes it to
		/// NodeFinished as is, without looking it up in choiceOption.
		/// </summary>
		[EditorLayout("allowCancel", true, endCheckGroup = true, setDefault = true, defaultValue = -1)]
		[EditorInfo(hide = true)]
		public int cancelNext = -1;

		[EditorHelp("Repeat Condition Checks", "Check the choice conditions repeatedly while displaying the dialogue.\nIf disabled, the conditions are only checked when initially showing the dialogue.", "")]
		public bool repeatChoiceConditionChecks = false;

		[EditorHelp("Store Selection", "Store/load the selection using an 'Int' variable.", "")]
		public bool storeSelection = false;

		[EditorHelp("Variable Key", "Define the key of the variable used to store the selection.", "")]
		[EditorLayout("storeSelection", true, autoInit = true)]
		public SchematicVariable selectionVariable;

		[EditorHelp("Default Selection", "Define the choice that will be selected when showing the dialogue.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout(elseCheckGroup = true, endCheckGroup = true, autoInit = true)]
		public SchematicFloat defaultSelection;

		[EditorInfo("Header Texts", "The header texts displayed above the choices.", "", endFoldout = true)]
		[EditorLayout(autoInit = true)]
		public HeaderTexts headerTexts;

		[EditorHelp("Block Accept Button", "The accept button is blocked - the dialogue will only close after it's time ran up.", "")]
		[EditorInfo(separator = true, titleLabel = "Auto Close Settings")]
		[EditorLayout(new string[] { "type", "type" }, new object[] { DialogueType.AutoClose, DialogueType.Notification }, needed = Needed.Any)]
		public bool blockAccept = false;

		[EditorHelp("After Audio", "The dialogue closes after the audio clip finished playing once.", "")]
		[EditorLayout("useAudio", true, endCheckGroup = true, setDefault = true, defaultValue = false)]
		public bool afterAudio = false;

		/// <summary>
		/// Close delay for AutoClose and Notification; Show replaces it with the clip length when
		/// afterAudio is set and a clip actually played.
		/// </summary>
		[EditorHelp("Close After (s)", "The time in seconds until the dialogue closes automatially.", "")]
		[EditorLimit(0, false)]
		[EditorLayout("afterAudio", false, endCheckGroup = true, endGroups = 2)]
		public float time = 0;

		[EditorHelp("Wait", "Wait until the dialogue closed before the next node is executed.", "")]
		[EditorLayout("type", DialogueType.AutoClose, endCheckGroup = true, setDefault = true, defaultValue = false)]
		public bool wait = false;

		[EditorArray(false, "Add Choice", "Adds a choice to this dialogue.", "", "Remove", "Removes this choice from the dialogue.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Choice", "Define the text/icon of the choice.\nAlso each choice can be bound to certain variable conditions, if the conditions aren't met, the choice wont be displayed.", "" })]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public ChoiceOption[] choiceOption;

		/// <summary>
		/// Starts as the `next` passed to Show. For choices, ChoiceSelected sets it to the selected
		/// option's index and Closed swaps that for the option's own next. Example: options 0, 1, 2
		/// where option 1 is unavailable and not shown inactive; shown choices map to [0, 2], so
		/// picking shown index 1 gives current 2, then choiceOption[2].next.
		/// </summary>
		private int current = -1;
		private bool canceled = false;
		/// <summary>
		/// Null means nothing is on screen; Show uses this to tell a first display from a rebuild,
		/// and Closed and SchematicStopped clear it.
		/// </summary>
		private GUIBox box;
		private ChoiceContent[] choices;
		/// <summary>
		/// Maps each shown choice index to its index in choiceOption, since unavailable options can
		/// be left out.
		/// </summary>
		private int[] choiceActions;
		/// <summary>
		/// Availability of each option at the last CreateChoices, compared by Tick to spot changes.
		/// </summary>
		private bool[] choiceAvailable;
		/// <summary>
		/// Kept so Closed can stop the clip that was started on this source.
		/// </summary>
		private AudioSource audioSource;
		private Schematic schematic;

		public DialogueChoice()
		{ }

		/// <summary>
		/// After the base load, a notification that has a "queuedKey" entry gets a new
		/// notificationKey loaded from that entry, replacing the current one.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(DialogueType.Notification == this.type)
			{
				if(data.Contains<DataObject>("queuedKey"))
				{
					this.notificationKey = new SchematicString();
					this.notificationKey.SetData(data.GetFile("queuedKey"));
				}
			}
		}

		/// <summary>
		/// Uses the running schematic's input ID, and the global control input ID when no schematic
		/// is set.
		/// </summary>
		public int InputID
		{
			get
			{
				return null != this.schematic ? this.schematic.InputID : Maki.Control.InputID;
			}
		}

		/// <summary>
		/// Only for choice dialogues with repeated checks: each option's availability is tested
		/// again, and the first difference from choiceAvailable triggers Show(). Because the box
		/// already exists, that call plays no audio, creates no box and keeps the current
		/// selection, but rebuilds the choices and texts. Always returns false.
		/// </summary>
		public bool Tick(GUIBox origin)
		{
			if(DialogueType.Choice == this.type)
			{
				if(
					this.repeatChoiceConditionChecks &&
					null != this.choiceOption &&
					0 != this.choiceOption.Length &&
					null != this.choiceAvailable &&
					this.choiceAvailable.Length == this.choiceOption.Length &&
					null != this.schematic
				)
				{
					for(int i = 0; i < this.choiceOption.Length; ++i)
					{
						bool available = this.choiceOption[i].Available(this.schematic);
						if(this.choiceAvailable[i] != available)
						{
							this.Show();
							break;
						}
					}
				}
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
		/// Hidden for a Message that doesn't wait and can't be controlled; for AutoClose or
		/// Notification it is hidden while blockAccept is set, and shown in every other case.
		/// </summary>
		public bool ShowOKButton(GUIBox origin)
		{
			if(DialogueType.Message == this.type && !this.waitClose && this.waitCloseNotControlable)
			{
				return false;
			}

			return !((DialogueType.AutoClose == this.type || DialogueType.Notification == this.type) && this.blockAccept);
		}

		/// <summary>
		/// Apart from the uncontrollable, non-waiting Message, the cancel button follows
		/// allowCancel alone.
		/// </summary>
		public bool ShowCancelButton(GUIBox origin)
		{
			if(DialogueType.Message == this.type && !this.waitClose && this.waitCloseNotControlable)
			{
				return false;
			}

			return this.allowCancel;
		}

		public bool IsOKButtonActive(GUIBox origin)
		{
			if(DialogueType.Message == this.type && !this.waitClose && this.waitCloseNotControlable)
			{
				return false;
			}

			return true;
		}

		public bool IsCancelButtonActive(GUIBox origin)
		{
			if(DialogueType.Message == this.type && !this.waitClose && this.waitCloseNotControlable)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Clearing box and audioSource makes the following Show() treat this as a new display, so
		/// audio plays and a new box is created.
		/// </summary>
		public void Show(Schematic schematic, int next)
		{
			this.audioSource = null;
			this.box = null;

			this.schematic = schematic;
			this.current = next;

			this.canceled = false;

			this.Show();
		}

		/// <summary>
		/// Fills or refreshes the box from the current settings; Show(schematic, next) must have
		/// run first, since schematic is used without checks.
		/// </summary>
		public void Show()
		{
			float t = this.time;
			bool isNew = null == this.box;

			// Audio only plays on a new display, so rebuilds from Tick don't restart the clip.
			if(this.useAudio && isNew)
			{
				AudioClip clip = this.audioClip.GetAudioClip(this.schematic);

				if(null != clip)
				{
					// On the speaker, the source is the AudioSource on the actor's first game
					// object; without an object or component nothing plays and `t` stays at
					// `time`.
					if(this.useSpeaker && this.onSpeaker)
					{
						GameObject actorObject = this.schematic.GetFirstActorObject(this.actorID);
						if(null != actorObject)
						{
							this.audioSource = actorObject.GetComponent<AudioSource>();
						}
					}
					else
					{
						this.audioSource = Maki.Audio.SourceDialogue;
					}

					if(null != this.audioSource)
					{
						float length = this.audio.PlayAudio(this.audioSource, clip, this.schematic);

						if(this.afterAudio)
						{
							t = length;
						}
					}
				}
			}

			// GUI Box

			if(isNew)
			{
				// Registered with the schematic so Closed and SchematicStopped can remove it
				// again.
				this.box = Maki.GUIBoxes.Create(this.guiBoxID);
				this.schematic.AddGUIBox(this.box);
			}

			// Choices

			this.CreateChoices();

			// `t` is either `time` or the clip length; the second argument lets accept close the
			// box early unless blockAccept is set.
			if(DialogueType.AutoClose == this.type || DialogueType.Notification == this.type)
			{
				this.box.CloseAfter(t, !this.blockAccept);
			}
			else if(DialogueType.Message == this.type && !this.waitClose && this.waitCloseNotControlable)
			{
				this.box.controlable = false;
			}

			// Texts

			string title = "";

			// The speaker name takes precedence over the title; in the title, %n and %sn become
			// the speaker's names, or are removed when no speaker is used.
			if(this.useSpeaker && this.speakerName)
			{
				title = this.schematic.GetActorName(this.actorID);
			}
			else if(this.useTitle)
			{
				title = this.title[Maki.Game.Language].
					Replace("%n", this.useSpeaker ? this.schematic.GetActorName(this.actorID) : "").
					Replace("%sn", this.useSpeaker ? this.schematic.GetActorShortName(this.actorID) : "");
			}

			// Initial selection for choices: the stored Int from the first handler that holds the
			// key, otherwise the default selection cast to int, which truncates (1.7 gives 1).
			// Stays 0 when the key is stored nowhere.
			int choice = 0;

			if(DialogueType.Choice == this.type)
			{
				if(this.storeSelection)
				{
					List<VariableHandler> handlers = this.selectionVariable.GetHandlers(this.schematic);
					string key = this.selectionVariable.key.GetValue(this.schematic);

					for(int i = 0; i < handlers.Count; ++i)
					{
						if(null != handlers[i] && handlers[i].KeyExistsInt(key))
						{
							choice = handlers[i].GetInt(key);
							break;
						}
					}

					// The handler list is handed back to the pool and not used after this point.
					Maki.Pooling.VariableHandlerLists.Add(handlers);
				}
				else
				{
					choice = (int)this.defaultSelection.GetValue(this.schematic);
				}
			}

			string content = TextHelper.ReplaceActorSpecials(this.message[Maki.Game.Language], this.schematic, this.useSpeaker ? this.actorID : -1);

			// The first display passes the initial selection; later rebuilds keep
			// box.Content.Selection, so refreshing doesn't move the cursor.
			if(null == this.box.Content)
			{
				this.box.Content = new DialogueContent(content, title, this.choices, this,
					this.useSpeaker && this.speakerPortrait ? this.schematic.GetActorPortrait(this.actorID, this.portraitType) : null, choice);
			}
			else
			{
				((DialogueContent)this.box.Content).Update(content, title, this.choices,
					this.useSpeaker && this.speakerPortrait ? this.schematic.GetActorPortrait(this.actorID, this.portraitType) : null, this.box.Content.Selection, false);
			}

			if(DialogueType.Choice == this.type && null != this.headerTexts)
			{
				((DialogueContent)this.box.Content).Header = this.headerTexts.GetContent();
			}

			// Speaker Stuff

			if(this.useSpeaker)
			{
				if(this.speakerPortrait && this.ownPortraitPosition)
				{
					((DialogueContent)this.box.Content).SetPortraitPosition(this.portraitPosition);
				}

				// Positions the box at the actor's child object with the offset; if the actor has
				// no game object, the box keeps its own position settings.
				if(this.atActorPosition)
				{
					GameObject actorObject = this.schematic.GetFirstActorObject(this.actorID);
					if(null != actorObject)
					{
						this.box.BaseOffset = this.posOff;
						this.box.AtObject = TransformHelper.GetChildObject(this.posChildName, actorObject);
					}
				}
			}

			// Display / Queue Notification / Show

			if(DialogueType.Notification == this.type)
			{
				// Notifications are handed to the GUI under their key, either queued or replacing
				// the current one, instead of being brought in here.
				Maki.GUI.AddNotification(this.notificationKey.GetValue(schematic), this.box, this.notificationQueue);
			}
			else if(isNew)
			{
				// Other types are brought in only on the first display; rebuilds only change the
				// content.
				this.box.InitIn();
			}

			// Update

			if(this.useUpdate)
			{
				((DialogueContent)this.box.Content).SetUpdateInterval(this.updateInterval);
			}

			// Don't Wait

			if(
				((DialogueType.Message == this.type && !this.waitClose) ||
				(DialogueType.AutoClose == this.type && !this.wait)) ||
				DialogueType.Notification == this.type
			)
			{
				// Non-waiting types finish the node here; Closed skips NodeFinished for exactly
				// these cases, so a run finishes the node once.
				this.schematic.NodeFinished(this.current);
			}
		}

		public void FocusGained(GUIBox origin)
		{ }

		public void FocusLost(GUIBox origin)
		{ }

		public void OutOfBoxClick(GUIBox origin)
		{ }

		/// <summary>
		/// Full handling only applies to this dialogue's own box; any other box is just removed
		/// from the schematic.
		/// </summary>
		public void Closed(GUIBox origin)
		{
			if(this.box == origin)
			{
				if(DialogueType.Choice == this.type && this.storeSelection)
				{
					// On close, the selection is written to every non-null handler, while loading
					// reads only the first handler that has the key.
					List<VariableHandler> handlers = this.selectionVariable.GetHandlers(this.schematic);
					string key = this.selectionVariable.key.GetValue(this.schematic);

					for(int i = 0; i < handlers.Count; ++i)
					{
						if(null != handlers[i])
						{
							handlers[i].Set(key, this.box.Content.Selection);
						}
					}

					Maki.Pooling.VariableHandlerLists.Add(handlers);
				}

				this.schematic.RemoveGUIBox(this.box);
				// Cleared before NodeFinished, so a Show started by the next node treats its
				// display as new.
				this.box = null;

				// A selected choice index is swapped for that option's next node; a cancel keeps
				// cancelNext, and an out-of-range value is passed on unchanged.
				if(DialogueType.Choice == this.type && !this.canceled && null != this.choiceOption && 0 <= this.current && this.current < this.choiceOption.Length)
				{
					this.current = this.choiceOption[this.current].next;
				}

				// Stops the clip only if stopAudio is set; the reference is dropped either way.
				if(this.useAudio && this.stopAudio && null != this.audioSource)
				{
					this.audioSource.Stop();
				}
				this.audioSource = null;

				// The waiting counterpart of the check in Show: choices always finish here, and
				// waiting messages and auto-close dialogues do as well.
				if(
					(DialogueType.AutoClose == this.type && this.wait) ||
					(DialogueType.Message == this.type && this.waitClose) ||
					DialogueType.Choice == this.type
				)
				{
					this.schematic.NodeFinished(this.current);
				}
			}
			else if(null != this.schematic)
			{
				this.schematic.RemoveGUIBox(origin);
			}
		}

		/// <summary>
		/// Ends an active dialogue early by removing and animating out its box, then finishing
		/// waiting types. The schematic field is cleared before NodeFinished, so a later Closed for
		/// the old box falls into the else branch and, with no schematic, does nothing.
		/// </summary>
		public void SchematicStopped()
		{
			if(GUIBox.IsActive(this.box))
			{
				this.schematic.RemoveGUIBox(box);
				this.box.InitOut();
				this.box = null;

				if(null != this.schematic && (
					(DialogueType.AutoClose == this.type && this.wait) ||
					(DialogueType.Message == this.type && this.waitClose) ||
					DialogueType.Choice == this.type
				))
				{
					Schematic tmp = this.schematic;
					this.schematic = null;
					tmp.NodeFinished(this.current);
				}
			}
		}

		/// <summary>
		/// Builds the shown choices for choice dialogues only. Each available option is shown, and
		/// so is an unavailable option with showInactive, marked inactive. choiceActions records
		/// the option index behind each shown entry. With no options it logs a warning and leaves
		/// both arrays empty.
		/// </summary>
		public void CreateChoices()
		{
			if(DialogueType.Choice == this.type)
			{
				List<ChoiceContent> l = new List<ChoiceContent>();
				List<int> i = new List<int>();

				// Sized to the option count, or 0 when there are none, which Tick checks before
				// comparing.
				this.choiceAvailable = new bool[null != this.choiceOption ? this.choiceOption.Length : 0];

				if(null != this.choiceOption && 0 != this.choiceOption.Length)
				{
					for(int n = 0; n < this.choiceOption.Length; ++n)
					{
						this.choiceAvailable[n] = this.choiceOption[n].Available(this.schematic);

						if(this.choiceAvailable[n] || this.choiceOption[n].showInactive)
						{
							ChoiceContent c = this.choiceOption[n].GetContent(this.schematic, this.useSpeaker ? this.actorID : -1);
							c.Active = this.choiceAvailable[n];

							l.Add(c);
							i.Add(n);
						}
					}
				}
				else
				{
					Debug.LogWarning("Warning: Choice dialogue without choices.");
				}

				this.choices = l.ToArray();
				this.choiceActions = i.ToArray();
			}
		}

		/// <summary>
		/// `index` counts shown choices, so it is mapped through choiceActions; an out-of-range
		/// index leaves current unchanged. InitOut starts closing, and the box's Closed callback
		/// continues from there.
		/// </summary>
		public void ChoiceSelected(int index, GUIBox origin)
		{
			if(this.box == origin)
			{
				if(DialogueType.Choice == this.type && null != this.choiceActions && index >= 0 && index < this.choiceActions.Length)
				{
					this.current = this.choiceActions[index];
				}

				this.box.InitOut();
			}
			else
			{
				origin.InitOut();
			}
		}

		public void SelectionChanged(int index, GUIBox origin)
		{ }

		/// <summary>
		/// On its own box, cancel only works for choice dialogues that allow it: it plays the
		/// cancel sound, routes to cancelNext and closes. Other types ignore cancel; foreign boxes
		/// are just closed.
		/// </summary>
		public void Canceled(GUIBox origin)
		{
			if(this.box == origin)
			{
				if(DialogueType.Choice == this.type && this.allowCancel)
				{
					origin.Audio.PlayCancel();

					this.current = this.cancelNext;
					this.canceled = true;

					this.box.InitOut();
				}
			}
			else
			{
				origin.InitOut();
			}
		}

		/// <summary>
		/// Short label from the first language's entries: the speaker's actor ID or the title, then
		/// the message.
		/// </summary>
		public override string ToString()
		{
			return (this.useSpeaker && this.speakerName ? "Actor " + actorID + ": " : (this.useTitle ? this.title[0] + ": " : "")) + this.message[0];
		}
	}
}
