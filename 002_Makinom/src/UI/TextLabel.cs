/*
 * Draws a string as a label with an optional drop shadow, either in immediate mode or as a
 * component-based text object. The shadow uses a second rectangle moved by the format's shadow
 * offset, and every move and resize updates both rectangles and any created RectTransform. Styles
 * are built from the format on the first draw and then reused.
 */
using UnityEngine;
using UnityEngine.UI;
using Makinom.Behaviours;

namespace Makinom.UI {
	public class TextLabel : BaseLabel {
		public string text;
		public Rect shadowBounds;
		private TextFormat textFormat;
		private GUIStyle textStyle;
		private GUIStyle shadowStyle;

		public TextLabel (string t, Rect b, TextFormat textFormat) {
			text = t;
			bounds = b;
			this.textFormat = textFormat;
			this.textStyle = null;
			this.shadowStyle = null;
			// The shadow rectangle is the text rectangle moved by the shadow offset: bounds at
			// (100, 50) with an offset of (2, 2) put the shadow at (102, 52), with the same size.
			this.shadowBounds = new Rect (bounds.x + this.textFormat.shadowOffset.x, bounds.y + this.textFormat.shadowOffset.y, bounds.width, bounds.height);
		}
		
		public override int Length {
			get {
				return text.Length;
			}
		}
		
		/// <summary>
		/// The style is built once and shared with Show(), so the alignment passed on the call that
		/// builds it is the one kept. Word wrap is off, so long text stays on one line.
		/// </summary>
		public virtual void Show (TextAnchor alignment) {
			if (this.textStyle == null) {
				this.textStyle = new GUIStyle (GUI.skin.label);
				if (this.textFormat.font != null) {
					this.textStyle.font = this.textFormat.font;
				}
				this.textStyle.fontSize = this.textFormat.fontSize;
				this.textStyle.fontStyle = this.textFormat.fontStyle;
				this.textStyle.wordWrap = false;
				this.textStyle.alignment = alignment;
				this.textStyle.normal.textColor = this.textFormat.color;
				if (this.textFormat.showShadow) {
					this.shadowStyle = new GUIStyle (this.textStyle);
					this.shadowStyle.normal.textColor = this.textFormat.shadowColor;
				}
			}
			// The shadow is drawn first so the text lands on top of it.
			if (this.textFormat.showShadow) {
				GUI.Label (this.shadowBounds, text, this.shadowStyle);
			}
			GUI.Label (bounds, text, this.textStyle);
		}
		
		public override void Show () {
			if (this.textStyle == null) {
				this.textStyle = new GUIStyle (GUI.skin.label);
				if (this.textFormat.font != null) {
					this.textStyle.font = this.textFormat.font;
				}
				this.textStyle.fontSize = this.textFormat.fontSize;
				this.textStyle.fontStyle = this.textFormat.fontStyle;
				this.textStyle.wordWrap = false;
				this.textStyle.normal.textColor = this.textFormat.color;
				if (this.textFormat.showShadow) {
					this.shadowStyle = new GUIStyle (this.textStyle);
					this.shadowStyle.normal.textColor = this.textFormat.shadowColor;
				}
			}
			if (this.textFormat.showShadow) {
				GUI.Label (this.shadowBounds, text, this.shadowStyle);
			}
			GUI.Label (bounds, text, this.textStyle);
		}

		/// <summary>
		/// Draws only the first length characters by swapping the text for a substring and then
		/// restoring it. Length must lie between 0 and the text length, or Substring throws.
		/// </summary>
		public override void Show (int length) {
			string previous = text;
			text = text.Substring (0, length);
			Show ();
			text = previous;
		}
        
        /// <summary>
        /// Both rectangles are offset for this draw only and restored afterwards.
        /// </summary>
        public override void ShowAt (Vector2 position) {
			bounds.x += position.x;
			bounds.y += position.y;
			shadowBounds.x += position.x;
			shadowBounds.y += position.y;
			Show ();
			bounds.x -= position.x;
			bounds.y -= position.y;
			shadowBounds.x -= position.x;
			shadowBounds.y -= position.y;
		}

		public override void ChangeX (float add) {
			bounds.x += add;
			shadowBounds.x += add;
			if (this.rectTransform != null) {
				this.rectTransform.anchoredPosition += new Vector2 (add, 0);
			}
		} // ChangeX

		public override void ChangeY (float add) {
			bounds.y += add;
			shadowBounds.y += add;
			if (this.rectTransform != null) {
				this.rectTransform.anchoredPosition += new Vector2 (0, -add);
			}
		} // ChangeY

		/// <summary>
		/// Keeps the bounds, the shadow rectangle and the component's size delta equal; nothing
		/// changes while allowResize is off.
		/// </summary>
		public override void SetSize (float width, float height) {
			if (this.allowResize) {
				bounds.width = width;
				bounds.height = height;
				shadowBounds.width = width;
				shadowBounds.height = height;
				if (this.rectTransform != null) {
					this.rectTransform.sizeDelta = new Vector2 (width, height);
				}
			}
		}

		public override void SetHeight (float height) {
			if (this.allowResize) {
				bounds.height = height;
				shadowBounds.height = height;
				if (this.rectTransform != null) {
					this.rectTransform.sizeDelta = new Vector2 (this.rectTransform.sizeDelta.x, height);
				}
			}
		}

		/// <summary>
		/// The created object keeps the no-flash component only when addNoFlash is set. It is
		/// registered with the box through the regular add call or the unregister variant,
		/// depending on poolUnregister.
		/// </summary>
		public override void CreateObject (GUIBox box, GameObject parent, bool addNoFlash, bool poolUnregister) {
			GameObject textObject = UIHelper.CreateText (text, bounds, textFormat, parent);
			if (textObject != null) {
				this.rectTransform = textObject.GetComponent<RectTransform> ();
				if (this.rectTransform != null) {
                    var noFlash = this.rectTransform.gameObject.GetComponent<NoFlashComponent> ();
					if (addNoFlash) {
						// only when it is a bound label (in multi-line text) do we add this (text is cut off)
						if (noFlash == null) {
							this.rectTransform.gameObject.AddComponent<NoFlashComponent> ();
						}
					} else if (noFlash != null) { // remove it if not needed
						GameObject.Destroy (noFlash);
					}
					if (box != null && box.uiComponent != null) {
						if (poolUnregister) {
							box.uiComponent.AddTextLabelUnregister (this.rectTransform);
						} else {
							box.uiComponent.AddTextLabel (this.rectTransform);
						}
					}
				} // if, used for other new UI elements
			}
		} // CreateObject

		/// <summary>
		/// Typing reveals text by writing a prefix into the Text component: length 3 on "Hello"
		/// shows "Hel", a negative length shows everything, and show set to false empties it. The
		/// label's own text never changes here.
		/// </summary>
		public override void NewUITyping (int length, bool show) {
			if (this.rectTransform != null) {
				Text text = this.rectTransform.GetComponent<Text> ();
				if (text != null) {
					if (show) {
						if (length < 0) { // if the length is negative, set whole string
							text.text = this.text;
						} else { // else set the length
							text.text = this.text.Substring (0, length);
						}
					} else { // don't show
						text.text = "";
					}
					
				} // if
			}
		} // NewUITyping

		public override void ReturnToPool () {
			Maki.GUI.NewUIPool.AddTextLabel (this.rectTransform);
		} // ReturnToPool
	} // TextLabel
} // Makinom.UI
