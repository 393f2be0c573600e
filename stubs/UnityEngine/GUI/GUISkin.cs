// Stand-in for Unity's GUISkin (UnityEngine): the set of styles IMGUI controls use, each with plain default metrics.
using System;

namespace UnityEngine
{
	public sealed class GUISkin : ScriptableObject
	{
		private GUIStyle m_Box;
		private GUIStyle m_Button;
		private GUIStyle m_Toggle;
		private GUIStyle m_Label;
		private GUIStyle m_TextField;
		private GUIStyle m_TextArea;
		private GUIStyle m_Window;
		private GUIStyle m_HorizontalSlider;
		private GUIStyle m_HorizontalSliderThumb;
		private GUIStyle m_VerticalSlider;
		private GUIStyle m_VerticalSliderThumb;
		private GUIStyle m_HorizontalScrollbar;
		private GUIStyle m_HorizontalScrollbarThumb;
		private GUIStyle m_HorizontalScrollbarLeftButton;
		private GUIStyle m_HorizontalScrollbarRightButton;
		private GUIStyle m_VerticalScrollbar;
		private GUIStyle m_VerticalScrollbarThumb;
		private GUIStyle m_VerticalScrollbarUpButton;
		private GUIStyle m_VerticalScrollbarDownButton;
		private GUIStyle m_ScrollView;
		private GUIStyle[] m_CustomStyles = new GUIStyle[0];

		public Font font;

		/// <summary>
		/// Every built-in style is built here in code with fixed padding, a margin of 4 on each
		/// side and white text in all eight states. In Unity, a skin's styles come from its
		/// serialized asset instead.
		/// </summary>
		public GUISkin()
		{
			this.m_Box = Make("box", 4, 4, 4, 4, TextAnchor.UpperCenter, false);
			this.m_Button = Make("button", 6, 6, 3, 3, TextAnchor.MiddleCenter, false);
			this.m_Toggle = Make("toggle", 15, 0, 3, 0, TextAnchor.UpperLeft, false);
			this.m_Label = Make("label", 0, 0, 0, 0, TextAnchor.UpperLeft, true);
			this.m_TextField = Make("textfield", 3, 3, 3, 3, TextAnchor.UpperLeft, false);
			this.m_TextField.clipping = TextClipping.Clip;
			this.m_TextArea = Make("textarea", 3, 3, 3, 3, TextAnchor.UpperLeft, true);
			this.m_TextArea.clipping = TextClipping.Clip;
			this.m_Window = Make("window", 8, 8, 20, 8, TextAnchor.UpperCenter, false);
			this.m_HorizontalSlider = Fixed("horizontalslider", 0f, 12f);
			this.m_HorizontalSliderThumb = Fixed("horizontalsliderthumb", 10f, 12f);
			this.m_VerticalSlider = Fixed("verticalslider", 12f, 0f);
			this.m_VerticalSliderThumb = Fixed("verticalsliderthumb", 12f, 10f);
			this.m_HorizontalScrollbar = Fixed("horizontalscrollbar", 0f, 15f);
			this.m_HorizontalScrollbarThumb = Fixed("horizontalscrollbarthumb", 0f, 15f);
			this.m_HorizontalScrollbarLeftButton = Fixed("horizontalscrollbarleftbutton", 0f, 0f);
			this.m_HorizontalScrollbarRightButton = Fixed("horizontalscrollbarrightbutton", 0f, 0f);
			this.m_VerticalScrollbar = Fixed("verticalscrollbar", 15f, 0f);
			this.m_VerticalScrollbarThumb = Fixed("verticalscrollbarthumb", 15f, 0f);
			this.m_VerticalScrollbarUpButton = Fixed("verticalscrollbarupbutton", 0f, 0f);
			this.m_VerticalScrollbarDownButton = Fixed("verticalscrollbardownbutton", 0f, 0f);
			this.m_ScrollView = Make("scrollview", 0, 0, 0, 0, TextAnchor.UpperLeft, false);
		}

		private static GUIStyle Make(string name, int left, int right, int top, int bottom, TextAnchor alignment, bool wordWrap)
		{
			GUIStyle style = new GUIStyle();
			style.name = name;
			style.padding = new RectOffset(left, right, top, bottom);
			style.margin = new RectOffset(4, 4, 4, 4);
			style.alignment = alignment;
			style.wordWrap = wordWrap;
			style.normal.textColor = Color.white;
			style.hover.textColor = Color.white;
			style.active.textColor = Color.white;
			style.focused.textColor = Color.white;
			style.onNormal.textColor = Color.white;
			style.onHover.textColor = Color.white;
			style.onActive.textColor = Color.white;
			style.onFocused.textColor = Color.white;
			return style;
		}

		private static GUIStyle Fixed(string name, float width, float height)
		{
			GUIStyle style = new GUIStyle();
			style.name = name;
			style.fixedWidth = width;
			style.fixedHeight = height;
			style.stretchWidth = width == 0f;
			return style;
		}

