// Stand-in for Unity's GUIStyle and GUIStyleState (UnityEngine): how an IMGUI control looks, and its size by the stand-in's plain text metrics.
using System;

namespace UnityEngine
{
	public sealed class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;

		public GUIStyleState()
		{
		}

		internal GUIStyleState Copy()
		{
			GUIStyleState copy = new GUIStyleState();
			copy.textColor = this.textColor;
			copy.background = this.background;
			return copy;
		}
	}

	public sealed class GUIStyle
	{
		private string m_Name = "";
		private GUIStyleState m_Normal = new GUIStyleState();
		private GUIStyleState m_Hover = new GUIStyleState();
		private GUIStyleState m_Active = new GUIStyleState();
		private GUIStyleState m_Focused = new GUIStyleState();
		private GUIStyleState m_OnNormal = new GUIStyleState();
		private GUIStyleState m_OnHover = new GUIStyleState();
		private GUIStyleState m_OnActive = new GUIStyleState();
		private GUIStyleState m_OnFocused = new GUIStyleState();
		private RectOffset m_Border = new RectOffset();
		private RectOffset m_Margin = new RectOffset();
		private RectOffset m_Padding = new RectOffset();
		private RectOffset m_Overflow = new RectOffset();

		public Font font;
		public int fontSize;
		public FontStyle fontStyle = FontStyle.Normal;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public bool wordWrap;
		public bool richText;
		public TextClipping clipping = TextClipping.Overflow;
		public ImagePosition imagePosition = ImagePosition.ImageLeft;
		public Vector2 contentOffset;
		public float fixedWidth;
		public float fixedHeight;
		public bool stretchWidth = true;
		public bool stretchHeight;

		private static GUIStyle s_None;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			if(other == null)
			{
				return;
			}
			this.m_Name = other.m_Name;
			this.m_Normal = other.m_Normal.Copy();
			this.m_Hover = other.m_Hover.Copy();
			this.m_Active = other.m_Active.Copy();
			this.m_Focused = other.m_Focused.Copy();
			this.m_OnNormal = other.m_OnNormal.Copy();
			this.m_OnHover = other.m_OnHover.Copy();
			this.m_OnActive = other.m_OnActive.Copy();
			this.m_OnFocused = other.m_OnFocused.Copy();
			this.m_Border = CopyOffset(other.m_Border);
			this.m_Margin = CopyOffset(other.m_Margin);
			this.m_Padding = CopyOffset(other.m_Padding);
			this.m_Overflow = CopyOffset(other.m_Overflow);
			this.font = other.font;
			this.fontSize = other.fontSize;
			this.fontStyle = other.fontStyle;
			this.alignment = other.alignment;
			this.wordWrap = other.wordWrap;
			this.richText = other.richText;
			this.clipping = other.clipping;
			this.imagePosition = other.imagePosition;
			this.contentOffset = other.contentOffset;
			this.fixedWidth = other.fixedWidth;
			this.fixedHeight = other.fixedHeight;
			this.stretchWidth = other.stretchWidth;
			this.stretchHeight = other.stretchHeight;
		}

		private static RectOffset CopyOffset(RectOffset offset)
		{
			return offset != null ? new RectOffset(offset.left, offset.right, offset.top, offset.bottom) : new RectOffset();
		}

		public static GUIStyle none
		{
			get
			{
				if(s_None == null)
				{
					s_None = new GUIStyle();
				}
				return s_None;
			}
		}

		// a style by name from the current skin, as Unity does for string arguments
		public static implicit operator GUIStyle(string str)
		{
			return GUI.skin.GetStyle(str);
		}

		public string name
		{
			get { return this.m_Name; }
			set { this.m_Name = value ?? ""; }
		}

		public GUIStyleState normal { get { return this.m_Normal; } set { this.m_Normal = value ?? new GUIStyleState(); } }
		public GUIStyleState hover { get { return this.m_Hover; } set { this.m_Hover = value ?? new GUIStyleState(); } }
		public GUIStyleState active { get { return this.m_Active; } set { this.m_Active = value ?? new GUIStyleState(); } }
		public GUIStyleState focused { get { return this.m_Focused; } set { this.m_Focused = value ?? new GUIStyleState(); } }
		public GUIStyleState onNormal { get { return this.m_OnNormal; } set { this.m_OnNormal = value ?? new GUIStyleState(); } }
		public GUIStyleState onHover { get { return this.m_OnHover; } set { this.m_OnHover = value ?? new GUIStyleState(); } }
		public GUIStyleState onActive { get { return this.m_OnActive; } set { this.m_OnActive = value ?? new GUIStyleState(); } }
		public GUIStyleState onFocused { get { return this.m_OnFocused; } set { this.m_OnFocused = value ?? new GUIStyleState(); } }

		public RectOffset border { get { return this.m_Border; } set { this.m_Border = value ?? new RectOffset(); } }
		public RectOffset margin { get { return this.m_Margin; } set { this.m_Margin = value ?? new RectOffset(); } }
		public RectOffset padding { get { return this.m_Padding; } set { this.m_Padding = value ?? new RectOffset(); } }
		public RectOffset overflow { get { return this.m_Overflow; } set { this.m_Overflow = value ?? new RectOffset(); } }

		internal int EffectiveFontSize
		{
			get { return TextMetrics.EffectiveSize(this.fontSize, (object)this.font != null ? this.font : GUI.skin.font); }
		}

		public float lineHeight
		{
			get { return TextMetrics.LineHeight(this.EffectiveFontSize); }
		}

		public bool isHeightDependantOnWidth
		{
			get { return this.fixedHeight == 0f && this.wordWrap && this.imagePosition != ImagePosition.ImageOnly; }
		}

		/// <summary>
		/// Text is sized by TextMetrics from the string and the font size, not by laying out the
		/// font's glyphs as Unity does. So lineHeight, CalcSize, CalcHeight and CalcMinMaxWidth
		/// give estimates rather than Unity's measured sizes.
		/// </summary>
		private Vector2 TextSize(GUIContent content, float wrapWidth)
		{
			string text = content != null ? content.text : "";
			int size = this.EffectiveFontSize;
			if(string.IsNullOrEmpty(text))
			{
				return new Vector2(0f, TextMetrics.LineHeight(size));
			}
			return TextMetrics.Measure(text, size, this.richText, wrapWidth, 1f);
		}

		private Vector2 ImageSize(GUIContent content)
		{
			if(content == null || (object)content.image == null || this.imagePosition == ImagePosition.TextOnly)
			{
				return Vector2.zero;
			}
			return new Vector2(content.image.width, content.image.height);
		}

		private Vector2 ContentSize(GUIContent content, float wrapWidth)
		{
			Vector2 image = this.ImageSize(content);
			bool hasImage = image.x > 0f || image.y > 0f;
			if(this.imagePosition == ImagePosition.ImageOnly)
			{
				return image;
			}
			if(hasImage && this.imagePosition == ImagePosition.ImageLeft && wrapWidth > 0f)
			{
				wrapWidth = Math.Max(1f, wrapWidth - image.x);
			}
			Vector2 text = this.TextSize(content, wrapWidth);
			if(!hasImage)
			{
				return text;
			}
			bool hasText = content != null && !string.IsNullOrEmpty(content.text);
			if(!hasText)
			{
				return image;
			}
			if(this.imagePosition == ImagePosition.ImageAbove)
			{
				return new Vector2(Math.Max(image.x, text.x), image.y + text.y);
			}
			return new Vector2(image.x + text.x, Math.Max(image.y, text.y));
		}

		// size of the content in this style, without word wrap
		public Vector2 CalcSize(GUIContent content)
		{
			Vector2 size = this.ContentSize(content, 0f);
			size.x += this.padding.horizontal;
			size.y += this.padding.vertical;
			if(this.fixedWidth != 0f)
			{
				size.x = this.fixedWidth;
			}
			if(this.fixedHeight != 0f)
			{
				size.y = this.fixedHeight;
			}
			return size;
		}

		// height of the content in this style at the given width, with word wrap when the style wraps
		public float CalcHeight(GUIContent content, float width)
		{
			if(this.fixedHeight != 0f)
			{
				return this.fixedHeight;
			}
			float wrapWidth = this.wordWrap ? Math.Max(1f, width - this.padding.horizontal) : 0f;
			return this.ContentSize(content, wrapWidth).y + this.padding.vertical;
		}

		public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
		{
			if(this.fixedWidth != 0f)
			{
				minWidth = this.fixedWidth;
				maxWidth = this.fixedWidth;
				return;
			}
			maxWidth = this.CalcSize(content).x;
			if(this.wordWrap && content != null && !string.IsNullOrEmpty(content.text))
			{
				float word = TextMetrics.LongestWord(content.text, this.EffectiveFontSize, this.richText);
				Vector2 image = this.imagePosition == ImagePosition.ImageLeft ? this.ImageSize(content) : Vector2.zero;
				minWidth = Math.Min(maxWidth, word + image.x + this.padding.horizontal);
			}
			else
			{
				minWidth = maxWidth;
			}
		}

		public override string ToString()
		{
			return "GUIStyle '" + this.m_Name + "'";
		}
	}
}
