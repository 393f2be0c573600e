// Stand-in for Unity's Canvas and RenderMode (UnityEngine): the root of a UI tree; in a screen space mode its rect transform covers the screen.
namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	[RequireComponent(typeof(RectTransform))]
	[DisallowMultipleComponent]
	public sealed class Canvas : Behaviour
	{
		private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
		private float m_ScaleFactor = 1f;
		private int m_SortingOrder;
		private bool m_OverrideSorting;
		private bool m_PixelPerfect;
		private float m_PlaneDistance = 100f;
		private Camera m_WorldCamera;
		private float m_ReferencePixelsPerUnit = 100f;

		public Canvas()
		{
		}

		public RenderMode renderMode
		{
			get { return this.m_RenderMode; }
			set { this.m_RenderMode = value; }
		}

		// canvas units to screen pixels for a screen space canvas
		public float scaleFactor
		{
			get { return this.m_ScaleFactor; }
			set { this.m_ScaleFactor = value > 0f ? value : 1f; }
		}

		public int sortingOrder
		{
			get { return this.m_SortingOrder; }
			set { this.m_SortingOrder = value; }
		}

		public bool overrideSorting
		{
			get { return this.m_OverrideSorting; }
			set { this.m_OverrideSorting = value; }
		}

		public bool pixelPerfect
		{
			get { return this.m_PixelPerfect; }
			set { this.m_PixelPerfect = value; }
		}

		public float planeDistance
		{
			get { return this.m_PlaneDistance; }
			set { this.m_PlaneDistance = value; }
		}

		public Camera worldCamera
		{
			get { return this.m_WorldCamera; }
			set { this.m_WorldCamera = value; }
		}

		public float referencePixelsPerUnit
		{
			get { return this.m_ReferencePixelsPerUnit; }
			set { this.m_ReferencePixelsPerUnit = value; }
		}

		// no enabled canvas above this one
		public bool isRootCanvas
		{
			get
			{
				Transform parent = this.transform != null ? this.transform.parent : null;
				while(parent != null)
				{
					Canvas above = parent.GetComponent<Canvas>();
					if(above != null && above.enabled)
					{
						return false;
					}
					parent = parent.parent;
				}
				return true;
			}
		}

		public Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				Transform parent = this.transform != null ? this.transform.parent : null;
				while(parent != null)
				{
					Canvas above = parent.GetComponent<Canvas>();
					if(above != null && above.enabled)
					{
						root = above;
					}
					parent = parent.parent;
				}
				return root;
			}
		}

		// the order among canvases: a nested canvas without its own sorting takes its root's
		internal int EffectiveSortingOrder
		{
			get { return this.m_OverrideSorting || this.isRootCanvas ? this.m_SortingOrder : this.rootCanvas.m_SortingOrder; }
		}
	}
}
