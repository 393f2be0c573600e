// Stand-in for Unity's Texture (UnityEngine) and its wrap and filter modes: a named image of a width and height (a name in the data gives a blank 0 x 0 one).
namespace UnityEngine
{
	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1,
		Mirror = 2,
		MirrorOnce = 3
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;
		private TextureWrapMode m_WrapMode = TextureWrapMode.Repeat;
		private FilterMode m_FilterMode = FilterMode.Bilinear;

		public Texture()
		{
		}

		public virtual int width
		{
			get { return this.m_Width; }
			set { this.m_Width = value; }
		}

		public virtual int height
		{
			get { return this.m_Height; }
			set { this.m_Height = value; }
		}

		public TextureWrapMode wrapMode
		{
			get { return this.m_WrapMode; }
			set { this.m_WrapMode = value; }
		}

		public FilterMode filterMode
		{
			get { return this.m_FilterMode; }
			set { this.m_FilterMode = value; }
		}
	}
}
