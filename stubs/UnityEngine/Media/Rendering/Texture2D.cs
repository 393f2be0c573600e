// Stand-in for Unity's Texture2D (UnityEngine): a texture with real pixels (SetPixel/GetPixel/SetPixels/GetPixels, Apply), LoadImage keeping the bytes and reading PNG (size of JPEG), EncodeToPNG writing a real PNG.
using System;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12,
		BGRA32 = 14
	}

	public sealed class Texture2D : Texture
	{
		// row by row from the bottom, as Unity orders them
		private Color[] m_Pixels = new Color[0];
		private TextureFormat m_Format = TextureFormat.RGBA32;
		// the bytes last given to LoadImage
		internal byte[] m_ImageBytes;

		// a blank texture (what a name in the data resolves to): 0 x 0
		public Texture2D()
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			if(width < 0 || height < 0)
			{
				throw new ArgumentException("Texture2D size must not be negative.");
			}
			this.m_Format = textureFormat;
			this.Allocate(width, height);
		}

		public TextureFormat format
		{
			get { return this.m_Format; }
		}

		public void SetPixel(int x, int y, Color color)
		{
			if(this.m_Width == 0 || this.m_Height == 0)
			{
				return;
			}
			if(x < 0 || y < 0 || x >= this.m_Width || y >= this.m_Height)
			{
				// Unity wraps coordinates outside the texture as its wrap mode says
				x = this.Wrap(x, this.m_Width);
				y = this.Wrap(y, this.m_Height);
			}
			this.m_Pixels[y * this.m_Width + x] = color;
		}

		public Color GetPixel(int x, int y)
		{
			if(this.m_Width == 0 || this.m_Height == 0)
			{
				return Color.clear;
			}
			return this.m_Pixels[this.Wrap(y, this.m_Height) * this.m_Width + this.Wrap(x, this.m_Width)];
		}

		public void SetPixels(Color[] colors)
		{
			this.SetPixels(0, 0, this.m_Width, this.m_Height, colors);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if(colors == null || colors.Length < blockWidth * blockHeight)
			{
				throw new ArgumentException("Array size must be at least width*height");
			}
			for(int row = 0; row < blockHeight; row++)
			{
				for(int column = 0; column < blockWidth; column++)
				{
					int px = x + column;
					int py = y + row;
					if(px >= 0 && py >= 0 && px < this.m_Width && py < this.m_Height)
					{
						this.m_Pixels[py * this.m_Width + px] = colors[row * blockWidth + column];
					}
				}
			}
		}

		public Color[] GetPixels()
		{
			return (Color[])this.m_Pixels.Clone();
		}

		// pixels are kept as set, so applying has nothing more to do
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		// keeps the bytes; a PNG gives its size and pixels, a JPEG its size
		public bool LoadImage(byte[] data)
		{
			return this.LoadImage(data, false);
		}

		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			if(data == null || data.Length == 0)
			{
				return false;
			}
			int width;
			int height;
			Color[] pixels;
			if(PngCodec.TryDecode(data, out width, out height, out pixels))
			{
				this.m_Width = width;
				this.m_Height = height;
				this.m_Pixels = pixels;
			}
			else if(PngCodec.TryReadJpegSize(data, out width, out height))
			{
				this.Allocate(width, height);
			}
			else
			{
				return false;
			}
			this.m_ImageBytes = (byte[])data.Clone();
			this.m_Format = TextureFormat.RGBA32;
			return true;
		}

		public byte[] EncodeToPNG()
		{
			return PngCodec.Encode(this.m_Width, this.m_Height, this.m_Pixels);
		}

		private void Allocate(int width, int height)
		{
			this.m_Width = width;
			this.m_Height = height;
			this.m_Pixels = new Color[width * height];
		}

		private int Wrap(int value, int size)
		{
			if(this.wrapMode == TextureWrapMode.Repeat)
			{
				int r = value % size;
				return r < 0 ? r + size : r;
			}
			return value < 0 ? 0 : (value >= size ? size - 1 : value);
		}
	}
}
