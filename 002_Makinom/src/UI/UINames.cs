/*
 * Two numeric menu fields, one for floats and one for ints, keep a value inside a min/max range
 * and let the player change it either with a slider or with a pair of step buttons, depending on
 * the NumberInputSettings. CreateField must run first: it measures the text, places the optional
 * name label, computes fieldRect and valueRect and, in button mode, builds the two buttons.
 * AlignField then moves an already laid-out field to a new column position. In the immediate-mode
 * interface ShowField draws the field and reads the value on every call. In the object-based
 * interface CreateObject builds a text object plus the buttons or a slider prefab,
 * UpdateObjectInput copies the slider value back, and ToPool detaches the slider listener.
 * HorizontalChange is the one stepping path, used by the button handlers in both modes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Makinom.UI {
    /// <summary>
    /// Float field: the value is shown with one decimal, and buttons or the arrow path step it by a
    /// fixed amount.
    /// </summary>
    public class FloatValueInput : BaseValueInput {

        /// <summary>
        /// Area where the current value text is drawn. In button mode it spans the whole field
        /// between the buttons; in slider mode it is a box at the right edge.
        /// </summary>
        private Rect valueRect;
        private TextLabel valueLabel;
        private NumberInputSettings numberInput;
        /// <summary>
        /// Two entries: index 0 steps down and index 1 steps up, matching the HorizontalChange
        /// calls and the names given in CreateObject. It is only assigned in CreateField's button
        /// branch.
        /// </summary>
        private ChoiceContent[] button;
        /// <summary>
        /// One slot per button, allocated together with the buttons and handed to ShowButtons on
        /// every draw.
        /// </summary>
        private float[] timeout;
        private Slider slider;
        private Text valueText;
        /// <summary>
        /// Kept in a field so ToPool can remove the same delegate instance that was added, because
        /// RemoveListener only matches that instance.
        /// </summary>
        private UnityAction<float> listener;

        /// <summary>
        /// The default step is a tenth of the range. For example, a range of 0..5 gives a step of
        /// 0.5, so ten steps cross the whole range.
        /// </summary>
        public FloatValueInput (float value, float minValue, float maxValue, string fieldName, NumberInputSettings numberInput) 
            : this(value,minValue,maxValue,(maxValue-minValue)/10,fieldName,numberInput) {
        }

        public float value = 0;

        private float min = 0;
        private float max = 0;
        /// <summary>
        /// Amount added or subtracted for each step in HorizontalChange.
        /// </summary>
        private float change = 1;

        /// <summary>
        /// The start value is clamped into [minValue, maxValue] before it is stored. For example,
        /// 12 with a range of 0..10 becomes 10.
        /// </summary>
        public FloatValueInput(float value, float minValue, float maxValue, float changeValue, string fieldName, NumberInputSettings numberInput) {
            
            this.value = value;
            min = minValue;
            max = maxValue;
            this.fieldName = fieldName;
            this.numberInput = numberInput;

            if (this.value<min) {
                this.value = min;
            } else if (this.value>max) {
                this.value = max;
            }

            change = changeValue;
        }

        /// <summary>
        /// Updates the range and refreshes the controls that depend on it. In button mode this
        /// reads button, so it must follow CreateField. The current value itself is left untouched.
        /// </summary>
        public void SetMinMax(float min, float max) {
            if (this.min!=min) {
                this.min = min;
            }
            if (this.max!=max) {
                this.max = max;
            }
            // A button is active only while there is room to move in its direction, so at value ==
            // min the decrease button is off.
            if (numberInput.IsButtons) {
                button[0].Active = value>this.min;
                button[1].Active = value<this.max;
            } else {
                if (slider!=null) {
                    slider.minValue = this.min;
                    slider.maxValue = this.max;
                }
            }
        }

        /// <summary>
        /// Lays out one row inside the box. contentHeight is the running y position that this row
        /// advances. maxXPos and maxValueWidth are raised to this field's x and value width if
        /// those are larger, so they end up holding the largest seen.
        /// </summary>
        public override void CreateField(GUIBox box, ref Rect textBounds, ref float contentHeight, ref float maxXPos, ref float maxValueWidth) {

            // If the constructor got no settings, the box-wide number input settings are used
            // instead.
            if (numberInput==null) {
                numberInput = box.Settings.numberInput;
            }

            // Solve field height based on Button/Label data
            float fieldHeight = 0;
            Vector2 valueTextSize = Vector2.zero;
            // valueTextSize comes from max formatted with two decimals and serves as the widest
            // value text to reserve room for. For example, a max of 100 is measured as "100.00".
            if (Maki.GUI.IsNewUI) {
                fieldHeight = UIHelper.CalculateTextSize("Field", box.Settings.textFormat).y;
                valueTextSize = UIHelper.CalculateTextSize(max.ToString("0.00"), box.Settings.textFormat);
            } else {
                // The immediate-mode path measures with a copy of the box's label style, with word
                // wrap turned off so the sizes are for a single line. Without lastSkin, both sizes
                // stay zero.
                if (box.lastSkin!=null) {
                    GUIStyle labelStyle = new GUIStyle(box.lastSkin.label);
                    labelStyle.wordWrap = false;
                    box.Settings.textFormat.SetTextFormat(labelStyle);

                    fieldHeight = labelStyle.CalcSize(new GUIContent("Field")).y;
                    valueTextSize = labelStyle.CalcSize(new GUIContent(max.ToString("0.00")));
                }
            }

            // Move content height by line spacing
            if (contentHeight>0) {
                // Rows after the first are separated by the text format's line spacing.
                contentHeight += box.Settings.textFormat.lineSpacing;
            }

            if (addEmptyLine) {
                // An empty line costs one "Field" text height plus one line spacing. This is the
                // only use of the first fieldHeight measurement, which is reset just below.
                contentHeight += fieldHeight+box.Settings.textFormat.lineSpacing;
            }

            // The name label is placed starting at this row's top.
            textBounds.y = contentHeight;
            bounds = new Rect(0,contentHeight,textBounds.width,0);

            // Solve maximum field label height
            fieldHeight = 0;

            // Calculate the bounds and field rectangle
            if (fieldName!="") {

                fieldNameContent = new MultiContent(
                    TextHelper.ReplaceSpecials(fieldName,Maki.Game.Variables),
                    null,
                    null,
                    textBounds, 
                    box.Settings.heightAdjustment,
                    box.Settings.oneline,
                    box.Settings.textFormat, 
                    box.IconSize, 
                    box.Settings.textColumns,
                    box.Settings.textColumnSpacing
                );

                // The label's height is taken as its bounds height minus textBounds.y, that is,
                // measured from this row's top.
                if(fieldHeight<fieldNameContent.bounds.height-textBounds.y) {
                    fieldHeight = fieldNameContent.bounds.height-textBounds.y;
                }

                // The field starts after the label plus spacing and leaves valueTextSize.x free at
                // the right for the value text. For example, width 300, label 100, spacing 10 and
                // value 40 give x 110 and width 150.
                fieldRect = new Rect(
                    fieldNameContent.bounds.width+box.Settings.inputFieldSpacing,
                    contentHeight,
                    textBounds.width-fieldNameContent.bounds.width-box.Settings.inputFieldSpacing-valueTextSize.x,
                    valueTextSize.y
                );

            } else {

                // Without a name, the field starts at the left edge and still reserves the value
                // width at the right.
                fieldRect = new Rect(
                    0,
                    contentHeight,
                    textBounds.width-valueTextSize.x,
                    valueTextSize.y
                );
            }

            // The row height is the taller of the label and the value text.
            if (fieldHeight<fieldRect.height) {
                fieldHeight = fieldRect.height;
            }

            if (numberInput.IsButtons) {
                // Button mode recomputes the rect without reserving the value width, because the
                // value is drawn centred inside this same span (valueRect copies it).
                fieldRect = new Rect(
                    fieldNameContent!=null ? fieldNameContent.bounds.width+box.Settings.inputFieldSpacing : 0,
                    contentHeight,
                    fieldNameContent!=null ? textBounds.width-fieldNameContent.bounds.width-box.Settings.inputFieldSpacing : textBounds.width,
                    valueTextSize.y
                );

                Vector2 textSize;
                // CreateButtons receives the step and the area, and returns the buttons plus a
                // text size that may make the row taller.
                button = numberInput.CreateButtons(change,box,fieldRect,out textSize);
                button[0].Active = value>min;
                button[1].Active = value<max;
                timeout = new float[2];

                if (fieldHeight<textSize.y) {
                    fieldHeight = textSize.y;
                }

                // The value area shares the field's position and width but takes the final row
                // height, so the centred text sits in the middle of the row.
                valueRect = new Rect(
                    fieldRect.x,
                    fieldRect.y,
                    fieldRect.width,
                    fieldHeight
                );

            } else {

                // Only slider mode reports a value width for the shared column; button mode keeps
                // its value inside the field.
                if (maxValueWidth<valueTextSize.x) {
                    maxValueWidth = valueTextSize.x;
                }

                // The value box is right-aligned to the text bounds, and the slider area ends
                // where it begins.
                valueRect = new Rect(
                    textBounds.width-valueTextSize.x,
                    contentHeight,
                    valueTextSize.x,
                    fieldHeight
                );
            }

            if (fieldNameContent!=null) {
                // Centres the label vertically in the row. For example, a row of 30 with text of
                // 20 moves the label down by 5.
                fieldNameContent.ChangePosition(0,(fieldHeight-valueTextSize.y)/2);
            }

            fieldRect.height = fieldHeight;
            // The row is now committed: contentHeight moves past it, ready for the next field.
            contentHeight += fieldHeight;

            // Placeholder text; ShowField overwrites it on every draw.
            valueLabel = new TextLabel(
                "0.0",
                valueRect,
                box.Settings.textFormat
            );

            #region NEW UI

            // With keepSliderInputHeight, the row takes the slider prefab's height, and
            // contentHeight is shifted by the difference. For example, a row of 24 and a prefab of
            // 30 add 6.
            if (Maki.GUI.IsNewUI && !numberInput.IsButtons && box.Skins.keepSliderInputHeight) {
                GameObject sliderPrefab = (GameObject)box.Skins.sliderInputPrefab;
                if (sliderPrefab!=null) {
                    RectTransform sliderRect = sliderPrefab.GetComponent<RectTransform>();
                    if (sliderRect!=null) {
                        contentHeight -= fieldRect.height;
                        fieldRect.height = sliderRect.sizeDelta.y;
                        contentHeight += fieldRect.height;
                    }
                }
            }

            #endregion

            // The outer bounds take the final row height, including any slider height override.
            bounds.height = fieldRect.height;

            // maxXPos ends up holding the rightmost field start seen across the rows using the
            // same variable.
            if (maxXPos<fieldRect.x) {
                maxXPos = fieldRect.x;
            }
        }

        /// <summary>
        /// Moves the field to the shared start position newX and, in slider mode, widens the value
        /// box to newValueWidth, keeping each right edge where it was.
        /// </summary>
        public override void AlignField (GUIBox box, float newX, float newValueWidth) {
            if (numberInput.IsButtons) {
                // For example, x 80 and newX 100 give diff -20: the field starts at 100 and is 20
                // narrower. button[0] and the value label move right by 20, while x+width stays
                // the same.
                float diff = fieldRect.x - newX;
                if (diff!=0) {
                    fieldRect.x = newX;
                    fieldRect.width += diff;
                    button[0].MoveX(-diff);
                    valueRect.x = newX;
                    valueRect.width += diff;
                    valueLabel.ChangeX(-diff);
                    valueLabel.bounds.width += diff;
                    valueLabel.shadowBounds.width += diff;
                }
            } else {
                // Slider mode lets the base class apply newX first, then trades field width for
                // value width.
                base.AlignField(box,newX,newValueWidth);
                // For example, a value width of 40 and newValueWidth of 55 give diff 15: the
                // slider shrinks by 15, and the value box moves 15 left and widens to 55, so its
                // right edge stays put.
                float diff = newValueWidth - valueRect.width;
                fieldRect.width -= diff;
                valueRect.x -= diff;
                valueRect.width = newValueWidth;
                valueLabel.ChangeX(-diff);
                valueLabel.bounds.width = newValueWidth;
                valueLabel.shadowBounds.width = newValueWidth;
            }
        }

        /// <summary>
        /// Immediate-mode draw. It returns true when the value changed during this call, through
        /// either a button or the slider.
        /// </summary>
        public override bool ShowField (GUIBox box, int index, bool selected) {
            base.ShowField(box,index,selected);

            // Snapshot taken before any input so the return can compare against it.
            float current = value;
            if (numberInput.IsButtons) {
                // ShowButtons returns the index of a button used this call; any other value leaves
                // the value alone.
                int changed = numberInput.ShowButtons(box,button,timeout);
                if (changed==0) {
                    HorizontalChange(-1);
                } else if (changed==1) {
                    HorizontalChange(1);
                }
            } else {
                // GUI.HorizontalSlider returns a value between min and max, so no clamp is needed
                // here.
                value = GUI.HorizontalSlider(fieldRect,value,min,max);
            }

            // Shown with one decimal, although CreateField reserved room for two.
            valueLabel.text = value.ToString("0.0");
            valueLabel.Show(TextAnchor.MiddleCenter);

            return current!=value;
        }

        /// <summary>
        /// Steps the value once in the direction of add and clamps it. It returns false when
        /// already at the limit in that direction, or when add is 0, and in that case no step is
        /// taken.
        /// </summary>
        public override bool HorizontalChange (int add) {
            // For example, at value == max with add 1, changed is false and the value stays.
            bool changed = add<0 && value>min || add>0 && value<max;
            if (changed) {
                value += add*change;
            }

            // Clamps an overshoot. For example, 9.8 with a step of 0.5 and max 10 becomes 10.3 and
            // then 10, and the call still returns true.
            if (value<min) {
                value = min;
            } else if (value>max) {
                value = max;
            }

            // Keeps the controls in step with the value: button states in button mode, the slider
            // position otherwise.
            if (numberInput.IsButtons) {
                button[0].Active = value>min;
                button[1].Active = value<max;
            } else {
                if (slider!=null) {
                    // Setting Slider.value raises onValueChanged when it differs, so the slider
                    // listener's callback fires as well.
                    slider.value = value;
                }
            }

            return changed;
        }

        /// <summary>
        /// Builds the object-based UI for this field at the rects computed in CreateField, so
        /// CreateField must run first.
        /// </summary>
        public override void CreateObject (int index, GUIBox box, GameObject parent, ButtonClick callback) {
            base.CreateObject(index,box,parent,callback);

            // Text object that shows the value centred in valueRect; UpdateObjectInput keeps it
            // current.
            valueText = UIHelper.CreateText(
                value.ToString("0.0"),
                valueRect,
                box.Settings.textFormat,
                parent
            ).GetComponent<Text>();

            valueText.alignment = TextAnchor.MiddleCenter;

            // Registering with uiComponent only happens when the box has one.
            if (box.uiComponent!=null) {
                box.uiComponent.AddTextLabel(valueText.rectTransform);
            }

            if (numberInput.IsButtons) {
                // One handler for both buttons: index 0 steps down and index 1 steps up, then the
                // box callback gets this field's index.
                ButtonClick onClick = new ButtonClick((int changed) => {
                    if (changed==0) HorizontalChange(-1);
                    else if (changed==1) HorizontalChange(1);
                    if (callback!=null) callback(index);
                });
                // When showButton is off, buttonPrefab is null and is passed on that way.
                GameObject buttonPrefab = box.Settings.buttonSettings.showButton ? (GameObject)box.Skins.button.prefab : null;
                button[0].CreateObject(
                    "Decrease",
                    box,
                    0,
                    false,
                    buttonPrefab,
                    box.Skins.button,
                    parent,
                    onClick
                );
                button[1].CreateObject(
                    "Increase",
                    box,
                    1,
                    false,
                    buttonPrefab,
                    box.Skins.button,
                    parent,
                    onClick
                );
                
            } else {
                GameObject sliderPrefab = (GameObject)box.Skins.sliderInputPrefab;

                if (sliderPrefab!=null) {
                    // destroyGameObject is set to false and, when the box has a uiComponent, the
                    // instance is registered through AddPrefab together with its prefab.
                    destroyGameObject = false;
                    gameObject = UIHelper.InstantiateObject(
                        sliderPrefab,
                        "Slider",
                        fieldRect,
                        parent
                    );
                    if (box.uiComponent!=null) {
                        box.uiComponent.AddPrefab(sliderPrefab,gameObject);
                    }

                    slider = gameObject.GetComponent<Slider>();
                    if (slider!=null) {
                        // The listener only forwards this field's index to the callback; the new
                        // value is read later in UpdateObjectInput.
                        listener = new UnityAction<float>((float a) => {
                            if (callback!=null) callback(index);
                        });

                        // The range is set before the value, because Slider clamps value to its
                        // current range, and the prefab's own range could cut it.
                        slider.minValue = min;
                        slider.maxValue = max;
                        slider.value = value;

                        // The listener is added after the start value is set, so setting that
                        // value does not call the callback.
                        slider.onValueChanged.AddListener(listener);
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the slider listener so that a reused slider no longer calls into this field.
        /// </summary>
        public override void ToPool () {
            if (slider!=null) {
                slider.onValueChanged.RemoveListener(listener);
            }
        }

        /// <summary>
        /// Copies the slider's value into value and refreshes the text. Without a slider, only the
        /// text is updated.
        /// </summary>
        public override void UpdateObjectInput () {
            if (slider!=null) {
                value = slider.value;
            }
            if (valueText!=null) {
                valueText.text = value.ToString("0.0");
            }
        }
    }

    /// <summary>
    /// Integer version with the same layout and flow. Differences: the step is at least 1, the
    /// slider snaps to whole numbers, and slider floats are cast to int.
    /// </summary>
    public class IntValueInput : BaseValueInput {

        private Rect valueRect;
        private TextLabel valueLabel;
        private NumberInputSettings numberInput;
        private ChoiceContent[] button;
        private float[] timeout;
        private Slider slider;
        private Text valueText;
        private UnityAction<float> listener;

        /// <summary>
        /// The default step uses integer division. For example, 0..25 gives 2, and 0..5 gives 0,
        /// which the main constructor then raises to 1.
        /// </summary>
        public IntValueInput (int value, int minValue, int maxValue, string fieldName, NumberInputSettings numberInput) 
            : this(value,minValue,maxValue,(maxValue-minValue)/10,fieldName,numberInput) {
        }

        public int value = 0;
        
        private int min = 0;
        private int max = 0;
        private int change = 1;

        public IntValueInput(int value, int minValue, int maxValue, int changeValue, string fieldName, NumberInputSettings numberInput) {
            
            this.value = value;
            min = minValue;
            max = maxValue;
            this.fieldName = fieldName;
            this.numberInput = numberInput;
           
            if (this.value<min) {
                this.value = min;
            } else if (this.value>max) {
                this.value = max;
            }

            change = changeValue;
            // A step of at least 1 makes every HorizontalChange call that moves the value move it
            // by at least one.
            if (change<1) {
                change = 1;
            }
        }

        /// <summary>
        /// Same as the float version: updates the range and controls without re-clamping value, and
        /// in button mode it needs CreateField to have run.
        /// </summary>
        public void SetMinMax(int min, int max) {
            if (this.min!=min) {
                this.min = min;
            }
            if (this.max!=max) {
                this.max = max;
            }
            if (numberInput.IsButtons) {
                button[0].Active = value>this.min;
                button[1].Active = value<this.max;
            } else {
                if (slider!=null) {
                    slider.minValue = this.min;
                    slider.maxValue = this.max;
                }
            }
        }

        /// <summary>
        /// Same layout steps as the float field. Only the placeholder text differs.
        /// </summary>
        public override void CreateField(GUIBox box, ref Rect textBounds, ref float contentHeight, ref float maxXPos, ref float maxValueWidth) {

            if (numberInput==null) {
                numberInput = box.Settings.numberInput;
            }

            // Solve field height based on Button/Label data
            float fieldHeight = 0;
            Vector2 valueTextSize = Vector2.zero;
            if (Maki.GUI.IsNewUI) {
                fieldHeight = UIHelper.CalculateTextSize("Field", box.Settings.textFormat).y;
                // Formatting an int with "0.00" adds two decimal places, for example "100.00", so
                // the reserved width is larger than the plain digits shown.
                valueTextSize = UIHelper.CalculateTextSize(max.ToString("0.00"), box.Settings.textFormat);
            } else {
                if (box.lastSkin!=null) {
                    GUIStyle labelStyle = new GUIStyle(box.lastSkin.label);
                    labelStyle.wordWrap = false;
                    box.Settings.textFormat.SetTextFormat(labelStyle);

                    fieldHeight = labelStyle.CalcSize(new GUIContent("Field")).y;
                    valueTextSize = labelStyle.CalcSize(new GUIContent(max.ToString("0.00")));
                }
            }

            // Move content height by line spacing
            if (contentHeight>0) {
                contentHeight += box.Settings.textFormat.lineSpacing;
            }

            if (addEmptyLine) {
                contentHeight += fieldHeight+box.Settings.textFormat.lineSpacing;
            }

            textBounds.y = contentHeight;
            bounds = new Rect(0,contentHeight,textBounds.width,0);

            // Solve maximum field label height
            fieldHeight = 0;

            // Calculate the bounds and field rectangle
            if (fieldName!="") {

                fieldNameContent = new MultiContent(
                    TextHelper.ReplaceSpecials(fieldName,Maki.Game.Variables),
                    null,
                    null,
                    textBounds, 
                    box.Settings.heightAdjustment,
                    box.Settings.oneline,
                    box.Settings.textFormat, 
                    box.IconSize, 
                    box.Settings.textColumns,
                    box.Settings.textColumnSpacing
                );

                if(fieldHeight<fieldNameContent.bounds.height-textBounds.y) {
                    fieldHeight = fieldNameContent.bounds.height-textBounds.y;
                }

                fieldRect = new Rect(
                    fieldNameContent.bounds.width+box.Settings.inputFieldSpacing,
                    contentHeight,
                    textBounds.width-fieldNameContent.bounds.width-box.Settings.inputFieldSpacing-valueTextSize.x,
                    valueTextSize.y
                );

            } else {

                fieldRect = new Rect(
                    0,
                    contentHeight,
                    textBounds.width-valueTextSize.x,
                    valueTextSize.y
                );
            }

            if (fieldHeight<fieldRect.height) {
                fieldHeight = fieldRect.height;
            }

            if (numberInput.IsButtons) {
                fieldRect = new Rect(
                    fieldNameContent!=null ? fieldNameContent.bounds.width+box.Settings.inputFieldSpacing : 0,
                    contentHeight,
                    fieldNameContent!=null ? textBounds.width-fieldNameContent.bounds.width-box.Settings.inputFieldSpacing : textBounds.width,
                    valueTextSize.y
                );

                Vector2 textSize;
                button = numberInput.CreateButtons(change,box,fieldRect,out textSize);
                button[0].Active = value>min;
                button[1].Active = value<max;
                timeout = new float[2];

                if (fieldHeight<textSize.y) {
                    fieldHeight = textSize.y;
                }

                valueRect = new Rect(
                    fieldRect.x,
                    fieldRect.y,
                    fieldRect.width,
                    fieldHeight
                );

            } else {

                if (maxValueWidth<valueTextSize.x) {
                    maxValueWidth = valueTextSize.x;
                }

                valueRect = new Rect(
                    textBounds.width-valueTextSize.x,
                    contentHeight,
                    valueTextSize.x,
                    fieldHeight
                );
            }

            if (fieldNameContent!=null) {
                fieldNameContent.ChangePosition(0,(fieldHeight-valueTextSize.y)/2);
            }

            fieldRect.height = fieldHeight;
            contentHeight += fieldHeight;

            // Placeholder with no decimals, matching value.ToString() in ShowField.
            valueLabel = new TextLabel(
                "0",
                valueRect,
                box.Settings.textFormat
            );

            #region NEW UI

            if (Maki.GUI.IsNewUI && !numberInput.IsButtons && box.Skins.keepSliderInputHeight) {
                GameObject sliderPrefab = (GameObject)box.Skins.sliderInputPrefab;
                if (sliderPrefab!=null) {
                    RectTransform sliderRect = sliderPrefab.GetComponent<RectTransform>();
                    if (sliderRect!=null) {
                        contentHeight -= fieldRect.height;
                        fieldRect.height = sliderRect.sizeDelta.y;
                        contentHeight += fieldRect.height;
                    }
                }
            }

            #endregion

            bounds.height = fieldRect.height;

            if (maxXPos<fieldRect.x) {
                maxXPos = fieldRect.x;
            }
        }

        /// <summary>
        /// Same alignment arithmetic as the float field: in button mode the right edge stays fixed,
        /// in slider mode the value box widens leftward.
        /// </summary>
        public override void AlignField (GUIBox box, float newX, float newValueWidth) {
            if (numberInput.IsButtons) {
                float diff = fieldRect.x - newX;
                if (diff!=0) {
                    fieldRect.x = newX;
                    fieldRect.width += diff;
                    button[0].MoveX(-diff);
                    valueRect.x = newX;
                    valueRect.width += diff;
                    valueLabel.ChangeX(-diff);
                    valueLabel.bounds.width += diff;
                    valueLabel.shadowBounds.width += diff;
                }
            } else {
                base.AlignField(box,newX,newValueWidth);
                float diff = newValueWidth - valueRect.width;
                fieldRect.width -= diff;
                valueRect.x -= diff;
                valueRect.width = newValueWidth;
                valueLabel.ChangeX(-diff);
                valueLabel.bounds.width = newValueWidth;
                valueLabel.shadowBounds.width = newValueWidth;
            }
        }

        /// <summary>
        /// Immediate-mode draw. It returns true when the integer value changed during this call.
        /// </summary>
        public override bool ShowField (GUIBox box, int index, bool selected) {
            base.ShowField(box,index,selected);

            int current = value;
            if (numberInput.IsButtons) {
                int changed = numberInput.ShowButtons(box,button,timeout);
                if (changed==0) {
                    HorizontalChange(-1);
                } else if (changed==1) {
                    HorizontalChange(1);
                }
            } else {
                // The slider returns a float in [min, max], and the cast truncates toward zero.
                // For example, 3.9 becomes 3, so the result stays in range.
                value = (int)GUI.HorizontalSlider(fieldRect,value,min,max);
            }

            valueLabel.text = value.ToString();
            valueLabel.Show(TextAnchor.MiddleCenter);

            return current!=value;
        }

        public override bool HorizontalChange (int add) {
            // For example, value 9, step 3 and max 10 give 12, which the clamp below brings back
            // to 10. At value 10, the increase returns false.
            bool changed = add<0 && value>min || add>0 && value<max;
            if (changed) {
                value += add*change;
            }

            if (value<min) {
                value = min;
            } else if (value>max) {
                value = max;
            }

            if (numberInput.IsButtons) {
                button[0].Active = value>min;
                button[1].Active = value<max;
            } else {
                if (slider!=null) {
                    slider.value = value;
                }
            }

            return changed;
        }

        /// <summary>
        /// Same object building as the float field, with an integer text and a slider restricted to
        /// whole numbers.
        /// </summary>
        public override void CreateObject (int index, GUIBox box, GameObject parent, ButtonClick callback) {
            base.CreateObject(index,box,parent,callback);

            valueText = UIHelper.CreateText(
                value.ToString(),
                valueRect,
                box.Settings.textFormat,
                parent
            ).GetComponent<Text>();

            valueText.alignment = TextAnchor.MiddleCenter;

            if (box.uiComponent!=null) {
                box.uiComponent.AddTextLabel(valueText.rectTransform);
            }

            if (numberInput.IsButtons) {
                ButtonClick onClick = new ButtonClick((int changed) => {
                    if (changed==0) HorizontalChange(-1);
                    else if (changed==1) HorizontalChange(1);
                    if (callback!=null) callback(index);
                });
                GameObject buttonPrefab = box.Settings.buttonSettings.showButton ? (GameObject)box.Skins.button.prefab : null;
                button[0].CreateObject(
                    "Decrease",
                    box,
                    0,
                    false,
                    buttonPrefab,
                    box.Skins.button,
                    parent,
                    onClick
                );
                button[1].CreateObject(
                    "Increase",
                    box,
                    1,
                    false,
                    buttonPrefab,
                    box.Skins.button,
                    parent,
                    onClick
                );
                
            } else {
                GameObject sliderPrefab = (GameObject)box.Skins.sliderInputPrefab;

                if (sliderPrefab!=null) {
                    destroyGameObject = false;
                    gameObject = UIHelper.InstantiateObject(
                        sliderPrefab,
                        "Slider",
                        fieldRect,
                        parent
                    );
                    if (box.uiComponent!=null) {
                        box.uiComponent.AddPrefab(sliderPrefab,gameObject);
                    }

                    slider = gameObject.GetComponent<Slider>();
                    if (slider!=null) {
                        listener = new UnityAction<float>((float a) => {
                            if (callback!=null) callback(index);
                        });

                        // wholeNumbers is set before the range and value so the slider only holds
                        // integer positions.
                        slider.wholeNumbers = true;
                        slider.minValue = min;
                        slider.maxValue = max;
                        slider.value = value;

                        slider.onValueChanged.AddListener(listener);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the same listener instance that CreateObject added.
        /// </summary>
        public override void ToPool () {
            if (slider!=null) {
                slider.onValueChanged.RemoveListener(listener);
            }
        }

        public override void UpdateObjectInput () {
            if (slider!=null) {
                // Slider values are whole numbers here, and the cast turns them into the int
                // value.
                value = (int)slider.value;
            }
            if (valueText!=null) {
                valueText.text = value.ToString();
            }
        }
    }
}
