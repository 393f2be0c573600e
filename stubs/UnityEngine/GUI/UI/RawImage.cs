// Stand-in for Unity's RawImage (UnityEngine.UI): a UI texture with the part of it (uvRect) that is shown.
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		private Texture m_Texture;
		private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

		protected RawImage()
		{
		}

		public Texture texture
		{
			get { return this.m_Texture; }
			set { this.m_Texture = value; }
		}

		public Rect uvRect
		{
			get { return this.m_UVRect; }
			set { this.m_UVRect = value; }
		}

		public override Texture mainTexture
		{
			get { return this.m_Texture; }
		}
	}
}
