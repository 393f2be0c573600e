// Stand-in for Unity's SpriteRenderer (UnityEngine): a renderer of a sprite with a tint color and flips, its bounds the sprite's box.
namespace UnityEngine
{
	public sealed class SpriteRenderer : Renderer
	{
		private Sprite m_Sprite;
		private Color m_Color = Color.white;
		private bool m_FlipX;
		private bool m_FlipY;

		public Sprite sprite
		{
			get { return this.m_Sprite; }
			set { this.m_Sprite = value; }
		}

		public Color color
		{
			get { return this.m_Color; }
			set { this.m_Color = value; }
		}

		public bool flipX
		{
			get { return this.m_FlipX; }
			set { this.m_FlipX = value; }
		}

		public bool flipY
		{
			get { return this.m_FlipY; }
			set { this.m_FlipY = value; }
		}

		internal override Bounds LocalBox()
		{
			if((object)this.m_Sprite == null)
			{
				return new Bounds(Vector3.zero, Vector3.zero);
			}
			Bounds box = this.m_Sprite.bounds;
			Vector3 center = box.center;
			if(this.m_FlipX)
			{
				center.x = -center.x;
			}
			if(this.m_FlipY)
			{
				center.y = -center.y;
			}
			return new Bounds(center, box.size);
		}
	}
}
