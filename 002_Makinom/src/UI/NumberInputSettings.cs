/*
 * Selects slider or button input for numbers and builds and draws the button variant.
 * CreateButtons creates the decrease and increase buttons, puts the step value in place of "%",
 * sizes both to one common size and places them at the left and right edges of the bounds. It
 * returns null for Slider. ShowButtons draws that array with IMGUI and returns the index pressed.
 * It reads and updates a timeout array the same length as the array, so a pressed button keeps its
 * selected skin for the cursor timeout.
 */
using System;
using UnityEngine;

namespace Makinom.UI
{
    /// <summary>
    /// Settings related to number input.
    /// </summary>
    [Serializable]
    public class NumberInputSettings : BaseData
    {
        /// <summary>
        /// Increase button.
        /// </summary>
        [EditorInfo("Increase Button", "The button used to increase the quantity.", "",
            endFoldout = true, label = "% = value change"),
        EditorLayout(nameof(type), NumberInputType.HorizontalButtons, autoInit = true)]
        public ContentButton increase;
        /// <summary>
        /// Decrease button.
        /// </summary>
        [EditorInfo("Decrease Button", "The button used to decrease the quantity.", "",
            endFoldout = true, label = "% = value change"),
        EditorLayout(endCheckGroup = true, autoInit = true)]
        public ContentButton decrease;
        /// <summary>
        /// Type for input.
        /// </summary>
        [EditorHelp("Number Input Type", "Select how number values are inputed:\n" +
            "- Slider: Using a slider.\n" +
            "- Horizontal Buttons: Using 2 buttons to increase and decrease the value." , "")]
        public NumberInputType type = NumberInputType.Slider;

        /// <summary>
        /// Is input type buttons.
        /// </summary>
        public bool IsButtons
        {
            get
            {
                return NumberInputType.HorizontalButtons == type;
            }
        }

        /// <summary>
        /// Create buttons.
        /// </summary>
        /// <param name="change">Value change.</param>
        /// <param name="box">GUI box used.</param>
        /// <param name="bounds">Position and size.</param>
        /// <param name="horizontalSize">Size of first and second button.</param>
        public ChoiceContent[] CreateButtons(int change, GUIBox box, Rect bounds, out Vector2 horizontalSize)
        {
            // The out value is set before the type check, so Slider returns null with a zero size.
            horizontalSize = Vector2.zero;

            if (NumberInputType.HorizontalButtons == type)
            {
                ChoiceContent[] button = new ChoiceContent[2];
                button[0] = decrease.GetChoiceContent();
                // The decrease button shows the negated step: change 5 turns "% = value change"
                // into "-5 = value change", and the increase button shows "5 = value change".
                button[0].Content.text = button[0].Content.text.Replace("%", (-change).ToString());
                button[1] = increase.GetChoiceContent();
                button[1].Content.text = button[1].Content.text.Replace("%", change.ToString());

                for (int i = 0; i < button.Length; i++)
                {
                    // Only a button without its own icon size takes the box's icon size.
                    if (button[i].IconSize == null)
                        button[i].IconSize = box.IconSize;

                    button[i].InitContent(bounds, box.Settings.buttonSettings, true);
                    button[i].SetToContentSize(box.Settings.buttonSettings.padding);

                    // horizontalSize is passed by reference to both buttons in turn, and its final
                    // value becomes the common width and height in the resize loop below.
                    button[i].CheckBiggestContent(ref horizontalSize);
                }

                //Resize buttons
                for (int i = 0; i < button.Length; i++)
                {
                    button[i].buttonBounds.width = horizontalSize.x;
                    button[i].buttonBounds.height = horizontalSize.y;
                }

                // Decrease sits at the left edge and increase is right-aligned: bounds x 0 and
                // width 300 with buttons 40 wide put increase at x 260.
                button[0].SetPosition(new Vector2(bounds.x, bounds.y));
                button[1].SetPosition(new Vector2(bounds.x + bounds.width - horizontalSize.x,
                    bounds.y));

                return button;
            }

            return null;
        }

