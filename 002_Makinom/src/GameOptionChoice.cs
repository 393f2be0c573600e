using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
    /// <summary>
    ///     The <see cref="GameOptionChoice"/> node displays a dialogue with value inputs
    ///     used to change game options or variables.
    /// </summary>
    public class GameOptionChoice : BaseData, IChoice, IChoiceSimple, IValueInputChoice
    {
        /// <summary>
        ///     The used <see cref="GUIBox"/>.
        /// </summary>
        [EditorHelpAttribute("GUI Box", "The GUI box used to display the dialogue.", "")]
        [EditorInfo(DataType.GUIBox, separator = true)]
        public int guiBoxID = 0;

        /// <summary>
        ///     Use a speaker.
        /// </summary>
        [EditorHelpAttribute("Use Speaker", "A selected actor will be used as speaker.\nYou can display the name and a portrait of the speaker. The speaker's game object can be used to play an audio clip.", "")]
        [EditorInfo(separator = true, titleLabel = "Speaker Settings")]
        public bool useSpeaker = false;

        /// <summary>
        ///     The selected actor ID.
        /// </summary>
        [EditorHelpAttribute("Actor", "Select the actor that will be used as speaker.", "")]
        [EditorInfo(isTabPopup = true, tabPopupID = 0)]
        [EditorLayout("useSpeaker", true)]
        public int actorID = 0;

        /// <summary>
        ///     Display GUI box at actor position?
        /// </summary>
        [EditorHelpAttribute("Display At Actor", "The GUI box will be displayed at the position of the actor.\nIf disabled or the actor has no game object, the GUI box position is used.", "")]
        [EditorInfo(separator = true)]
        public bool atActorPosition = false;

        /// <summary>
        ///     The child name of the actor used for positioning.
        /// </summary>
        [EditorHelpAttribute("Path to Child", "The GUI box is positioned at a child object of the actor.\nLeave empty if no child object should be used.", "")]
        [EditorInfo(expandWidth = true)]
        [EditorLayout("atActorPosition", true)]
        public string posChildName = "";

        /// <summary>
        ///     Position offset.
        /// </summary>
        [EditorHelpAttribute("Offset", "Offset added to the object's position.", "")]
        [EditorLayout(endCheckGroup = true)]
        public Vector2 posOff = Vector2.zero;

        /// <summary>
        ///     Display name of the speaker?
        /// </summary>
        [EditorHelpAttribute("Show Name", "Show the name of the speaker in the name box of the GUI box.", "")]
        [EditorInfo(separator = true)]
        [EditorLayout(setDefault = true, defaultValue = false)]
        public bool speakerName = false;

        /// <summary>
        ///     Display portrait of the speaker?
        /// </summary>
        [EditorHelpAttribute("Show Portrait", "Show a portrait of the speaker.", "")]
        [EditorLayout(setDefault = true, defaultValue = false)]
        public bool speakerPortrait = false;

        /// <summary>
        ///     The portrait type.
        /// </summary>
        [EditorHelpAttribute("Portrait Type", "Select the portrait type that will be displayed.\nIf the speaker doesn't have the selected type, no portrait will be displayed.", "")]
        [EditorLayout("speakerPortrait", true)]
        [EditorInfo(DataType.ActorPortraitField)]
        public int portraitType = 0;

        /// <summary>
        ///     Use own portrait position settings?
        /// </summary>
        [EditorHelpAttribute("Own Position", "Overrides the default, GUI box and actor portrait position settings.", "")]
        public bool ownPortraitPosition = false;

        [EditorInfo(separator = true)]
        [EditorLayout("ownPortraitPosition", true, endCheckGroup = true, autoInit = true, endGroups = 3)]
        public PortraitPosition portraitPosition;

        /// <summary>
        ///     Display a title?
        /// </summary>
        [EditorHelpAttribute("Show Title", "Display a title in the name box of the used GUI box.", "")]
        [EditorInfo(separator = true, titleLabel = "Title Settings")]
        [EditorLayout("speakerName", false, setDefault = true, defaultValue = false)]
        public bool useTitle = false;

        /// <summary>
        ///     The title.
        /// </summary>
        [EditorHelpAttribute("Title", "The title of the dialogue.", "")]
        [EditorInfo(expandWidth = true, label = "%n = speaker name, %sn = speaker short name (when using a speaker)")]
        [EditorArray(DataType.String)]
        [EditorLayout("useTitle", true, autoInit = true, autoLangSize = true, endCheckGroup = true, endGroups = 2)]
        public string[] title;

        /// <summary>
        ///     The dialogue's message text.
        /// </summary>
        [EditorHelpAttribute("Message", "The text displayed in the dialogue.", "")]
        [EditorInfo("Message", "The text displayed in the dialogue.", "", endFoldout = true, isTextArea = true, textAreaType = 1)]
        [EditorArray(foldout = true, languageFoldout = true, dataType = DataType.String)]
        public string[] message = ArrayHelper.CreateArray<string>(Maki.Languages.Count, "");

        /// <summary>
        ///     Play an audio clip?
        /// </summary>
        [EditorHelpAttribute("Play Audio", "Play an audio clip when displaying the dialogue.", "")]
        [EditorInfo(separator = true, titleLabel = "Audio Options")]
        public bool useAudio = false;

        /// <summary>
        ///     Select the audio clip which will be played in the dialogue.
        /// </summary>
        [EditorHelpAttribute("Audio Clip", "Select the audio clip that will be played.", "")]
        [EditorLayout("useAudio", true, autoInit = true)]
        public Schematics.SchematicAudioClipSelection audioClip;

        /// <summary>
        ///     Is the audio stopped when closing?
        /// </summary>
        [EditorHelpAttribute("Stop On Close", "Closing the dialogue will stop the playback.", "")]
        public bool stopAudio = true;

        /// <summary>
        ///     The speaker will be used as audio source.
        /// </summary>
        [EditorHelpAttribute("On Speaker", "The audio clip will be played on the object of the speaker.\nIf disabled, the audio clip will be played at the Makinom game object (e.g. like the cursor/accept sounds - use non 3D audio clips if you don't hear anything).", "")]
        [EditorLayout("useSpeaker", true)]
        public bool onSpeaker = false;

        /// <summary>
        ///     The child name of the actor used for audio source (null if no child).
        /// </summary>
        [EditorHelpAttribute("On Child", "A child object of the speaker is used for to play the audio clip (e.g. Path/to/Child).\nLeave empty if you don't want to use a child object.", "")]
        [EditorLayout("onSpeaker", true, endCheckGroup = true, endGroups = 2)]
        public string childName = "";

        /// <summary>
        ///     The audio playback settings.
        /// </summary>
        [EditorInfo(separator = true)]
        [EditorLayout(endCheckGroup = true, autoInit = true)]
        public Schematics.PlayAudioSettings audio;

        /// <summary>
        ///     Allow canceling the game option input?
        /// </summary>
        [EditorHelpAttribute("Allow Cancel", "The game option input can be canceled using the cancel button.", "")]
        [EditorInfo(separator = true, titleLabel = "Game Option Settings")]
        public bool allowCancel = false;

        /// <summary>
        ///     The item ID the schematic should continue with if the box is canceled.
        /// </summary>
        [EditorInfo(hide = true)]
        [EditorLayout("allowCancel", true, endCheckGroup = true, setDefault = true, defaultValue = -1)]
        public int cancelNext = -1;

        [EditorArray(false, "Add Game Option", "Adds a game option to this dialogue.", "", "Remove", "Removes this game option from the dialogue.", "", isMove = true, isCopy = true, noRemoveCount = 1, foldout = true, foldoutText = new string[] { "Game Option", "Define the game option or variable that will be used.", ""})]
        public Schematics.GameOption[] gameOption = new Schematics.GameOption[] { new Schematics.GameOption() };

        /// <summary>
        ///     The GUI box.
        /// </summary>
        private GUIBox box = null;

        /// <summary>
        ///     The current game option (might be cancel option).
        /// </summary>
        private int current = -1;

        /// <summary>
        ///     Flag if game option input was canceled.
        /// </summary>
        private bool canceled = false;

        /// <summary>
        ///     The audio source used to play the dialogue's audio.
        /// </summary>
        private AudioSource audioSource = null;

        /// <summary>
        ///     The schematic.
        /// </summary>
        private Schematics.Schematic schematic = null;

        /// <summary>
        ///     The default value inputs.
        /// </summary>
        private List<UI.BaseValueInput> valueInputs = null;

        /// <summary>
        ///     Gets the input ID.
        /// </summary>
        public int InputID
        {
            get
            {
                return (this.schematic != null ? this.schematic.InputID : Maki.Control.InputID);
            }
        }

        /// <summary>
        ///     Update method called every frame if the GUI box is active.
        /// </summary>
        /// <param name="origin">The origin GUI box.</param>
        /// <returns>Return true if the update was used.</returns>
        public bool Tick(GUIBox origin)
        {
            return false;
        }

        /// <summary>
        ///     Update method called every frame if the GUI box is not focused.
        /// </summary>
        /// <param name="origin">The origin GUI box.</param>
        /// <returns>Return true if the update was used.</returns>
        public bool UnfocusedTick(GUIBox origin)
        {
            return false;
        }

        /// <summary>
        ///     Update method called every frame if the GUI box is not controlable.
        /// </summary>
        /// <param name="origin">The origin GUI box.</param>
        /// <returns>Return true if the update was used.</returns>
        public bool NotControlableTick(GUIBox origin)
        {
            return false;
        }

        /// <summary>
        ///     Show an OK button?
        /// </summary>
        /// <param name="origin">The origin GUI box.</param>
        /// <returns>Return true if the OK button should be shown.</returns>
        public bool ShowOKButton(GUIBox origin)
        {
            for (int i = 0; i < this.gameOption.Length; i++)
            {
                if ((GameOptionType.Accept == this.gameOption[i].type) || (GameOptionType.Cancel == this.gameOption[i].type))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        ///     Show a cancel button?
        /// </summary>
        /// <param name="origin">The origin GUI box.</param>
        /// <returns>Return true if the cancel button should be shown.</returns>
        public bool ShowCancelButton(GUIBox origin)
        {
            for (int i = 0; i < this.gameOption.Length; i++)
            {
                if ((GameOptionType.Accept == this.gameOption[i].type) || (GameOptionType.Cancel == this.gameOption[i].type))
                {
                    return false;
                }
            }

            return this.allowCancel;
        }

        /// <summary>
        ///     Is the OK button active?
        /// </summary>
        /// <param name="origin">The origin GUI box.</param>
        /// <returns>Return true if the OK button is active.</returns>
        public bool IsOKButtonActive(GUIBox origin)
        {
            return true;
        }

        /// <summary>
        ///     Is the cancel button active?
        /// </summary>
        /// <param name="origin">The origin GUI box.</param>
        /// <returns>Return true if the cancel button is active.</returns>
        public bool IsCancelButtonActive(GUIBox origin)
        {
            return true;
        }

        /// <summary>
        ///     Show this node / dialogue with settings from editor.
        /// </summary>
        /// <param name="schematic">The schematic node that called this method (origin).</param>
        /// <param name="next">Where the node should continue after dialogue is finished.</param>
        public void Show(Schematics.Schematic schematic, int next)
        {
            this.audioSource = null;

            this.schematic = schematic;
            this.current = next;
            this.canceled = false;
            
            this.Show();
        }

        /// <summary>
        ///     Show the dialogue.
        /// </summary>
        public void Show()
        {
            if (this.useAudio)
            {
                AudioClip audioClip = this.audioClip.GetAudioClip(this.schematic);

                if (audioClip != null)
                {
                    if (this.useSpeaker && this.onSpeaker)
                    {                        
                        GameObject actorObject = this.schematic.GetFirstActorObject(this.actorID);
                        if (actorObject != null)
                        {
                            this.audioSource = actorObject.GetComponent<AudioSource>();
                        }
                    }
                    else
                    {
                        this.audioSource = Maki.Audio.SourceDialogue;
                    }
                    
                    if (this.audioSource != null)
                    {
                        float length = this.audio.PlayAudio(this.audioSource, audioClip, this.schematic);
                    }
                }
            }

            this.box = Maki.GUIBoxes.Create(this.guiBoxID);

            // create default value inputs
            this.valueInputs = new List<UI.BaseValueInput>();
            for (int i = 0; i < this.gameOption.Length; i++)
            {
                this.valueInputs.Add(this.gameOption[i].GetValueInput(this.schematic));
            }

            string nameOrTitle = "";
            int speakerIndex = (this.useSpeaker ? this.actorID : -1);
            if (this.useSpeaker && this.speakerName)
            {
                nameOrTitle = this.schematic.GetActorName(this.actorID);
            }
            else if (this.useTitle)
            {
                nameOrTitle = this.title[Maki.Game.Language].Replace("%n", (this.useSpeaker ? this.schematic.GetActorName(this.actorID) : "")).Replace("%sn", (this.useSpeaker ? this.schematic.GetActorShortName(this.actorID) : ""));
            }

            Portrait portrait = (this.useSpeaker && this.speakerPortrait ? this.schematic.GetActorPortrait(this.actorID, this.portraitType) : null);
            this.box.Content = new ValueInputContent(TextHelper.ReplaceActorSpecials(this.message[Maki.Game.Language], this.schematic, speakerIndex), nameOrTitle, this.valueInputs, this, portrait);

            if (this.useSpeaker)
            {
                if (this.speakerPortrait && this.ownPortraitPosition)
                {
                    ((DialogueContent)this.box.Content).SetPortraitPosition(this.portraitPosition);
                }

                if (this.atActorPosition)
                {
                    GameObject positionObject = this.schematic.GetFirstActorObject(this.actorID);
                    if (positionObject != null)
                    {
                        this.box.BaseOffset = this.posOff;
                        this.box.AtObject = TransformHelper.GetChildObject(this.posChildName, positionObject);
                    }
                }
            }

            this.box.InitIn();
        }

        /// <summary>
        ///     Focus was gained.
        /// </summary>
        /// <param name="origin">The origin GUI box.</param>
        public void FocusGained(GUIBox origin)
        {
        }

        /// <summary>
        ///     Focus was lost.
        /// </summary>
        /// <param name="origin">The origin GUI box.</param>
        public void FocusLost(GUIBox origin)
        {
        }

        /// <summary>
        ///     Mouse clicked outside of the box.
        /// </summary>
        /// <param name="origin">The origin GUI box.</param>
        public void OutOfBoxClick(GUIBox origin)
        {
        }

        /// <summary>
        ///     The box was closed.
        /// </summary>
        /// <param name="origin">The origin GUI box.</param>
        public void Closed(GUIBox origin)
        {
            if ((this.valueInputs != null) && !this.canceled)
            {
                for (int i = 0; i < this.gameOption.Length; i++)
                {
                    this.gameOption[i].SetNewValue(this.schematic, this.valueInputs[i]);
                }
            }

            var tmp = this.schematic;
            this.schematic = null;

            this.box = null;

            if (this.useAudio && this.stopAudio)
            {
                if (this.audioSource != null)
                {
                    this.audioSource.Stop();
                }
            }

            this.audioSource = null;

            tmp.NodeFinished(this.current);
        }

        /// <summary>
        ///     Called when the schematic was stopped while dialogue is displayed.
        /// </summary>
        public void SchematicStopped()
        {
            if (GUIBox.IsActive(this.box))
            {
                this.box.InitOut();
                this.box = null;

                if (this.schematic != null)
                {
                    var tmp = this.schematic;
                    this.schematic = null;

                    tmp.NodeFinished(this.current);
                }
            }
        }

        /// <summary>
        ///     A choice was chosen.
        /// </summary>
        /// <param name="index">The element's index.</param>
        /// <param name="origin">The origin GUI box.</param>
        public void ChoiceSelected(int index, GUIBox origin)
        {
            this.box.InitOut();
        }

        /// <summary>
        ///     The selection in a choice box changed.
        /// </summary>
        /// <param name="index">The element's index.</param>
        /// <param name="origin">The origin GUI box.</param>
        public void SelectionChanged(int index, GUIBox origin)
        {
        }

        /// <summary>
        ///     The cancel option was chosen.
        /// </summary>
        /// <param name="origin">The origin GUI box.</param>
        public void Canceled(GUIBox origin)
        {
            if (this.allowCancel)
            {
                if (this.valueInputs != null)
                {
                    for (int i = 0; i < this.valueInputs.Count; i++)
                    {
                        this.gameOption[i].ResetValue(this.schematic);
                    }

                    this.valueInputs = null;
                }

                origin.Audio.PlayCancel();

                this.current = this.cancelNext;
                this.canceled = true;
                this.box.InitOut();
            }
        }

        /// <summary>
        ///     A value input changed.
        /// </summary>
        /// <param name="index">The elemen'ts index.</param>
        /// <param name="origin">The origin GUI box.</param>
        public void ValueInputChanged(int index, GUIBox origin)
        {
            if ((this.valueInputs != null) && (index >= 0) && (index < this.gameOption.Length))
            {
                this.gameOption[index].SetNewValue(this.schematic, this.valueInputs[index]);

                if (GameOptionType.Accept == this.gameOption[index].type)
                {
                    this.box.InitOut();
                }
                else if (GameOptionType.Cancel == this.gameOption[index].type)
                {
                    for (int i = 0; i < this.valueInputs.Count; i++)
                    {
                        this.gameOption[i].ResetValue(this.schematic);
                    }

                    this.valueInputs = null;
                    this.current = this.cancelNext;
                    this.canceled = true;
                    this.box.InitOut();
                }
            }
        }

        /// <summary>
        ///     Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return (this.useSpeaker && this.speakerName ? "Actor " + this.actorID + ": " : (this.useTitle ? this.title[0] + ": " : "")) + this.message[0];
        }
    }
}
