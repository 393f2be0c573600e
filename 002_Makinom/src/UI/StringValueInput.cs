/*
 * Edits a string value as a single-line field, a password field or a multi-line area. In immediate
 * mode, ShowField draws the field on each pass and handles focus with the accept key. With the
 * component-based interface, CreateObject builds an InputField from the skin's prefab, and
 * UpdateObjectInput copies its text back into value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Makinom.UI {
	public class StringValueInput : BaseValueInput {
		public string value = "";
		public bool isPassword = false;
		public bool isTextArea = false;
		public int lines = 1;
		private float editTimestamp = 0;
		private GUIStyle style = null;

        private InputField inputField; // new UI
        private UnityEngine.Events.UnityAction<string> listener;

		public StringValueInput (string value, string fieldName, bool isPassword) {
			this.value = value;
			this.fieldName = fieldName;
			this.isPassword = isPassword;
		}

		/// <summary>
		/// This constructor always marks the input as a text area, even when it has a single line.
		/// </summary>
		public StringValueInput (string value, string fieldName, bool isPassword, int lines) {
			this.value = value;
			this.fieldName = fieldName;
			this.isPassword = isPassword;
			this.lines = lines;
			this.isTextArea = true;
		}

        /// <summary>
        /// Each height change removes the old field height from the content height and adds the new
        /// one, so the total stays in step. The prefab height is applied first and then multiplied:
        /// a prefab height of 30 with 3 lines gives 90 and adds 60 to the content height.
        /// </summary>
        public override void CreateField (GUIBox box, ref Rect textBounds, ref float contentHeight, ref float maxXPos, ref float newValueWidth) {
			base.CreateField (box, ref textBounds, ref contentHeight, ref maxXPos, ref newValueWidth);
			if (Maki.GUI.IsNewUI && box.Skins.keepTextInputHeight) {
				GameObject inputPrefab = (GameObject)box.Skins.textInputPrefab;
				if (inputPrefab != null) {
					RectTransform tr = inputPrefab.GetComponent<RectTransform> ();
					if (tr != null) {
						contentHeight -= fieldRect.height;
						fieldRect.height = tr.sizeDelta.y;
						contentHeight += fieldRect.height;
					}
				}
			}
			// make it bigger if there are more than one lines
			if (this.lines > 1) {
				contentHeight -= fieldRect.height;
				fieldRect.height *= this.lines;
				contentHeight += fieldRect.height;
			}
		}

		public override bool ShowField (GUIBox box, int index, bool selected) {
			base.ShowField (box, index, selected);
			// The style is built on the first draw and kept; the single-line style has word wrap
			// turned off.
			if (this.style == null) {
				if (this.isTextArea) {
					this.style = new GUIStyle (GUI.skin.textArea);
				} else {
					this.style = new GUIStyle (GUI.skin.textField);
					this.style.wordWrap = false;
				}

				box.Settings.textFormat.SetTextFormat (this.style);
				// make the color distinct for the TextField too (the style is set previously only for the Text labels -> overriding it)
				this.style.normal.textColor = box.Settings.textFormat.color;
			}
			string previous = this.value;
			// The field is named by its index so that it can be focused, and its focus checked,
			// below.
			GUI.SetNextControlName ("textField" + index);
			// A text area is checked before the password flag, so a text area is never masked
			// here.
			if (this.isTextArea) {
				this.value = GUI.TextArea (fieldRect, this.value, this.style);
			} else if (this.isPassword) {
				this.value = GUI.PasswordField (fieldRect, this.value, '*', this.style);
			} else {
				this.value = GUI.TextField (fieldRect, this.value, this.style);
			}
			if (selected) {
				// focus
				if (box.Controls.AcceptKey.GetButton (box.Content.ControlInterface.InputID)) {
					GUI.FocusControl ("textField" + index);
					this.editTimestamp = Time.realtimeSinceStartup; 
					Event.current.Use ();
				} else if (GUI.GetNameOfFocusedControl () == "textField" + index && Event.current.type == EventType.KeyDown) {
					// Enter leaves editing only when more than 0.1 seconds have passed since
					// focusing, so the press that focused the field does not end editing at once.
					// Clearing keyboard control removes the focus.
					if (Event.current.isKey && Event.current.character == '\n' && editTimestamp + 0.1f < Time.realtimeSinceStartup) {
						// exit text edit
						box.Audio.PlayAccept ();
						GUIUtility.keyboardControl = 0;
						Event.current.Use ();
					}
				}
			}
			// Returns true when this pass changed the value.
			return previous != this.value;
		} // ShowField

        /// <summary>
        /// Toggles editing. When this object is selected, it ends editing and clears the selection;
        /// otherwise it starts editing and selects the object a frame later. It always returns
        /// true.
        /// </summary>
        public override bool OkPressed() {
            if (this.inputField != null && Maki.GUI.EventSystem != null) {
                if (Maki.GUI.EventSystem.currentSelectedGameObject == this.gameObject) {
                    this.inputField.DeactivateInputField();
                    Maki.GUI.EventSystem.SetSelectedGameObject(null);
                } else {
                    this.inputField.ActivateInputField();
                    Maki.StartCoroutine(SelectInputField());
                }
            }
            return true;
        }

        private IEnumerator SelectInputField() {
            yield return null; // don't do this immediately, there is enough time after one frame to deselect any previous input (only one allowed at a time)
            if (this.gameObject != null && Maki.GUI.EventSystem != null && !Maki.GUI.EventSystem.alreadySelecting) {
                Maki.GUI.EventSystem.SetSelectedGameObject(this.gameObject);
            }
        } // SelectInputField

        /// <summary>
        /// The listener is kept in a field so that ToPool can remove the same delegate. It fires
        /// the callback with this input's index whenever editing ends.
        /// </summary>
        public override void CreateObject (int index, GUIBox box, GameObject parent, ButtonClick callback) {
			base.CreateObject (index, box, parent, callback);
			GameObject inputPrefab = (GameObject)box.Skins.textInputPrefab;
			if (inputPrefab != null) {
				this.gameObject = UIHelper.InstantiateObject (inputPrefab, "Text Input", fieldRect, parent);
				this.inputField = this.gameObject.GetComponent<InputField> ();
				if (this.inputField != null) {
                    this.listener = (string a) => {
                        if (callback != null) {
                            callback(index);
                        }
                    };
					if (this.isPassword) {
						this.inputField.contentType = InputField.ContentType.Password;
					}
					// With more than one line, Enter inserts a new line in the field.
					if (this.lines > 1) {
						this.inputField.lineType = InputField.LineType.MultiLineNewline;
					}
					this.inputField.text = this.value;
					this.inputField.onEndEdit.AddListener (this.listener); // when out of focus (button clicked also)
				}
			}
		} // CreateObject

		public override void ToPool () {
			if (this.inputField != null) {
				this.inputField.onEndEdit.RemoveListener (listener);
			}
		} // ToPool

		public override void UpdateObjectInput () {
			if (this.inputField != null) {
				this.value = this.inputField.text;
			}
		} // UpdateObjectInput
	} // StringValueInput
} // namespace Makinom.UI
