// Stand-in for Unity's Mask and RectMask2D (UnityEngine.UI): children are seen, and hit by raycasts, only inside the masking rect transform.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[DisallowMultipleComponent]
	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour
	{
		private bool m_ShowMaskGraphic = true;

		protected Mask()
		{
		}

		public RectTransform rectTransform
		{
			get { return this.transform as RectTransform; }
		}

		public bool showMaskGraphic
		{
			get { return this.m_ShowMaskGraphic; }
			set { this.m_ShowMaskGraphic = value; }
		}

		// the graphic that gives the mask its shape
		public Graphic graphic
		{
			get { return this.GetComponent<Graphic>(); }
		}

		public virtual bool MaskEnabled()
		{
			return this.IsActive() && this.graphic != null;
		}

		public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
		{
			return !this.isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(this.rectTransform, sp, eventCamera);
		}
	}

	[DisallowMultipleComponent]
	[RequireComponent(typeof(RectTransform))]
	public class RectMask2D : UIBehaviour
	{
		protected RectMask2D()
		{
		}

		public RectTransform rectTransform
		{
			get { return this.transform as RectTransform; }
		}

		public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
		{
			return !this.isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(this.rectTransform, sp, eventCamera);
		}
	}
}