		public GUIStyle box { get { return this.m_Box; } set { this.m_Box = value; } }
		public GUIStyle button { get { return this.m_Button; } set { this.m_Button = value; } }
		public GUIStyle toggle { get { return this.m_Toggle; } set { this.m_Toggle = value; } }
		public GUIStyle label { get { return this.m_Label; } set { this.m_Label = value; } }
		public GUIStyle textField { get { return this.m_TextField; } set { this.m_TextField = value; } }
		public GUIStyle textArea { get { return this.m_TextArea; } set { this.m_TextArea = value; } }
		public GUIStyle window { get { return this.m_Window; } set { this.m_Window = value; } }
		public GUIStyle horizontalSlider { get { return this.m_HorizontalSlider; } set { this.m_HorizontalSlider = value; } }
		public GUIStyle horizontalSliderThumb { get { return this.m_HorizontalSliderThumb; } set { this.m_HorizontalSliderThumb = value; } }
		public GUIStyle verticalSlider { get { return this.m_VerticalSlider; } set { this.m_VerticalSlider = value; } }
		public GUIStyle verticalSliderThumb { get { return this.m_VerticalSliderThumb; } set { this.m_VerticalSliderThumb = value; } }
		public GUIStyle horizontalScrollbar { get { return this.m_HorizontalScrollbar; } set { this.m_HorizontalScrollbar = value; } }
		public GUIStyle horizontalScrollbarThumb { get { return this.m_HorizontalScrollbarThumb; } set { this.m_HorizontalScrollbarThumb = value; } }
		public GUIStyle horizontalScrollbarLeftButton { get { return this.m_HorizontalScrollbarLeftButton; } set { this.m_HorizontalScrollbarLeftButton = value; } }
		public GUIStyle horizontalScrollbarRightButton { get { return this.m_HorizontalScrollbarRightButton; } set { this.m_HorizontalScrollbarRightButton = value; } }
		public GUIStyle verticalScrollbar { get { return this.m_VerticalScrollbar; } set { this.m_VerticalScrollbar = value; } }
		public GUIStyle verticalScrollbarThumb { get { return this.m_VerticalScrollbarThumb; } set { this.m_VerticalScrollbarThumb = value; } }
		public GUIStyle verticalScrollbarUpButton { get { return this.m_VerticalScrollbarUpButton; } set { this.m_VerticalScrollbarUpButton = value; } }
		public GUIStyle verticalScrollbarDownButton { get { return this.m_VerticalScrollbarDownButton; } set { this.m_VerticalScrollbarDownButton = value; } }
		public GUIStyle scrollView { get { return this.m_ScrollView; } set { this.m_ScrollView = value; } }

		public GUIStyle[] customStyles
		{
			get { return this.m_CustomStyles; }
			set { this.m_CustomStyles = value ?? new GUIStyle[0]; }
		}

		private GUIStyle[] BuiltIn()
		{
			return new GUIStyle[]
			{
				this.m_Box, this.m_Button, this.m_Toggle, this.m_Label, this.m_TextField, this.m_TextArea, this.m_Window,
				this.m_HorizontalSlider, this.m_HorizontalSliderThumb, this.m_VerticalSlider, this.m_VerticalSliderThumb,
				this.m_HorizontalScrollbar, this.m_HorizontalScrollbarThumb, this.m_HorizontalScrollbarLeftButton, this.m_HorizontalScrollbarRightButton,
				this.m_VerticalScrollbar, this.m_VerticalScrollbarThumb, this.m_VerticalScrollbarUpButton, this.m_VerticalScrollbarDownButton,
				this.m_ScrollView
			};
		}

		// the style of that name (case ignored), or null
		public GUIStyle FindStyle(string styleName)
		{
			if(string.IsNullOrEmpty(styleName))
			{
				return null;
			}
			GUIStyle[] builtIn = this.BuiltIn();
			for(int i = 0; i < builtIn.Length; i++)
			{
				if(builtIn[i] != null && string.Equals(builtIn[i].name, styleName, StringComparison.OrdinalIgnoreCase))
				{
					return builtIn[i];
				}
			}
			for(int i = 0; i < this.m_CustomStyles.Length; i++)
			{
				if(this.m_CustomStyles[i] != null && string.Equals(this.m_CustomStyles[i].name, styleName, StringComparison.OrdinalIgnoreCase))
				{
					return this.m_CustomStyles[i];
				}
			}
			return null;
		}

		// the style of that name; a warning and an empty style when the skin has none
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style = this.FindStyle(styleName);
			if(style == null)
			{
				Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + this.name + "'");
				// A name the skin lacks yields a new style of that name, created on each call and
				// not shared. Unity returns the shared GUIStyle.none instead.
				style = new GUIStyle();
				style.name = styleName;
			}
			return style;
		}
	}
}
