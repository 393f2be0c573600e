using System;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;
using Makinom.UI;
using UnityEngine;


namespace Makinom
{
	/// <summary>
	/// A language chooser.
	/// </summary>
	public class LanguageChoice : BaseData, IChoice, IChoiceSimple
	{
		/// <summary>
		/// Indicates if speaker should be used.
		/// </summary>
		[EditorHelp("Use Speaker", "A selected actor will be used as speaker.\nYou can display the name and a portrait of the speaker. The speaker's game object can be used to play an audio clip.")]
		[EditorInfo(separator = true, titleLabel = "Speaker Settings")]
		public bool useSpeaker = false;
		/// <summary>
		/// The speaking actor id.
		/// </summary>
		[EditorHelp("Actor", "Select the actor that will be used as speaker.")]
		[EditorInfo(isTabPopup = true, tabPopupID = 0)]
		[EditorLayout("useSpeaker", true)]
		public int actorID = 0;
		
		/// <summary>
		/// The GUI box where the dialogue will be displayed.
		/// </summary>
		[EditorHelp("GUI Box", "The GUI box used to display the dialogue.")]
		[EditorInfo(DataType.GUIBox, separator = true)]
		public int guiBoxID = 0;
			
		/// <summary>
		/// Indicates if the GUI box should be displayed at an object's position.
		/// </summary>
		[EditorHelp("Display At Actor", "The GUI box will be displayed at the position of the actor.\nIf disabled or the actor has no game object, the GUI box position is used.")]
		[EditorInfo(separator = true)]
		public bool atActorPosition = false;
		/// <summary>
		/// The child object name used for positioning the GUI box.
		/// </summary>
		[EditorHelp("Path to Child", "The GUI box is positioned at a child object of the actor.\nLeave empty if no child object should be used.")]
		[EditorInfo(expandWidth = true)]
		[EditorLayout("atActorPosition", true)]
		public string posChildName = "";
		/// <summary>
		/// The default position offset.
		/// </summary>
		[EditorHelp("Offset", "Offset added to the object's position.")]
		[EditorLayout(endCheckGroup = true)]
		public Vector2 posOff = Vector2.zero;
		

		/// <summary>
		/// Indicates if the name of the speaker should be displayed.
		/// </summary>
		[EditorHelp("Show Name", "Show the name of the speaker in the name box of the GUI box.")]
		[EditorInfo(separator = true)]
		[EditorLayout(setDefault = true, defaultValue = false)]
		public bool speakerName = false;
		/// <summary>
		/// Indicates if a portrait of the speaker should be displayed.
		/// </summary>
		[EditorHelp("Show Portrait", "Show a portrait of the speaker.")]
		[EditorLayout(setDefault = true, defaultValue = false)]
		public bool speakerPortrait = false;
		/// <summary>
		/// The number of the portrait that will be displayed.
		/// </summary>
		[EditorHelp("Portrait Type", "Select the portrait type that will be displayed.\nIf the speaker doesn't have the selected type, no portrait will be displayed.")]
		[EditorLayout("speakerPortrait", true)]
		[EditorInfo((DataType)ContentType.Portrait)]
		public int portraitType = 0;
	
		/// <summary>
		/// Indicates if the portrait overrides the portrait position.
		/// </summary>
		[EditorHelp("Own Position", "Overrides the default, GUI box and actor portrait position settings.")]
		public bool ownPortraitPosition = false;
		/// <summary>
		/// The portrait position settings.
		/// </summary>
		[EditorInfo(separator = true)]
		[EditorLayout("ownPortraitPosition", true, endCheckGroup = true, autoInit = true, endGroups = 3)]
		public PortraitPosition portraitPosition;
	

		/// <summary>
		/// Indicates if we have a title.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used GUI box.")]
		[EditorInfo(separator = true, titleLabel = "Title Settings")]
		[EditorLayout("speakerName", false, setDefault = true, defaultValue = false)]
		public bool useTitle = false;
		
		/// <summary>
		/// Dialogue title.
		/// </summary>
		[EditorHelp("Title", "The title of the dialogue.")]
		[EditorInfo(expandWidth = true, label = "%n = speaker name, %sn = speaker short name (when using a speaker)")]
		[EditorArray(DataType.String)]
		[EditorLayout("useTitle", true, endCheckGroup = true, endGroups = 2, autoInit = true, autoLangSize = true)]
		public string[] title;
	

