// Stand-in for Unity's RectOffset (UnityEngine): left, right, top and bottom offsets of a rectangle.
using System;
using System.Globalization;

namespace UnityEngine
{
	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int horizontal { get { return this.left + this.right; } }
		public int vertical { get { return this.top + this.bottom; } }

		// the rectangle grown by the offsets
		public Rect Add(Rect rect)
		{
			return new Rect(rect.x - this.left, rect.y - this.top, rect.width + this.horizontal, rect.height + this.vertical);
		}

		// the rectangle shrunk by the offsets
		public Rect Remove(Rect rect)
		{
			return new Rect(rect.x + this.left, rect.y + this.top, rect.width - this.horizontal, rect.height - this.vertical);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RectOffset (l:{0} r:{1} t:{2} b:{3})", this.left, this.right, this.top, this.bottom);
		}
	}
}
