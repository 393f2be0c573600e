using System.Collections.Generic;

namespace Makinom
{
    /// <summary>
    ///     <see cref="AutoSaveSlotChoice"/> is a node which allows choosing an automatic save slot to save a game.
    /// </summary>
    public class AutoSaveSlotChoice : BaseData, IChoice, IChoiceSimple
    {
        /// <summary>
        ///     The used <see cref="GUIBox"/>.
        /// </summary>
        [EditorHelpAttribute("GUI Box", "Select the GUI box used to display the dialogue.", "")]
        [EditorInfo(DataType.GUIBox)]
        public int guiBoxID = 0;

        /// <summary>
        ///     Flag if a title will be displayed.
        /// </summary>
        [EditorHelpAttribute("Show Title", "Display a title in the name box of the used GUI box.", "")]
        [EditorInfo(separator = true, titleLabel = "Title Settings")]
        public bool useTitle = false;

        /// <summary>
        ///     The title.
        /// </summary>
        [EditorHelpAttribute("Title", "The title of the box.", "")]
        [EditorInfo(expandWidth = true)]
        [EditorArray(DataType.String)]
        [EditorLayout("useTitle", true, endCheckGroup = true, autoInit = true, autoLangSize = true)]
        public string[] title;

        /// <summary>
        ///     The dialogue's text.
        /// </summary>
        [EditorHelpAttribute("Message", "The text displayed in the dialogue.", "")]
        [EditorInfo("Message", "The text displayed in the dialogue.", "", endFoldout = true, isTextArea = true, textAreaType = 1)]
        [EditorArray(foldout = true, languageFoldout = true, dataType = DataType.String)]
        public string[] message = ArrayHelper.CreateArray<string>(Maki.Languages.Count, "");

        /// <summary>
        ///     The allow cancel.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Cancel Options")]
        [EditorHelpAttribute("Allow Cancel", "Allow canceling the auto save slot dialogue.\nCanceling will execute the 'Cancel' slot.", "")]
        public bool allowCancel = false;

        /// <summary>
        ///     Add cancel button settings.
        /// </summary>
        [EditorLayout("allowCancel", true)]
        public UI.AddCancelButton cancelButton = new UI.AddCancelButton();

        /// <summary>
        ///     The item ID the schematic should continue with if the box is canceled.
        /// </summary>
        [EditorInfo(hide = true)]
        [EditorLayout(endCheckGroup = true, setDefault = true, defaultValue = -1)]
        public int cancelNext = -1;

        /// <summary>
        ///     The GUI box.
        /// </summary>
        private GUIBox box = null;

        /// <summary>
        ///     The choice contents.
        /// </summary>
        private ChoiceContent[] choices = null;

        /// <summary>
        ///     The current slot.
        /// </summary>
        private int current = -1;

        /// <summary>
        ///     Flag if dialogue was canceled.
        /// </summary>
        private bool canceled = false;

        /// <summary>
        ///     The schematic.
        /// </summary>
        private Schematics.Schematic schematic = null;

        /// <summary>
        ///     The item ID the schematic should continue with.
        /// </summary>
        private int next = -1;

        /// <summary>
        ///     Set node data.
        ///     
        ///     Also upgrades the old 'addCancel' setting to the cancel button settings.
        /// </summary>
        /// <param name="data">The data object.</param>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            if (data.Contains<bool>("addCancel"))
            {
                bool addCancel = false;
                data.Get<bool>("addCancel", ref addCancel);
                if (addCancel)
                {
                    this.cancelButton.type = AddButtonType.Last;
                }
            }
        }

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
            return false;
        }

        /// <summary>
        ///     Show a cancel button?
        /// </summary>
        /// <param name="origin">The origin GUI box.</param>
        /// <returns>Return true if the cancel button should be shown.</returns>
        public bool ShowCancelButton(GUIBox origin)
        {
            return false;
        }

        /// <summary>
        ///     Is the OK button active?
        /// </summary>
        /// <param name="origin">The origin GUI box.</param>
        /// <returns>Return true if the OK button is active.</returns>
        public bool IsOKButtonActive(GUIBox origin)
        {
            return false;
        }

        /// <summary>
        ///     Is the cancel button active?
        /// </summary>
        /// <param name="origin">The origin GUI box.</param>
        /// <returns>Return true if the cancel button is active.</returns>
        public bool IsCancelButtonActive(GUIBox origin)
        {
            return false;
        }

        /// <summary>
        ///     Show this node / dialogue with settings from editor.
        /// </summary>
        /// <param name="schematic">The schematic node that called this method (origin).</param>
        /// <param name="next">Where the node should continue after dialogue is finished.</param>
        public void Show(Schematics.Schematic schematic, int next)
        {
            this.schematic = schematic;
            this.next = next;
            this.canceled = false;
            
            this.current = 0;

            this.Show();
        }

        /// <summary>
        ///     Show the dialogue.
        /// </summary>
        public void Show()
        {
            List<ChoiceContent> choicesList = new List<ChoiceContent>();
            Maki.SaveGame.GetAutoSaveSlotChoice(choicesList);

            if (this.allowCancel)
            {
                this.cancelButton.AddButton((ContentLayout)null, choicesList);
            }

            this.choices = choicesList.ToArray();

            this.box = Maki.GUIBoxes.Create(this.guiBoxID);
            this.box.Content = new DialogueContent(this.message[Maki.Game.Language], (this.useTitle ? this.title[Maki.Game.Language] : ""), this.choices, this, (Portrait)null);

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
            var tmp = this.schematic;

            this.schematic = null;

            this.box = null;

            if (this.canceled)
            {
                tmp.NodeFinished(this.cancelNext);
            }
            else
            {
                Maki.Game.AutoSaveSlot = (this.allowCancel && this.cancelButton.First) ? this.current - 1 : this.current;
                tmp.NodeFinished(this.next);
            }
        }

        /// <summary>
        ///     A choice was chosen.
        /// </summary>
        /// <param name="index">The element's index.</param>
        /// <param name="origin">The origin GUI box.</param>
        public void ChoiceSelected(int index, GUIBox origin)
        {
            if ((index >= 0) && (index < this.choices.Length))
            {
                this.current = index;

                if (this.allowCancel && ((this.cancelButton.First && (this.current == 0)) || (this.cancelButton.Last && (this.current == (this.choices.Length - 1)))))
                {
                    this.canceled = true;
                }
                
                this.box.InitOut();
            }
        }

        /// <summary>
        ///     The selection in a choice chest changed.
        /// </summary>
        /// <param name="index">The element's index.</param>
        /// <param name="origin">The origin GUI box.</param>
        public void SelectionChanged(int index, GUIBox origin)
        {
            if ((index >= 0) && (index < this.choices.Length))
            {
                this.current = index;
            }
        }

        /// <summary>
        ///     The cancel option was chosen.
        /// </summary>
        /// <param name="origin">The origin GUI box.</param>
        public void Canceled(GUIBox origin)
        {
            if (this.allowCancel)
            {
                origin.Audio.PlayCancel();

                this.canceled = true;
                this.box.InitOut();
            }
        }
    }
}
