// Stand-in for Unity's Sprite (UnityEngine): a named part of a texture (rect, pivot, pixels per unit) made by Sprite.Create (a name in the data gives a blank one without texture).
using System;

namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		private Texture2D m_Texture;
		private Rect m_Rect;
		// normalized pivot (0..1 of the rect)
		private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		private float m_PixelsPerUnit = 100f;

		public Sprite()
		{
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			if((object)texture == null)
			{
				Debug.LogError("Sprite.Create: texture is null.");
				return null;
			}
			if(rect.x < 0f || rect.y < 0f || rect.xMax > texture.width || rect.yMax > texture.height)
			{
				throw new ArgumentException("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height +
					") from a " + texture.width + "x" + texture.height + " texture.");
			}
			Sprite sprite = new Sprite();
			sprite.m_Texture = texture;
			sprite.m_Rect = rect;
			sprite.m_Pivot = pivot;
			sprite.m_PixelsPerUnit = pixelsPerUnit > 0f ? pixelsPerUnit : 100f;
			return sprite;
		}

		public Texture2D texture
		{
			get { return this.m_Texture; }
		}

		public Rect rect
		{
			get { return this.m_Rect; }
		}

		public Rect textureRect
		{
			get { return this.m_Rect; }
		}

		// in pixels from the rect's lower left corner
		public Vector2 pivot
		{
			get { return new Vector2(this.m_Pivot.x * this.m_Rect.width, this.m_Pivot.y * this.m_Rect.height); }
		}

		public float pixelsPerUnit
		{
			get { return this.m_PixelsPerUnit; }
		}

		// local bounds in world units, around the pivot
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(this.m_Rect.width / this.m_PixelsPerUnit, this.m_Rect.height / this.m_PixelsPerUnit, 0f);
				Vector3 center = new Vector3((0.5f - this.m_Pivot.x) * size.x, (0.5f - this.m_Pivot.y) * size.y, 0f);
				return new Bounds(center, size);
			}
		}
	}
}
