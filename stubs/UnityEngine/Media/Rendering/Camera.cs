// Stand-in for Unity's Camera (UnityEngine): view settings kept as set (field of view, orthographic size, clip planes, viewport rect, depth, culling mask, background, clear flags, target texture) and Unity's projection math between world, viewport and screen space.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	/// <summary>
	/// Unlike Unity's Camera, this class draws nothing. Clear flags, background color and the
	/// target texture's pixels are only stored here. The target texture is used only for its width
	/// and height.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		internal static readonly MediaList<Camera> s_All = new MediaList<Camera>();

		private float m_FieldOfView = 60f;
		private bool m_Orthographic;
		private float m_OrthographicSize = 5f;
		private float m_NearClipPlane = 0.3f;
		private float m_FarClipPlane = 1000f;
		private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
		private float m_Depth;
		private int m_CullingMask = -1;
		private Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
		private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
		private RenderTexture m_TargetTexture;
		// set by aspect, until ResetAspect
		private bool m_AspectSet;
		private float m_Aspect;

		public Camera()
		{
			s_All.Add(this);
		}

		// the first enabled camera tagged "MainCamera"
		public static Camera main
		{
			get
			{
				Camera[] cameras = s_All.Live();
				for(int i = 0; i < cameras.Length; i++)
				{
					if(cameras[i].isActiveAndEnabled && cameras[i].CompareTag("MainCamera"))
					{
						return cameras[i];
					}
				}
				return null;
			}
		}

		// the enabled cameras, by depth
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				Camera[] cameras = s_All.Live();
				for(int i = 0; i < cameras.Length; i++)
				{
					if(cameras[i].isActiveAndEnabled)
					{
						list.Add(cameras[i]);
					}
				}
				// a stable sort keeps the creation order among equal depths
				Camera[] result = list.ToArray();
				float[] keys = new float[result.Length];
				int[] order = new int[result.Length];
				for(int i = 0; i < result.Length; i++)
				{
					keys[i] = result[i].m_Depth;
					order[i] = i;
				}
				Array.Sort(order, delegate(int a, int b)
				{
					int byDepth = keys[a].CompareTo(keys[b]);
					return byDepth != 0 ? byDepth : a.CompareTo(b);
				});
				Camera[] sorted = new Camera[result.Length];
				for(int i = 0; i < order.Length; i++)
				{
					sorted[i] = result[order[i]];
				}
				return sorted;
			}
		}

		public static int allCamerasCount
		{
			get { return allCameras.Length; }
		}


		/*
		============================================================================
		Settings
		============================================================================
		*/
		public float fieldOfView
		{
			get { return this.m_FieldOfView; }
			set { this.m_FieldOfView = Mathf.Clamp(value, 0.00001f, 179f); }
		}

		public bool orthographic
		{
			get { return this.m_Orthographic; }
			set { this.m_Orthographic = value; }
		}

		public float orthographicSize
		{
			get { return this.m_OrthographicSize; }
			set { this.m_OrthographicSize = value; }
		}

		public float nearClipPlane
		{
			get { return this.m_NearClipPlane; }
			set { this.m_NearClipPlane = value; }
		}

		public float farClipPlane
		{
			get { return this.m_FarClipPlane; }
			set { this.m_FarClipPlane = value; }
		}

		public float depth
		{
			get { return this.m_Depth; }
			set { this.m_Depth = value; }
		}

		public int cullingMask
		{
			get { return this.m_CullingMask; }
			set { this.m_CullingMask = value; }
		}

		public Color backgroundColor
		{
			get { return this.m_BackgroundColor; }
			set { this.m_BackgroundColor = value; }
		}

		public CameraClearFlags clearFlags
		{
			get { return this.m_ClearFlags; }
			set { this.m_ClearFlags = value; }
		}

		public RenderTexture targetTexture
		{
			get { return this.m_TargetTexture; }
			set { this.m_TargetTexture = value; }
		}

		// the viewport in normalized coordinates (0..1 of the screen or target texture)
		public Rect rect
		{
			get { return this.m_Rect; }
			set { this.m_Rect = value; }
		}

		// the viewport in pixels
		public Rect pixelRect
		{
			get
			{
				float width = this.TargetWidth;
				float height = this.TargetHeight;
				float xMin = Mathf.Clamp01(this.m_Rect.xMin);
				float yMin = Mathf.Clamp01(this.m_Rect.yMin);
				float xMax = Mathf.Clamp01(this.m_Rect.xMax);
				float yMax = Mathf.Clamp01(this.m_Rect.yMax);
				return new Rect(xMin * width, yMin * height, Math.Max(0f, xMax - xMin) * width, Math.Max(0f, yMax - yMin) * height);
			}
			set
			{
				float width = this.TargetWidth;
				float height = this.TargetHeight;
				if(width > 0f && height > 0f)
				{
					this.m_Rect = new Rect(value.x / width, value.y / height, value.width / width, value.height / height);
				}
			}
		}

		public int pixelWidth
		{
			get { return (int)this.pixelRect.width; }
		}

		public int pixelHeight
		{
			get { return (int)this.pixelRect.height; }
		}

		// width / height of the viewport, unless set
		public float aspect
		{
			get
			{
				if(this.m_AspectSet)
				{
					return this.m_Aspect;
				}
				Rect pixels = this.pixelRect;
				return pixels.height > 0f ? pixels.width / pixels.height : 1f;
			}
			set
			{
				this.m_Aspect = value;
				this.m_AspectSet = true;
			}
		}

		public void ResetAspect()
		{
			this.m_AspectSet = false;
		}


		/*
		============================================================================
		Projection
		============================================================================
		*/
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			return this.ViewToViewport(this.WorldToView(position));
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return this.ViewToWorld(this.ViewportToView(position));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return this.ViewportToScreenPoint(this.WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return this.ViewportToWorldPoint(this.ScreenToViewportPoint(position));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect pixels = this.pixelRect;
			return new Vector3(
				pixels.width != 0f ? (position.x - pixels.x) / pixels.width : 0f,
				pixels.height != 0f ? (position.y - pixels.y) / pixels.height : 0f,
				position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect pixels = this.pixelRect;
			return new Vector3(pixels.x + position.x * pixels.width, pixels.y + position.y * pixels.height, position.z);
		}

		// from the near plane through the point: away from the camera (perspective) or along its forward axis (orthographic)
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = this.ViewToWorld(this.ViewportToView(new Vector3(position.x, position.y, this.m_NearClipPlane)));
			Vector3 direction;
			if(this.m_Orthographic)
			{
				direction = this.transform.forward;
			}
			else
			{
				Vector3 far = this.ViewToWorld(this.ViewportToView(new Vector3(position.x, position.y, 1f)));
				direction = far - this.transform.position;
			}
			return new Ray(origin, direction);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return this.ViewportPointToRay(this.ScreenToViewportPoint(position));
		}

		// the half extents of the view at distance 1 (perspective) or at any distance (orthographic)
		private float HalfHeight
		{
			get { return this.m_Orthographic ? this.m_OrthographicSize : Mathf.Tan(this.m_FieldOfView * 0.5f * Mathf.Deg2Rad); }
		}

		// camera space: x right, y up, z the distance along the view direction
		private Vector3 WorldToView(Vector3 position)
		{
			Transform t = this.transform;
			return Quaternion.Inverse(t.rotation) * (position - t.position);
		}

		private Vector3 ViewToWorld(Vector3 view)
		{
			Transform t = this.transform;
			return t.position + t.rotation * view;
		}

		private Vector3 ViewToViewport(Vector3 view)
		{
			float halfHeight = this.HalfHeight;
			float halfWidth = halfHeight * this.aspect;
			if(!this.m_Orthographic)
			{
				halfHeight *= view.z;
				halfWidth *= view.z;
			}
			return new Vector3(0.5f + 0.5f * view.x / halfWidth, 0.5f + 0.5f * view.y / halfHeight, view.z);
		}

		private Vector3 ViewportToView(Vector3 viewport)
		{
			float halfHeight = this.HalfHeight;
			float halfWidth = halfHeight * this.aspect;
			if(!this.m_Orthographic)
			{
				halfHeight *= viewport.z;
				halfWidth *= viewport.z;
			}
			return new Vector3((viewport.x - 0.5f) * 2f * halfWidth, (viewport.y - 0.5f) * 2f * halfHeight, viewport.z);
		}

		// whether the box lies (partly) inside the view frustum and on a layer the camera renders
		internal bool Sees(Bounds bounds, int layer)
		{
			if((this.m_CullingMask & (1 << layer)) == 0)
			{
				return false;
			}
			Vector3 min = bounds.min;
			Vector3 max = bounds.max;
			Vector3[] corners = new Vector3[8];
			for(int i = 0; i < 8; i++)
			{
				corners[i] = this.WorldToView(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z));
			}
			float halfHeight = this.HalfHeight;
			float halfWidth = halfHeight * this.aspect;
			// each frustum plane as a test "outside" that every corner must pass for the box to be culled
			for(int plane = 0; plane < 6; plane++)
			{
				bool allOutside = true;
				for(int i = 0; i < 8 && allOutside; i++)
				{
					Vector3 c = corners[i];
					float w = this.m_Orthographic ? 1f : c.z;
					bool outside;
					switch(plane)
					{
						case 0: outside = c.z < this.m_NearClipPlane; break;
						case 1: outside = c.z > this.m_FarClipPlane; break;
						case 2: outside = c.x > halfWidth * w; break;
						case 3: outside = c.x < -halfWidth * w; break;
						case 4: outside = c.y > halfHeight * w; break;
						default: outside = c.y < -halfHeight * w; break;
					}
					allOutside = outside;
				}
				if(allOutside)
				{
					return false;
				}
			}
			return true;
		}

		private float TargetWidth
		{
			get { return (object)this.m_TargetTexture != null ? this.m_TargetTexture.width : Screen.width; }
		}

		private float TargetHeight
		{
			get { return (object)this.m_TargetTexture != null ? this.m_TargetTexture.height : Screen.height; }
		}
	}
}
