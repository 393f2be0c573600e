// Stand-in for Unity's CanvasRenderer (UnityEngine): the tint, alpha and culling of a UI element's drawing.
namespace UnityEngine
{
	public sealed class CanvasRenderer : Component
	{
		private Color m_Color = Color.white;
		private bool m_Cull;

		public CanvasRenderer()
		{
		}

		public bool cull
		{
			get { return this.m_Cull; }
			set { this.m_Cull = value; }
		}

		public void SetColor(Color color)
		{
			this.m_Color = color;
		}

		public Color GetColor()
		{
			return this.m_Color;
		}

		public void SetAlpha(float alpha)
		{
			this.m_Color.a = alpha;
		}

		public float GetAlpha()
		{
			return this.m_Color.a;
		}
	}
}
