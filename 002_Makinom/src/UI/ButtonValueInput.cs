using System;
using UnityEngine;

namespace Makinom.UI
{
    /// <summary>
    /// Display a button.
    /// </summary>
    public class ButtonValueInput : BaseValueInput
    {
        /// <summary>
        /// Create a button input.
        /// </summary>
        /// <param name="fieldName">Name shown on the button.</param>
        public ButtonValueInput(string fieldName)
        {
            this.fieldName = fieldName;
        }

        /// <summary>
        /// Create fitting rect for displaying a button.
        /// </summary>
        /// <param name="box">Box for drawing.</param>
        /// <param name="textBounds">Text bounds, Y position is updated.</param>
        /// <param name="contentHeight">Current content height, updated by the button height.</param>
        /// <param name="maxXPos">Updated max x value.</param>
        /// <param name="newValueWidth">Value width.</param>
        public override void CreateField(GUIBox box, ref Rect textBounds,
            ref float contentHeight, ref float maxXPos, ref float newValueWidth)
        {
            float buttonHeight = 0;

            if (Maki.GUI.IsNewUI)
            {
                buttonHeight = UIHelper.CalculateTextSize(
                    fieldName != "" ? fieldName : "Field", box.Settings.textFormat).y;
                buttonHeight += box.Settings.buttonSettings.padding.y + box.Settings.buttonSettings.padding.w;
            }
            else if (box.lastSkin != null)
            {
                GUIStyle tmp = new GUIStyle(box.lastSkin.label);
                tmp.wordWrap = false;

                box.Settings.textFormat.SetTextFormat(tmp);

                buttonHeight = tmp.CalcSize(
                    new GUIContent(fieldName != "" ? fieldName : "Field")).y;
            }

            //Add spacing between lines
            if (contentHeight > 0)
                contentHeight += box.Settings.textFormat.lineSpacing;

            if (addEmptyLine)
                contentHeight += buttonHeight + box.Settings.textFormat.lineSpacing;

            textBounds.y = contentHeight;

            //Button location and dimension
            bounds = new Rect(0, contentHeight, textBounds.width, 0);

            //Add new button
            fieldRect = new Rect(0, contentHeight, textBounds.width, buttonHeight);

            contentHeight += fieldRect.height;

            bounds.height = fieldRect.height;

            if (maxXPos < fieldRect.x)
                maxXPos = fieldRect.x;
        }

        /// <summary>
        /// Show field.
        /// </summary>
        /// <param name="box">Box for drawing.</param>
        /// <param name="index">Field index.</param>
        /// <param name="selected">Index of selected field.</param>
        public override bool ShowField(GUIBox box, int index, bool selected)
        {
            //Show button
            return GUI.Button(fieldRect, fieldName);
        }

        /// <summary>
        /// Align field created by 'CreateField(...)' a designated position.
        /// </summary>
        /// <param name="box">Box for drawing.</param>
        /// <param name="newX">New X position.</param>
        public override void AlignField(GUIBox box, float newX, float newValueWidth) { }

        public override bool OkPressed()
        {
            return true;
        }

        public override void CreateObject(int index, GUIBox box, GameObject parent, ButtonClick callback)
        {
            base.CreateObject(index, box, parent, callback);

            ChoiceContent content = new ChoiceContent(new GUIContent(fieldName));
            content.IconSize = box.IconSize;

            content.InitContent(fieldRect, box.Settings.buttonSettings, true);

            gameObject = content.CreateObject("Button", box, index, false, box.Settings.buttonSettings.showButton ? box.Skins.button.prefab : null, box.Skins.button, 
                parent, callback);
        }
    }
}
