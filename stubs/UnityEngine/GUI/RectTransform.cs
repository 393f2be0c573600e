// Stand-in for Unity's RectTransform (UnityEngine): a Transform with anchors, pivot, size and anchored position; its rect follows the parent's rect, and its local position follows its anchored position.
using System;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Edge
		{
			Left = 0,
			Right = 1,
			Top = 2,
			Bottom = 3
		}

		public enum Axis
		{
			Horizontal = 0,
			Vertical = 1
		}

		private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		private Vector2 m_AnchoredPosition = Vector2.zero;
		private Vector2 m_SizeDelta = new Vector2(100f, 100f);
		private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		// the local position this rect transform last set; a different one was set from outside (position, SetParent, ...)
		private Vector3 m_PushedLocalPosition;
		private bool m_Pushed;

		internal RectTransform()
		{
		}


		/*
		============================================================================
		Values
		============================================================================
		*/
		public Vector2 anchorMin
		{
			get { return this.m_AnchorMin; }
			set { this.Sync(); this.m_AnchorMin = value; this.Changed(); }
		}

		public Vector2 anchorMax
		{
			get { return this.m_AnchorMax; }
			set { this.Sync(); this.m_AnchorMax = value; this.Changed(); }
		}

		public Vector2 pivot
		{
			get { return this.m_Pivot; }
			set { this.Sync(); this.m_Pivot = value; this.Changed(); }
		}

		// the offset of the pivot from the anchor reference point
		public Vector2 anchoredPosition
		{
			get { this.Sync(); return this.m_AnchoredPosition; }
			set { this.Sync(); this.m_AnchoredPosition = value; this.Changed(); }
		}

		public Vector3 anchoredPosition3D
		{
			get { this.Sync(); return new Vector3(this.m_AnchoredPosition.x, this.m_AnchoredPosition.y, this.localPosition.z); }
			set
			{
				this.Sync();
				this.m_AnchoredPosition = new Vector2(value.x, value.y);
				Vector3 local = this.localPosition;
				this.localPosition = new Vector3(local.x, local.y, value.z);
				this.m_PushedLocalPosition = this.localPosition;
				this.Changed();
			}
		}

		// the size beyond the anchors' rectangle (the size itself when both anchors are at the same point)
		public Vector2 sizeDelta
		{
			get { this.Sync(); return this.m_SizeDelta; }
			set { this.Sync(); this.m_SizeDelta = value; this.Changed(); }
		}

		// lower left corner relative to the lower left anchor
		public Vector2 offsetMin
		{
			get
			{
				this.Sync();
				return this.m_AnchoredPosition - Vector2.Scale(this.m_SizeDelta, this.m_Pivot);
			}
			set
			{
				this.Sync();
				Vector2 offset = value - (this.m_AnchoredPosition - Vector2.Scale(this.m_SizeDelta, this.m_Pivot));
				this.m_SizeDelta -= offset;
				this.m_AnchoredPosition += Vector2.Scale(offset, Vector2.one - this.m_Pivot);
				this.Changed();
			}
		}

		// upper right corner relative to the upper right anchor
		public Vector2 offsetMax
		{
			get
			{
				this.Sync();
				return this.m_AnchoredPosition + Vector2.Scale(this.m_SizeDelta, Vector2.one - this.m_Pivot);
			}
			set
			{
				this.Sync();
				Vector2 offset = value - (this.m_AnchoredPosition + Vector2.Scale(this.m_SizeDelta, Vector2.one - this.m_Pivot));
				this.m_SizeDelta += offset;
				this.m_AnchoredPosition += Vector2.Scale(offset, this.m_Pivot);
				this.Changed();
			}
		}

		// the rectangle in local space (relative to the pivot)
		public Rect rect
		{
			get
			{
				this.Sync();
				Vector2 size = this.Size;
				return new Rect(-this.m_Pivot.x * size.x, -this.m_Pivot.y * size.y, size.x, size.y);
			}
		}

		private Vector2 Size
		{
			get
			{
				Canvas canvas;
				if(this.DrivenByCanvas(out canvas))
				{
					float scale = canvas.scaleFactor > 0f ? canvas.scaleFactor : 1f;
					return new Vector2(Screen.width / scale, Screen.height / scale);
				}
				Vector2 parentSize = this.ParentRect.size;
				return this.m_SizeDelta + Vector2.Scale(this.m_AnchorMax - this.m_AnchorMin, parentSize);
			}
		}

		private Rect ParentRect
		{
			get
			{
				RectTransform parent = this.parent as RectTransform;
				return (object)parent != null ? parent.rect : new Rect(0f, 0f, 0f, 0f);
			}
		}

		// a root canvas in a screen space mode sizes and places its rect transform after the screen
		private bool DrivenByCanvas(out Canvas canvas)
		{
			canvas = this.GetComponent<Canvas>();
			return canvas != null && canvas.isActiveAndEnabled && canvas.isRootCanvas && canvas.renderMode != RenderMode.WorldSpace;
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			this.Sync();
			int i = (int)axis;
			Vector2 sizeDelta = this.m_SizeDelta;
			Vector2 parentSize = this.ParentRect.size;
			sizeDelta[i] = size - parentSize[i] * (this.m_AnchorMax[i] - this.m_AnchorMin[i]);
			this.m_SizeDelta = sizeDelta;
			this.Changed();
		}

		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			this.Sync();
			int axis = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
			bool end = edge == Edge.Top || edge == Edge.Right;
			float anchor = end ? 1f : 0f;
			Vector2 anchorMin = this.m_AnchorMin;
			Vector2 anchorMax = this.m_AnchorMax;
			anchorMin[axis] = anchor;
			anchorMax[axis] = anchor;
			this.m_AnchorMin = anchorMin;
			this.m_AnchorMax = anchorMax;
			Vector2 sizeDelta = this.m_SizeDelta;
			sizeDelta[axis] = size;
			this.m_SizeDelta = sizeDelta;
			Vector2 position = this.m_AnchoredPosition;
			position[axis] = end ? -inset - size * (1f - this.m_Pivot[axis]) : inset + size * this.m_Pivot[axis];
			this.m_AnchoredPosition = position;
			this.Changed();
		}


		/*
		============================================================================
		Corners
		============================================================================
		*/
		// lower left, upper left, upper right, lower right, in local space
		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			if(fourCornersArray == null || fourCornersArray.Length < 4)
			{
				Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
				return;
			}
			Rect r = this.rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}

		// lower left, upper left, upper right, lower right, in world space (for a screen space canvas: screen pixels)
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			if(fourCornersArray == null || fourCornersArray.Length < 4)
			{
				Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
				return;
			}
			this.SyncFromRoot();
			this.GetLocalCorners(fourCornersArray);
			Matrix4x4 toWorld = this.localToWorldMatrix;
			for(int i = 0; i < 4; i++)
			{
				fourCornersArray[i] = toWorld.MultiplyPoint3x4(fourCornersArray[i]);
			}
		}

		// the world corners as an axis-aligned rectangle in the x/y plane
		internal Rect WorldRect()
		{
			Vector3[] corners = new Vector3[4];
			this.GetWorldCorners(corners);
			float xMin = Math.Min(Math.Min(corners[0].x, corners[1].x), Math.Min(corners[2].x, corners[3].x));
			float xMax = Math.Max(Math.Max(corners[0].x, corners[1].x), Math.Max(corners[2].x, corners[3].x));
			float yMin = Math.Min(Math.Min(corners[0].y, corners[1].y), Math.Min(corners[2].y, corners[3].y));
			float yMax = Math.Max(Math.Max(corners[0].y, corners[1].y), Math.Max(corners[2].y, corners[3].y));
			return Rect.MinMaxRect(xMin, yMin, xMax, yMax);
		}


		/*
		============================================================================
		Keeping the local position in step
		============================================================================
		*/
		// the point of the parent's rect the anchors and pivot refer to, in the parent's local space
		private Vector2 AnchorReference()
		{
			Rect parentRect = this.ParentRect;
			float x = parentRect.xMin + parentRect.width * Mathf.LerpUnclamped(this.m_AnchorMin.x, this.m_AnchorMax.x, this.m_Pivot.x);
			float y = parentRect.yMin + parentRect.height * Mathf.LerpUnclamped(this.m_AnchorMin.y, this.m_AnchorMax.y, this.m_Pivot.y);
			return new Vector2(x, y);
		}

		// takes over a local position set from outside, then sets the local position from the anchored position
		private void Sync()
		{
			Canvas canvas;
			if(this.DrivenByCanvas(out canvas))
			{
				this.DriveByCanvas(canvas);
				return;
			}
			Vector3 local = this.localPosition;
			Vector2 reference = this.AnchorReference();
			if(!this.m_Pushed || local != this.m_PushedLocalPosition)
			{
				this.m_AnchoredPosition = new Vector2(local.x - reference.x, local.y - reference.y);
				this.m_Pushed = true;
			}
			Vector3 wanted = new Vector3(reference.x + this.m_AnchoredPosition.x, reference.y + this.m_AnchoredPosition.y, local.z);
			if(wanted != local)
			{
				this.localPosition = wanted;
			}
			this.m_PushedLocalPosition = wanted;
		}

		// a screen space root canvas: screen-sized, with its lower left corner at the screen's, scaled by the scale factor
		private void DriveByCanvas(Canvas canvas)
		{
			float scale = canvas.scaleFactor > 0f ? canvas.scaleFactor : 1f;
			Vector2 size = new Vector2(Screen.width / scale, Screen.height / scale);
			this.m_AnchorMin = Vector2.zero;
			this.m_AnchorMax = Vector2.zero;
			this.m_SizeDelta = size;
			this.m_AnchoredPosition = Vector2.Scale(size, this.m_Pivot);
			Vector3 scaleVector = new Vector3(scale, scale, scale);
			if(this.localScale != scaleVector)
			{
				this.localScale = scaleVector;
			}
			if(this.localRotation != Quaternion.identity)
			{
				this.localRotation = Quaternion.identity;
			}
			Vector3 world = new Vector3(Screen.width * this.m_Pivot.x, Screen.height * this.m_Pivot.y, 0f);
			if(this.position != world)
			{
				this.position = world;
			}
			this.m_PushedLocalPosition = this.localPosition;
			this.m_Pushed = true;
		}

		// after a change: this local position, then the children's, which refer to this rect
		private void Changed()
		{
			this.Sync();
			this.SyncChildren();
		}

		private void SyncChildren()
		{
			int count = this.childCount;
			for(int i = 0; i < count; i++)
			{
				RectTransform child = this.GetChild(i) as RectTransform;
				if((object)child != null)
				{
					child.Sync();
					child.SyncChildren();
				}
			}
		}

		// brings this and every rect transform above it in step, from the top down
		internal void SyncFromRoot()
		{
			RectTransform parent = this.parent as RectTransform;
			if((object)parent != null)
			{
				parent.SyncFromRoot();
			}
			this.Sync();
		}
	}
}