		/// <summary>
		/// Dialogue message.
		/// </summary>
		[EditorHelp("Message", "The text displayed in the dialogue.")]
		[EditorInfo("Message", "The text displayed in the dialogue.", endFoldout = true, isTextArea = true, textAreaType = EditorTextArea.LARGE)]
		[EditorArray(foldout = true, languageFoldout = true, dataType = DataType.String)]
		public string[] message = ArrayHelper.CreateArray<string>((int)Maki.Languages.Count, "");

		/// <summary>
		/// Indicates if we should use audio.
		/// </summary>
		[EditorHelp("Play Audio", "Play an audio clip when displaying the dialogue.")]
		[EditorInfo(separator = true, titleLabel = "Audio Options")]
		public bool useAudio = false;
		
		/// <summary>
		/// Indicates if the audio should be stopped.
		/// </summary>
		[EditorHelp("Stop On Close", "Closing the dialogue will stop the playback.")]
		public bool stopAudio = true;
		
		/// <summary>
		/// Indicates if the audio clip should be played on an actor's object.
		/// </summary>
		[EditorHelp("On Speaker", "The audio clip will be played on the object of the speaker.\nIf disabled, the audio clip will be played at the Makinom game object (e.g. like the cursor/accept sounds - use non 3D audio clips if you don't hear anything).")]
		[EditorLayout("useSpeaker", true)]
		public bool onSpeaker = false;
		/// <summary>
		/// The child object used to play audio.
		/// </summary>
		[EditorHelp("On Child", "A child object of the speaker is used for to play the audio clip (e.g. Path/to/Child).\nLeave empty if you don't want to use a child object.")]
		[EditorLayout("onSpeaker", true, endCheckGroup = true, endGroups = 2)]
		public string childName = "";
		/// <summary>
		/// The audio clip selection,
		/// </summary>
		[EditorHelp("Audio Clip", "Select the audio clip that will be played.")]
		[EditorLayout("useAudio", true, autoInit = true)]
		public SchematicAudioClipSelection audioClip;
		/// <summary>
		/// The configuration for audio playback.
		/// </summary>
		[EditorInfo(separator = true)]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public PlayAudioSettings audio;
		
		
		/// <summary>
		/// Indicates if the selection can be canceled.
		/// </summary>
		[EditorHelp("Allow Cancel", "The language selection can be canceled using the cancel button.")]
		[EditorInfo(separator = true, titleLabel = "Cancel Settings")]
		public bool allowCancel = false;
		/// <summary>
		/// The next node when canceled.
		/// </summary>
		[EditorLayout("allowCancel", true, setDefault = true, defaultValue = -1)]
		[EditorInfo(hide = true)]
		public int cancelNext = -1;
		/// <summary>
		/// The cancel button.
		/// </summary>
		[EditorInfo(separator = true)]
		[EditorLayout(endCheckGroup = true)]
		public AddCancelButton cancelButton = new AddCancelButton();
		

		/// <summary>
		/// The button layout.
		/// </summary>
		[EditorInfo("Button Layout", "Define the layout of the language buttons.", endFoldout = true)]
		public ContentLayout contentLayout = new ContentLayout();
		
		/// <summary>
		/// The GUI box.
		/// </summary>
		private GUIBox box;
		
		/// <summary>
		/// The currently preselected language.
		/// </summary>
		private int current = -1;
	
		/// <summary>
		/// The selected option.
		/// </summary>
		private int selected = 0;
		/// <summary>
		/// The actions.
		/// </summary>
		private List<int> actions;
		
		/// <summary>
		/// Indicates if the selection has been canceled.
		/// </summary>
		private bool canceled = false;
		
		
		/// <summary>
		/// The audio source used for playback.
		/// </summary>
		private AudioSource audioSource;
		/// <summary>
		/// The schematic used for Selections.
		/// </summary>
		private Schematic schematic;
		