        /// <summary>
        /// Create buttons.
        /// </summary>
        /// <param name="change">Value change.</param>
        /// <param name="box">GUI box used.</param>
        /// <param name="bounds">Position and size.</param>
        /// <param name="horizontalSize">Size of first and second button.</param>
        public ChoiceContent[] CreateButtons(float change, GUIBox box, Rect bounds, out Vector2 horizontalSize)
        {
            horizontalSize = Vector2.zero;

            if (NumberInputType.HorizontalButtons == type)
            {
                ChoiceContent[] button = new ChoiceContent[2];
                button[0] = decrease.GetChoiceContent();
                // The float version formats with one decimal, so change 2.5 gives "-2.5" and
                // "2.5", and 1 gives "-1.0" and "1.0".
                button[0].Content.text = button[0].Content.text.Replace("%", (-change).ToString("0.0"));
                button[1] = increase.GetChoiceContent();
                button[1].Content.text = button[1].Content.text.Replace("%", change.ToString("0.0"));

                for (int i = 0; i < button.Length; i++)
                {
                    if (button[i].IconSize == null)
                        button[i].IconSize = box.IconSize;

                    button[i].InitContent(bounds, box.Settings.buttonSettings, true);
                    button[i].SetToContentSize(box.Settings.buttonSettings.padding);

                    button[i].CheckBiggestContent(ref horizontalSize);
                }

                //Resize buttons
                for (int i = 0; i < button.Length; i++)
                {
                    button[i].buttonBounds.width = horizontalSize.x;
                    button[i].buttonBounds.height = horizontalSize.y;
                }

                button[0].SetPosition(new Vector2(bounds.x, bounds.y));
                button[1].SetPosition(new Vector2(bounds.x + bounds.width - horizontalSize.x,
                    bounds.y));

                return button;
            }

            return null;
        }

        /// <summary>
        /// Show buttons.
        /// </summary>
        /// <param name="box">GUI box used.</param>
        /// <param name="button">Buttons.</param>
        /// <param name="timeout">Selection time out.</param>
        /// <returns>Pressed button.</returns>
        public int ShowButtons(GUIBox box, ChoiceContent[] button, float[] timeout)
        {
            // -1 is returned when no button is pressed.
            int action = -1;

            for (int i = 0; i < button.Length; i++)
            {
                // The current skin is saved here and restored after the button's content is drawn,
                // so skin changes don't leak into the next button.
                GUISkin tmpSkin = GUI.skin;
                button[i].SetInactiveAlpha(box);

                if (!box.disableChoice && button[i].isButton)
                {
                    // A timeout still in the future keeps the recently pressed button on the
                    // selected skin.
                    if (timeout[i] > Time.realtimeSinceStartup)
                        button[i].SetSelectedSkin(box);
                    else
                        button[i].SetCustomSkin();
                }

                if (button[i].isButton)
                {
                    // Clicks are ignored while the box or the game is paused; with disableChoice
                    // the click is consumed but no action or timeout is set.
                    if (box.Button(button[i].buttonBounds, box.Settings.buttonSettings.showButton,
                        -1) && !box.inPause && !Maki.Game.Paused)
                    {
                        if (!box.disableChoice)
                        {
                            // The highlight time runs from the press and lasts for the configured
                            // cursor timeout.
                            timeout[i] = Time.realtimeSinceStartup +
                                Maki.GameControls.cursorTimeout;

                            action = i;
                        }
                    }
                }

                // Content is drawn inside a group at the button's bounds, so its positions are
                // relative to the button.
                GUI.BeginGroup(button[i].buttonBounds);

                button[i].ShowContent(box);

                //Set custom button skin
                GUISkin tmp = box.Skins.skin;

                if (timeout[i] > Time.realtimeSinceStartup && tmp != null)
                    GUI.skin = tmp;

                GUI.skin = tmpSkin;
                GUI.color = box.color;

                GUI.EndGroup();
            }

            // If both buttons register in one call, the later index, 1 (increase), is returned.
            return action;
        }
    }
}
