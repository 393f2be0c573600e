// Stand-in for Unity's GUI controls (UnityEngine): each control records itself in GUI.Drawn and answers the event of the pass (queued clicks, keys and text).
using System;

namespace UnityEngine
{
	public static partial class GUI
	{
		/*
		============================================================================
		Label, Box
		============================================================================
		*/
		public static void Label(Rect position, string text) { Label(position, GUIContent.Temp(text), skin.label); }
		public static void Label(Rect position, Texture image) { Label(position, GUIContent.Temp(image), skin.label); }
		public static void Label(Rect position, GUIContent content) { Label(position, content, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, GUIContent.Temp(text), style); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, GUIContent.Temp(image), style); }

		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			Record("Label", position, content, style, 0);
		}

		public static void Box(Rect position, string text) { Box(position, GUIContent.Temp(text), skin.box); }
		public static void Box(Rect position, Texture image) { Box(position, GUIContent.Temp(image), skin.box); }
		public static void Box(Rect position, GUIContent content) { Box(position, content, skin.box); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, GUIContent.Temp(text), style); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Box(position, GUIContent.Temp(image), style); }

		public static void Box(Rect position, GUIContent content, GUIStyle style)
		{
			Record("Box", position, content, style, 0);
		}


		/*
		============================================================================
		Buttons, Toggle
		============================================================================
		*/
		public static bool Button(Rect position, string text) { return Button(position, GUIContent.Temp(text), skin.button); }
		public static bool Button(Rect position, Texture image) { return Button(position, GUIContent.Temp(image), skin.button); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, GUIContent.Temp(text), style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, GUIContent.Temp(image), style); }

		// true in the pass whose event is a queued click on it
		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			return DoButton(position, content, style, "Button");
		}

		public static bool RepeatButton(Rect position, string text) { return RepeatButton(position, GUIContent.Temp(text), skin.button); }
		public static bool RepeatButton(Rect position, Texture image) { return RepeatButton(position, GUIContent.Temp(image), skin.button); }
		public static bool RepeatButton(Rect position, GUIContent content) { return RepeatButton(position, content, skin.button); }
		public static bool RepeatButton(Rect position, string text, GUIStyle style) { return RepeatButton(position, GUIContent.Temp(text), style); }
		public static bool RepeatButton(Rect position, Texture image, GUIStyle style) { return RepeatButton(position, GUIContent.Temp(image), style); }

		public static bool RepeatButton(Rect position, GUIContent content, GUIStyle style)
		{
			// Acts like Button here and is true only in the pass of the press, unlike Unity, where
			// a repeat button stays true in every pass while it is held down over it.
			return DoButton(position, content, style, "RepeatButton");
		}

		private static bool DoButton(Rect position, GUIContent content, GUIStyle style, string kind)
		{
			int id = NewControlId();
			bool clicked = false;
			// The button counts as clicked on the mouse-down event itself, unlike Unity, where a
			// press makes it the hot control and it returns true only on the mouse-up that follows
			// while the pointer is still over it.
			if(MouseDownOn(position))
			{
				clicked = true;
				s_Changed = true;
				Event.current.Use();
			}
			DrawnItem item = Record(kind, position, content, style, id);
			item.Clicked = clicked;
			return clicked;
		}

		public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, GUIContent.Temp(text), skin.toggle); }
		public static bool Toggle(Rect position, bool value, Texture image) { return Toggle(position, value, GUIContent.Temp(image), skin.toggle); }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return Toggle(position, value, content, skin.toggle); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, GUIContent.Temp(text), style); }
		public static bool Toggle(Rect position, bool value, Texture image, GUIStyle style) { return Toggle(position, value, GUIContent.Temp(image), style); }

		// flips in the pass whose event is a queued click on it
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			int id = NewControlId();
			bool clicked = false;
			// As with Button, the value flips on the press, while Unity's toggle flips on the
			// release over it.
			if(MouseDownOn(position))
			{
				clicked = true;
				value = !value;
				s_Changed = true;
				Event.current.Use();
			}
			DrawnItem item = Record("Toggle", position, content, style, id);
			item.Clicked = clicked;
			item.On = value;
			if(value && style != null)
			{
				item.TextColor = style.onNormal.textColor;
			}
			return value;
		}


		/*
		============================================================================
		Text fields
		============================================================================
		*/
		public static string TextField(Rect position, string text) { return DoTextField(position, text, -1, skin.textField, false, '\0', "TextField"); }
		public static string TextField(Rect position, string text, int maxLength) { return DoTextField(position, text, maxLength, skin.textField, false, '\0', "TextField"); }
		public static string TextField(Rect position, string text, GUIStyle style) { return DoTextField(position, text, -1, style, false, '\0', "TextField"); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return DoTextField(position, text, maxLength, style, false, '\0', "TextField"); }

		public static string PasswordField(Rect position, string password, char maskChar) { return DoTextField(position, password, -1, skin.textField, false, maskChar, "PasswordField"); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength) { return DoTextField(position, password, maxLength, skin.textField, false, maskChar, "PasswordField"); }
		public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style) { return DoTextField(position, password, -1, style, false, maskChar, "PasswordField"); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style) { return DoTextField(position, password, maxLength, style, false, maskChar, "PasswordField"); }

		public static string TextArea(Rect position, string text) { return DoTextField(position, text, -1, skin.textArea, true, '\0', "TextArea"); }
		public static string TextArea(Rect position, string text, int maxLength) { return DoTextField(position, text, maxLength, skin.textArea, true, '\0', "TextArea"); }
		public static string TextArea(Rect position, string text, GUIStyle style) { return DoTextField(position, text, -1, style, true, '\0', "TextArea"); }
		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { return DoTextField(position, text, maxLength, style, true, '\0', "TextArea"); }

		// a click focuses the field; the focused field takes host-queued text (GUI.QueueText) and KeyDown
		// events: printable characters are added, Backspace removes the last one, Enter adds a line only
		// in a text area (a single-line field leaves the Enter event unused for the caller)
		private static string DoTextField(Rect position, string text, int maxLength, GUIStyle style, bool multiline, char maskChar, string kind)
		{
			int id = NewControlId();
			if(text == null)
			{
				text = "";
			}
			string before = text;
			Event evt = Event.current;
			bool clicked = false;
			if(MouseDownOn(position))
			{
				GUIUtility.keyboardControl = id;
				clicked = true;
				evt.Use();
			}
			bool focused = GUIUtility.keyboardControl == id;
			if(focused && s_Enabled)
			{
				if(s_QueuedText != null)
				{
					text = multiline ? s_QueuedText : s_QueuedText.Replace("\r", "").Replace("\n", "");
					s_QueuedText = null;
				}
				if(evt.type == EventType.KeyDown)
				{
					// Editing is limited to appending a character or dropping the last one; there
					// is no cursor, selection, Delete, arrow keys or clipboard, all of which
					// Unity's text fields handle.
					text = HandleKey(evt, text, multiline);
				}
			}
			if(maxLength >= 0 && text.Length > maxLength)
			{
				text = text.Substring(0, maxLength);
			}
			if(text != before)
			{
				s_Changed = true;
			}
			string shown = maskChar != '\0' ? new string(maskChar, text.Length) : text;
			DrawnItem item = Record(kind, position, new GUIContent(shown), style, id);
			item.Clicked = clicked;
			item.Focused = focused;
			if(focused && style != null)
			{
				item.TextColor = style.focused.textColor;
			}
			return text;
		}

		private static string HandleKey(Event evt, string text, bool multiline)
		{
			if(evt.keyCode == KeyCode.Backspace)
			{
				if(text.Length > 0)
				{
					text = text.Substring(0, text.Length - 1);
				}
				evt.Use();
				return text;
			}
			char c = evt.character;
			bool enter = c == '\n' || c == '\r' || evt.keyCode == KeyCode.Return || evt.keyCode == KeyCode.KeypadEnter;
			if(enter)
			{
				if(multiline)
				{
					text += "\n";
					evt.Use();
				}
				return text;
			}
			if(c != '\0' && c != '\t' && !char.IsControl(c))
			{
				text += c;
				evt.Use();
			}
			return text;
		}


		/*
		============================================================================
		Sliders, scrollbars
		============================================================================
		*/
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return HorizontalSlider(position, value, leftValue, rightValue, skin.horizontalSlider, skin.horizontalSliderThumb);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			// The thumb style is accepted but never passed on, here and in VerticalSlider, whereas
			// Unity draws and sizes the thumb with it.
			return DoSlider(position, value, leftValue, rightValue, slider, true, "HorizontalSlider");
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			return VerticalSlider(position, value, topValue, bottomValue, skin.verticalSlider, skin.verticalSliderThumb);
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb)
		{
			return DoSlider(position, value, topValue, bottomValue, slider, false, "VerticalSlider");
		}

		// the fraction along the control of the event's point, if the event presses or drags on it
		private static bool PointerFraction(int id, Rect position, bool horizontal, out float fraction, out bool clicked)
		{
			fraction = 0f;
			clicked = false;
			Event evt = Event.current;
			if(evt.type == EventType.MouseUp && GUIUtility.hotControl == id)
			{
				GUIUtility.hotControl = 0;
				evt.Use();
				return false;
			}
			bool press = evt.type == EventType.MouseDown && evt.button == 0;
			bool drag = evt.type == EventType.MouseDrag && GUIUtility.hotControl == id;
			if(!s_Enabled || !(press || drag))
			{
				return false;
			}
			Vector2 point;
			if(press)
			{
				if(!EventHits(evt, position))
				{
					return false;
				}
				GUIUtility.hotControl = id;
				clicked = true;
			}
			point = ScreenToLocal(evt.screenMousePosition);
			float along = horizontal ? (position.width > 0f ? (point.x - position.x) / position.width : 0f) : (position.height > 0f ? (point.y - position.y) / position.height : 0f);
			fraction = Mathf.Clamp01(along);
			evt.Use();
			return true;
		}

		private static float DoSlider(Rect position, float value, float start, float end, GUIStyle style, bool horizontal, string kind)
		{
			int id = NewControlId();
			float fraction;
			bool clicked;
			if(PointerFraction(id, position, horizontal, out fraction, out clicked))
			{
				float newValue = start + fraction * (end - start);
				if(newValue != value)
				{
					s_Changed = true;
				}
				value = newValue;
			}
			value = Mathf.Clamp(value, Math.Min(start, end), Math.Max(start, end));
			DrawnItem item = Record(kind, position, null, style, id);
			item.Value = value;
			item.Clicked = clicked;
			return value;
		}

		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue)
		{
			return HorizontalScrollbar(position, value, size, leftValue, rightValue, skin.horizontalScrollbar);
		}

		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue, GUIStyle style)
		{
			return DoScrollbar(position, value, size, leftValue, rightValue, style, true, "HorizontalScrollbar");
		}

		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue)
		{
			return VerticalScrollbar(position, value, size, topValue, bottomValue, skin.verticalScrollbar);
		}

		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue, GUIStyle style)
		{
			return DoScrollbar(position, value, size, topValue, bottomValue, style, false, "VerticalScrollbar");
		}

		private static float DoScrollbar(Rect position, float value, float size, float start, float end, GUIStyle style, bool horizontal, string kind)
		{
			int id = NewControlId();
			float fraction;
			bool clicked;
			if(PointerFraction(id, position, horizontal, out fraction, out clicked))
			{
				// The thumb is centred on the pointer, e.g. range 0 to 100, size 20 and a click at
				// fraction 0.5 give 50 - 10 = 40, and ClampScroll then keeps the value in 0..80;
				// Unity's scrollbar differs, with end buttons that step it and track clicks that
				// page by size.
				float newValue = start + fraction * (end - start) - size * 0.5f;
				if(newValue != value)
				{
					s_Changed = true;
				}
				value = newValue;
			}
			value = ClampScroll(value, size, start, end);
			DrawnItem item = Record(kind, position, null, style, id);
			item.Value = value;
			item.Clicked = clicked;
			return value;
		}

		private static float ClampScroll(float value, float size, float start, float end)
		{
			float min = Math.Min(start, end);
			float max = Math.Max(min, Math.Max(start, end) - size);
			return Mathf.Clamp(value, min, max);
		}


		/*
		============================================================================
		Textures
		============================================================================
		*/
		public static void DrawTexture(Rect position, Texture image)
		{
			DrawTexture(position, image, ScaleMode.StretchToFill, true, 0f);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			DrawTexture(position, image, scaleMode, true, 0f);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
			DrawTexture(position, image, scaleMode, alphaBlend, 0f);
		}

		// imageAspect 0 takes the texture's own width / height
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			if(image == null)
			{
				Debug.LogWarning("null texture passed to GUI.DrawTexture");
				return;
			}
			float aspect = imageAspect != 0f ? imageAspect : (image.height != 0 ? (float)image.width / image.height : 1f);
			float destAspect = position.height != 0f ? position.width / position.height : aspect;
			Rect drawn = position;
			Rect coords = new Rect(0f, 0f, 1f, 1f);
			if(scaleMode == ScaleMode.ScaleToFit)
			{
				if(aspect > destAspect)
				{
					float height = position.width / aspect;
					drawn = new Rect(position.x, position.y + (position.height - height) * 0.5f, position.width, height);
				}
				else
				{
					float width = position.height * aspect;
					drawn = new Rect(position.x + (position.width - width) * 0.5f, position.y, width, position.height);
				}
			}
			else if(scaleMode == ScaleMode.ScaleAndCrop)
			{
				if(aspect > destAspect)
				{
					float part = destAspect / aspect;
					coords = new Rect((1f - part) * 0.5f, 0f, part, 1f);
				}
				else if(aspect > 0f)
				{
					float part = aspect / destAspect;
					coords = new Rect(0f, (1f - part) * 0.5f, 1f, part);
				}
			}
			// alphaBlend is not recorded, while Unity uses it to choose whether the texture is
			// blended.
			DrawnItem item = Record("Texture", drawn, null, null, 0);
			item.Texture = image;
			item.TexCoords = coords;
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
		{
			DrawTextureWithTexCoords(position, image, texCoords, true);
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend)
		{
			if(image == null)
			{
				Debug.LogWarning("null texture passed to GUI.DrawTextureWithTexCoords");
				return;
			}
			DrawnItem item = Record("Texture", position, null, null, 0);
			item.Texture = image;
			item.TexCoords = texCoords;
		}


		/*
		============================================================================
		Groups, scroll views, windows
		============================================================================
		*/
		public static void BeginGroup(Rect position) { BeginGroup(position, GUIContent.none, GUIStyle.none); }
		public static void BeginGroup(Rect position, string text) { BeginGroup(position, GUIContent.Temp(text), GUIStyle.none); }
		public static void BeginGroup(Rect position, Texture image) { BeginGroup(position, GUIContent.Temp(image), GUIStyle.none); }
		public static void BeginGroup(Rect position, GUIContent content) { BeginGroup(position, content, GUIStyle.none); }
		public static void BeginGroup(Rect position, GUIStyle style) { BeginGroup(position, GUIContent.none, style); }
		public static void BeginGroup(Rect position, string text, GUIStyle style) { BeginGroup(position, GUIContent.Temp(text), style); }
		public static void BeginGroup(Rect position, Texture image, GUIStyle style) { BeginGroup(position, GUIContent.Temp(image), style); }

		// what follows is drawn relative to position.x/y and clipped to the group
		public static void BeginGroup(Rect position, GUIContent content, GUIStyle style)
		{
			bool shows = (content != null && (!string.IsNullOrEmpty(content.text) || content.image != null)) ||
				(style != null && !object.ReferenceEquals(style, GUIStyle.none));
			if(shows)
			{
				Record("Group", position, content, style, 0);
			}
			PushClip(position, position.position, false);
		}

		public static void EndGroup()
		{
			PopClip(false);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			return BeginScrollView(position, scrollPosition, viewRect, false, false, skin.horizontalScrollbar, skin.verticalScrollbar, skin.scrollView);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			return BeginScrollView(position, scrollPosition, viewRect, alwaysShowHorizontal, alwaysShowVertical, skin.horizontalScrollbar, skin.verticalScrollbar, skin.scrollView);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			return BeginScrollView(position, scrollPosition, viewRect, false, false, horizontalScrollbar, verticalScrollbar, skin.scrollView);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			return BeginScrollView(position, scrollPosition, viewRect, alwaysShowHorizontal, alwaysShowVertical, horizontalScrollbar, verticalScrollbar, skin.scrollView);
		}

		// shows the part of viewRect at scrollPosition inside position, with scrollbars where the view is larger;
		// a queued ScrollWheel event over it scrolls by 20 pixels per unit of delta; returns the clamped scroll position
		private static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background)
		{
			int id = NewControlId();
			float vWidth = verticalScrollbar != null && verticalScrollbar.fixedWidth > 0f ? verticalScrollbar.fixedWidth : 15f;
			float hHeight = horizontalScrollbar != null && horizontalScrollbar.fixedHeight > 0f ? horizontalScrollbar.fixedHeight : 15f;
			bool showV = alwaysShowVertical || viewRect.height > position.height;
			bool showH = alwaysShowHorizontal || viewRect.width > position.width - (showV ? vWidth : 0f);
			if(showH && !showV && viewRect.height > position.height - hHeight)
			{
				showV = true;
			}
			Rect clip = new Rect(position.x, position.y, position.width - (showV ? vWidth : 0f), position.height - (showH ? hHeight : 0f));

			Event evt = Event.current;
			if(s_Enabled && evt.type == EventType.ScrollWheel && EventHits(evt, clip))
			{
				scrollPosition += evt.delta * 20f;
				evt.Use();
			}
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Math.Max(0f, viewRect.width - clip.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Math.Max(0f, viewRect.height - clip.height));

			DrawnItem item = Record("ScrollView", position, null, background, id);
			item.Value = scrollPosition.y;
			if(showH)
			{
				scrollPosition.x = HorizontalScrollbar(new Rect(position.x, position.y + clip.height, clip.width, hHeight),
					scrollPosition.x, Math.Min(clip.width, viewRect.width), 0f, Math.Max(clip.width, viewRect.width), horizontalScrollbar);
			}
			if(showV)
			{
				scrollPosition.y = VerticalScrollbar(new Rect(position.x + clip.width, position.y, vWidth, clip.height),
					scrollPosition.y, Math.Min(clip.height, viewRect.height), 0f, Math.Max(clip.height, viewRect.height), verticalScrollbar);
			}
			PushClip(clip, new Vector2(clip.x - scrollPosition.x - viewRect.x, clip.y - scrollPosition.y - viewRect.y), true);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			EndScrollView(true);
		}

		public static void EndScrollView(bool handleScrollWheel)
		{
			// handleScrollWheel is ignored because the wheel is already taken in BeginScrollView,
			// unlike Unity, which scrolls on the wheel in EndScrollView and only when this is
			// true.
			PopClip(true);
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return DoWindow(id, clientRect, func, GUIContent.Temp(text), skin.window); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image) { return DoWindow(id, clientRect, func, GUIContent.Temp(image), skin.window); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return DoWindow(id, clientRect, func, content, skin.window); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return DoWindow(id, clientRect, func, GUIContent.Temp(text), style); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image, GUIStyle style) { return DoWindow(id, clientRect, func, GUIContent.Temp(image), style); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent title, GUIStyle style) { return DoWindow(id, clientRect, func, title, style); }

		// records the window and runs its function at once, inside a group at the window's rect
		// (with a GUILayout area inside the style's padding)
		private static Rect DoWindow(int id, Rect clientRect, WindowFunction func, GUIContent title, GUIStyle style)
		{
			// The window function runs at once, inside the current pass, and the rect is returned
			// unchanged; Unity instead calls window functions later in their own pass, draws
			// windows above other controls and can return a rect moved by dragging.
			DrawnItem item = Record("Window", clientRect, title, style, 0);
			item.ControlId = id;
			PushClip(clientRect, clientRect.position, false);
			RectOffset padding = style != null ? style.padding : new RectOffset();
			GUILayout.PushArea(new Rect(padding.left, padding.top, clientRect.width - padding.horizontal, clientRect.height - padding.vertical));
			try
			{
				if(func != null)
				{
					func(id);
				}
			}
			finally
			{
				GUILayout.PopArea();
				PopClip(false);
			}
			return clientRect;
		}
	}
}