		/// <summary>
		/// Initializes a new instance of the <see cref="Makinom.LanguageChoice"/> class.
		/// </summary>
		public LanguageChoice()
		{
		}
		
		
		/// <summary>
		/// Sets this instance's data.
		/// </summary>
		/// <param name='data'>
		/// The data used.
		/// </param>
		public override void SetData (DataObject data)
		{
			base.SetData (data);
			
			if(data.Contains<bool>("addCancel"))
			{
				cancelButton.DataUpgrade(data, "addCancel", "cancelFirst");
			}
		}
		
		
		/// <summary>
		/// Gets the following input identifier.
		/// </summary>
		/// <value>
		/// The input identifier.
		/// </value>
		public int InputID
		{
			get
			{
				return schematic != null ? schematic.InputID : Maki.Control.InputID;
			}
		}

		
		/// <summary>
		/// Ticks this choice.
		/// </summary>
		/// <returns>
		/// true when consuming input, false otherwise.
		/// </returns>
		public bool Tick(GUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Unfocuseds Tick.
		/// </summary>
		/// <returns>
		/// true when consuming input, false otherwise.
		/// </returns>
		public bool UnfocusedTick(GUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Nots the controlable Tick.
		/// </summary>
		/// <returns>
		/// true when consuming input, false otherwise.
		/// </returns>
		public bool NotControlableTick(GUIBox origin)
		{
			return false;
		}


		/// <summary>
		/// Determines whether this instance of choice shows an OK button.
		/// </summary>
		/// <returns> true, if 'OK' button is shown, false otherwise.</returns>
		/// <param name="origin">The GUI box that has raised the event.</param>
		public bool ShowOKButton(GUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Determines whether this instance of choice shows an Cancel button.
		/// </summary>
		/// <returns> true, if 'Cancel' button is shown, false otherwise.</returns>
		/// <param name="origin">The GUI box that has raised the event.</param>
		public bool ShowCancelButton(GUIBox origin)
		{
			return allowCancel;
		}

		
		/// <summary>
		/// Determines whether the selection of this instance of choice is active.
		/// </summary>
		/// <returns> true, if selection is active, false otherwise.</returns>
		/// <param name="origin">The GUI box that has raised the event.</param>
		public bool IsOKButtonActive(GUIBox origin)
		{
			return true;
		}
		
		/// <summary>
		/// Determines whether the selection of this instance of choice is active.
		/// </summary>
		/// <returns> true, if selection is active, false otherwise.</returns>
		/// <param name="origin">The GUI box that has raised the event.</param>
		public bool IsCancelButtonActive(GUIBox origin)
		{
			return true;
		}


		
		/// <summary>
		/// Show this instance of choice using the specified schematic and next file.
		/// </summary>
		/// <param name='schematic'>
		/// The schematic.
		/// </param>
		/// <param name='next'>
		/// The next file number.
		/// </param>
		public void Show(Schematic schematic, int next)
		{
			audioSource = null;
			this.schematic = schematic;
		
			this.current = next;
			this.canceled = false;
			Show();
		}
		
		/// <summary>
		/// Show this instance.
		/// </summary>
		public void Show()
		{
			if(useAudio)
			{
				AudioClip clip = audioClip.GetAudioClip(schematic);
				if(clip != null)
				{
					if(useSpeaker && onSpeaker)
					{
						GameObject character = schematic.GetFirstActorObject(actorID);
						if(character != null)
						{
							audioSource = character.GetComponent<AudioSource>();
						}
					}
					else
					{
						audioSource = Maki.Audio.SourceDialogue;
					}
					if(audioSource != null)
					{
						float length = audio.PlayAudio(audioSource, clip, schematic);
					}
				}
			}
			
			
			List<ChoiceContent> choices = new List<ChoiceContent>();
			actions = new List<int>();
			
			for(int i = 0; i < Maki.Languages.Count; i++)
			{
				choices.Add(contentLayout.GetChoiceContent(Maki.Languages.Get(i)));
				actions.Add(i);
			}
			
			selected = Maki.Game.Language;
			if(allowCancel)
			{
				if(cancelButton.First)
				{
					selected++;
				}
				cancelButton.AddButton(contentLayout, choices, actions);
			}

			string name = "";
			
			if(useSpeaker && speakerName)
			{
				name = schematic.GetActorName(actorID);
			}
			else if(useTitle)
			{
				name = title[Maki.Game.Language].Replace("%n", useSpeaker ? schematic.GetActorName(actorID) : "").Replace("%sn", useSpeaker ? schematic.GetActorShortName(actorID) : "");
			}
			
			box = Maki.GUIBoxes.Create(guiBoxID);
			box.Content = new DialogueContent(TextHelper.ReplaceActorSpecials(message[Maki.Game.Language], schematic, useSpeaker ? actorID : -1), name, choices.ToArray(), this, useSpeaker && speakerPortrait ? schematic.GetActorPortrait(actorID, portraitType) : null, selected);
			if(useSpeaker)
			{
				if(speakerPortrait && ownPortraitPosition)
				{
					((DialogueContent)box.Content).SetPortraitPosition(portraitPosition);
				}
			
				if(atActorPosition)
				{
					GameObject obj = schematic.GetFirstActorObject(actorID);
					if(obj != null)
					{
						box.BaseOffset = posOff;
						box.AtObject = TransformHelper.GetChildObject(posChildName, obj);
					}
				}
			}
			box.InitIn();
		}

		/// <summary>
		/// Called by GUI box when focused.
		/// </summary>
		/// <param name="origin">The GUI box that has raised the event.</param>
		public void FocusGained(GUIBox origin)
		{
		}
		
		/// <summary>
		/// Called by GUI box when unfocused.
		/// </summary>
		/// <param name="origin">The GUI box that has raised the event.</param>
		public void FocusLost(GUIBox origin)
		{
		}
		
		/// <summary>
		/// Called by GUI box when someone clicked outside the GUI box while focused.
		/// </summary>
		/// <param name="origin">The GUI box that has raised the event.</param>
		public void OutOfBoxClick(GUIBox origin)
		{
		}
		
		
		/// <summary>
		/// Called by GUI box when closed.
		/// </summary>
		/// <param name="origin">The GUI box that has raised the event.</param>
		public void Closed(GUIBox origin)
		{
			if(!canceled)
			{
				if(selected >= 0 && selected < actions.Count)
				{
					if(actions[selected] == -1)
					{
						current = cancelNext;
					}
					else
					{
						Maki.Game.Language = actions[selected];
					}
				}
			}
			
			if(useAudio)
			{
				if(stopAudio && audioSource != null)
				{
					audioSource.Stop();
				}
			}
			
			audioSource = null;
			
			Schematic schem = schematic;
			schematic = null;
			box = null;
			if(schem != null)
			{
				schem.NodeFinished(current);
			}
		}
		
		/// <summary>
		/// Schematic stopped.
		/// </summary>
		public void SchematicStopped()
		{
			if(GUIBox.IsActive(box))
			{
				box.InitOut();
				box = null;
				
				if(schematic != null)
				{
					Schematic schem = schematic;
					schematic = null;
					schem.NodeFinished(current);
				}
			}
		}
		

		/// <summary>
		/// Called by the box event handler when a choice was selected.
		/// </summary>
		/// <param name="index">The index of the choice.</param>
		/// <param name="origin">The GUI box that has raised the event.</param>
		public void ChoiceSelected(int index, GUIBox origin)
		{
			this.selected = index;
			box.InitOut();
		}
		
		
		/// <summary>
		/// Called by the box event handler when the selection changed.
		/// </summary>
		/// <param name="index">The current selection.</param>
		/// <param name="origin">The GUI box that has raised the event.</param>
		public void SelectionChanged(int index, GUIBox origin)
		{
			this.selected = index;
		}
		
		
		/// <summary>
		/// Called by the box event handler when cancel was clicked.
		/// </summary>
		/// <param name="origin">The GUI box that has raised the event.</param>
		public void Canceled(GUIBox origin)
		{
			if(allowCancel)
			{
				origin.Audio.PlayCancel();

				this.current = this.cancelNext;
				this.canceled = true;
				box.InitOut();
			}
		}
		
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Makinom.LanguageChoice"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="Makinom.LanguageChoice"/>.
		/// </returns>
		public override string ToString ()
		{
			return (useSpeaker && speakerName ? "Actor " + actorID + ": " : useTitle ? title[0] + ": " : "") + message[0];
		}
	}
}
