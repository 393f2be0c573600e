// Stand-in for Unity's RenderTexture (UnityEngine): a texture a camera can render into, of a width, height and depth; nothing is rendered.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		private int m_Depth;
		private bool m_Created;

		public RenderTexture()
		{
		}

		public RenderTexture(int width, int height, int depth)
		{
			this.m_Width = width;
			this.m_Height = height;
			this.m_Depth = depth;
		}

		public int depth
		{
			get { return this.m_Depth; }
			set { this.m_Depth = value; }
		}

		public bool Create()
		{
			this.m_Created = true;
			return true;
		}

		public void Release()
		{
			this.m_Created = false;
		}

		public bool IsCreated()
		{
			return this.m_Created;
		}
	}
}
