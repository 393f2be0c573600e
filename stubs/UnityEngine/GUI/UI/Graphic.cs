// Stand-in for Unity's Graphic and MaskableGraphic (UnityEngine.UI): a UI element's color, material and raycast target on its rect transform.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[DisallowMultipleComponent]
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		private Color m_Color = Color.white;
		private bool m_RaycastTarget = true;
		private Material m_Material;

		protected Graphic()
		{
		}

		public virtual Color color
		{
			get { return this.m_Color; }
			set { this.m_Color = value; }
		}

		public virtual bool raycastTarget
		{
			get { return this.m_RaycastTarget; }
			set { this.m_RaycastTarget = value; }
		}

		// the material set (none: the default UI material)
		public virtual Material material
		{
			get { return this.m_Material; }
			set { this.m_Material = value; }
		}

		public virtual Texture mainTexture
		{
			get { return null; }
		}

		public RectTransform rectTransform
		{
			get { return this.transform as RectTransform; }
		}

		public CanvasRenderer canvasRenderer
		{
			get
			{
				CanvasRenderer renderer = this.GetComponent<CanvasRenderer>();
				if(renderer == null && this.gameObject != null)
				{
					renderer = this.gameObject.AddComponent<CanvasRenderer>();
				}
				return renderer;
			}
		}

		public Canvas canvas
		{
			get { return this.GetComponentInParent<Canvas>(); }
		}

		// the drawing order within the root canvas (later is on top); -1 outside a canvas
		public int depth
		{
			get
			{
				Canvas canvas = this.canvas;
				if(canvas == null)
				{
					return -1;
				}
				List<Graphic> order = new List<Graphic>();
				CollectInDrawOrder(canvas.rootCanvas.transform, order);
				return order.IndexOf(this);
			}
		}

		// the graphics under root, in drawing order: parents before children, siblings in order
		internal static void CollectInDrawOrder(Transform root, List<Graphic> order)
		{
			if(root == null || !root.gameObject.activeInHierarchy)
			{
				return;
			}
			Graphic graphic = root.GetComponent<Graphic>();
			if(graphic != null)
			{
				order.Add(graphic);
			}
			int count = root.childCount;
			for(int i = 0; i < count; i++)
			{
				CollectInDrawOrder(root.GetChild(i), order);
			}
		}

		// whether a raycast at the screen point may hit this graphic: canvas groups that block raycasts, and masks above it
		public virtual bool Raycast(Vector2 sp, Camera eventCamera)
		{
			if(!this.isActiveAndEnabled)
			{
				return false;
			}
			if(!CanvasGroup.AllowsRaycasts(this.transform))
			{
				return false;
			}
			Transform current = this.transform;
			while(current != null)
			{
				RectTransform rect = current as RectTransform;
				if(rect != null)
				{
					RectMask2D rectMask = current.GetComponent<RectMask2D>();
					if(rectMask != null && rectMask.isActiveAndEnabled && !RectTransformUtility.RectangleContainsScreenPoint(rect, sp, eventCamera))
					{
						return false;
					}
					Mask mask = current.GetComponent<Mask>();
					if(mask != null && mask.MaskEnabled() && !RectTransformUtility.RectangleContainsScreenPoint(rect, sp, eventCamera))
					{
						return false;
					}
				}
				current = current.parent;
			}
			return true;
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
		private bool m_Maskable = true;

		protected MaskableGraphic()
		{
		}

		public bool maskable
		{
			get { return this.m_Maskable; }
			set { this.m_Maskable = value; }
		}
	}
}
