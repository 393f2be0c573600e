// Stand-in for Unity's Text (UnityEngine.UI): a UI text with font settings; its preferred size follows the stand-in's plain text metrics.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		private string m_Text = "";
		private Font m_Font;
		private int m_FontSize = 14;
		private FontStyle m_FontStyle = FontStyle.Normal;
		private TextAnchor m_Alignment = TextAnchor.UpperLeft;
		private float m_LineSpacing = 1f;
		private bool m_RichText = true;
		private bool m_BestFit;
		private int m_MinSize = 10;
		private int m_MaxSize = 40;
		private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
		private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;
		private bool m_AlignByGeometry;

		protected Text()
		{
		}

		/// <summary>
		/// Setters here only store values, while Unity's Text marks its mesh and layout dirty on a
		/// change so it is redrawn and laid out again.
		/// </summary>
		public virtual string text
		{
			get { return this.m_Text; }
			set { this.m_Text = value ?? ""; }
		}

		public Font font
		{
			get { return this.m_Font; }
			set { this.m_Font = value; }
		}

		public int fontSize
		{
			get { return this.m_FontSize; }
			set { this.m_FontSize = value; }
		}

		public FontStyle fontStyle
		{
			get { return this.m_FontStyle; }
			set { this.m_FontStyle = value; }
		}

		public TextAnchor alignment
		{
			get { return this.m_Alignment; }
			set { this.m_Alignment = value; }
		}

		public float lineSpacing
		{
			get { return this.m_LineSpacing; }
			set { this.m_LineSpacing = value; }
		}

		public bool supportRichText
		{
			get { return this.m_RichText; }
			set { this.m_RichText = value; }
		}

		public bool resizeTextForBestFit
		{
			get { return this.m_BestFit; }
			set { this.m_BestFit = value; }
		}

		public int resizeTextMinSize
		{
			get { return this.m_MinSize; }
			set { this.m_MinSize = value; }
		}

		public int resizeTextMaxSize
		{
			get { return this.m_MaxSize; }
			set { this.m_MaxSize = value; }
		}

		public HorizontalWrapMode horizontalOverflow
		{
			get { return this.m_HorizontalOverflow; }
			set { this.m_HorizontalOverflow = value; }
		}

		public VerticalWrapMode verticalOverflow
		{
			get { return this.m_VerticalOverflow; }
			set { this.m_VerticalOverflow = value; }
		}

		public bool alignByGeometry
		{
			get { return this.m_AlignByGeometry; }
			set { this.m_AlignByGeometry = value; }
		}

		private int EffectiveSize
		{
			get { return TextMetrics.EffectiveSize(this.m_FontSize, this.m_Font); }
		}

		// the width of the text on one line per hard line break
		public virtual float preferredWidth
		{
			get { return TextMetrics.Measure(this.m_Text, this.EffectiveSize, this.m_RichText, 0f, this.m_LineSpacing).x; }
		}

		// the height of the text, wrapped at the rect's width when horizontalOverflow is Wrap
		public virtual float preferredHeight
		{
			get
			{
				float wrapWidth = 0f;
				if(this.m_HorizontalOverflow == HorizontalWrapMode.Wrap && this.rectTransform != null)
				{
					wrapWidth = System.Math.Max(1f, this.rectTransform.rect.width);
				}
				return TextMetrics.Measure(this.m_Text, this.EffectiveSize, this.m_RichText, wrapWidth, this.m_LineSpacing).y;
			}
		}

		/// <summary>
		/// Always null here, while Unity's Text returns its font material's main texture when a
		/// font is set.
		/// </summary>
		public override Texture mainTexture
		{
			get { return null; }
		}
	}
}
