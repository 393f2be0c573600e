// Stand-in for Unity's Image (UnityEngine.UI): a UI sprite with its type, fill and aspect settings.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public enum Type
		{
			Simple = 0,
			Sliced = 1,
			Tiled = 2,
			Filled = 3
		}

		public enum FillMethod
		{
			Horizontal = 0,
			Vertical = 1,
			Radial90 = 2,
			Radial180 = 3,
			Radial360 = 4
		}

		private Sprite m_Sprite;
		private Sprite m_OverrideSprite;
		private Type m_Type = Type.Simple;
		private bool m_PreserveAspect;
		private bool m_FillCenter = true;
		private FillMethod m_FillMethod = FillMethod.Radial360;
		private float m_FillAmount = 1f;
		private bool m_FillClockwise = true;
		private int m_FillOrigin;

		protected Image()
		{
		}

		/// <summary>
		/// Setters here only store their value, while Unity's Image also marks the graphic dirty so
		/// its mesh and layout are rebuilt.
		/// </summary>
		public Sprite sprite
		{
			get { return this.m_Sprite; }
			set { this.m_Sprite = value; }
		}

		// shown instead of sprite while set
		public Sprite overrideSprite
		{
			get { return this.m_OverrideSprite != null ? this.m_OverrideSprite : this.m_Sprite; }
			set { this.m_OverrideSprite = value; }
		}

		public Type type
		{
			get { return this.m_Type; }
			set { this.m_Type = value; }
		}

		public bool preserveAspect
		{
			get { return this.m_PreserveAspect; }
			set { this.m_PreserveAspect = value; }
		}

		public bool fillCenter
		{
			get { return this.m_FillCenter; }
			set { this.m_FillCenter = value; }
		}

		public FillMethod fillMethod
		{
			get { return this.m_FillMethod; }
			set { this.m_FillMethod = value; }
		}

		public float fillAmount
		{
			get { return this.m_FillAmount; }
			set { this.m_FillAmount = Mathf.Clamp01(value); }
		}

		public bool fillClockwise
		{
			get { return this.m_FillClockwise; }
			set { this.m_FillClockwise = value; }
		}

		public int fillOrigin
		{
			get { return this.m_FillOrigin; }
			set { this.m_FillOrigin = value; }
		}
	}
}
