// Part of the Unity stand-in's media: writes RGBA PNG files from texture pixels and reads 8-bit PNGs (and a JPEG's size) for Texture2D and ScreenCapture.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Turns bottom-row-first pixels into RGBA PNG bytes with one IHDR, one IDAT and an IEND chunk,
	/// each closed by a CRC-32 from MediaHash, and reads PNG chunks back into bottom-row-first
	/// pixels; TryReadJpegSize walks JPEG markers only as far as a frame header.
	/// </summary>
	internal static class PngCodec
	{
		private static readonly byte[] Signature = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 };

		// pixels bottom row first (Unity's order); the PNG holds the top row first
		internal static byte[] Encode(int width, int height, Color[] pixels)
		{
			return Encode(width, height, delegate(int x, int y)
			{
				return pixels != null && y * width + x < pixels.Length ? pixels[y * width + x] : Color.clear;
			});
		}

		// an image of one color
		internal static byte[] EncodeSolid(int width, int height, Color color)
		{
			return Encode(width, height, delegate(int x, int y) { return color; });
		}

		private static byte[] Encode(int width, int height, Func<int, int, Color> pixelAt)
		{
			byte[] compressed;
			using(MemoryStream buffer = new MemoryStream())
			{
				using(ZLibStream zlib = new ZLibStream(buffer, CompressionLevel.Fastest, true))
				{
					byte[] row = new byte[width * 4 + 1];
					for(int y = height - 1; y >= 0; y--)
					{
						int index = 1;
						for(int x = 0; x < width; x++)
						{
							Color c = pixelAt(x, y);
							row[index++] = ToByte(c.r);
							row[index++] = ToByte(c.g);
							row[index++] = ToByte(c.b);
							row[index++] = ToByte(c.a);
						}
						zlib.Write(row, 0, row.Length);
					}
				}
				compressed = buffer.ToArray();
			}
			using(MemoryStream output = new MemoryStream())
			{
				output.Write(Signature, 0, Signature.Length);
				byte[] header = new byte[13];
				WriteInt(header, 0, width);
				WriteInt(header, 4, height);
				header[8] = 8;
				header[9] = 6;
				WriteChunk(output, "IHDR", header);
				WriteChunk(output, "IDAT", compressed);
				WriteChunk(output, "IEND", new byte[0]);
				return output.ToArray();
			}
		}

		// 8-bit gray, gray+alpha, RGB, RGBA and palette images, not interlaced; other PNGs give their size and blank pixels
		internal static bool TryDecode(byte[] data, out int width, out int height, out Color[] pixels)
		{
			width = 0;
			height = 0;
			pixels = null;
			if(data.Length < 33 || !StartsWithSignature(data))
			{
				return false;
			}
			int bitDepth = 0;
			int colorType = 0;
			int interlace = 0;
			byte[] palette = null;
			byte[] paletteAlpha = null;
			MemoryStream idat = new MemoryStream();
			int offset = 8;
			while(offset + 8 <= data.Length)
			{
				int length = ReadInt(data, offset);
				string type = System.Text.Encoding.ASCII.GetString(data, offset + 4, 4);
				int start = offset + 8;
				if(length < 0 || start + length > data.Length)
				{
					break;
				}
				if(type == "IHDR" && length >= 13)
				{
					width = ReadInt(data, start);
					height = ReadInt(data, start + 4);
					bitDepth = data[start + 8];
					colorType = data[start + 9];
					interlace = data[start + 12];
				}
				else if(type == "PLTE")
				{
					palette = new byte[length];
					Array.Copy(data, start, palette, 0, length);
				}
				else if(type == "tRNS")
				{
					paletteAlpha = new byte[length];
					Array.Copy(data, start, paletteAlpha, 0, length);
				}
				else if(type == "IDAT")
				{
					idat.Write(data, start, length);
				}
				else if(type == "IEND")
				{
					break;
				}
				offset = start + length + 4;
			}
			if(width <= 0 || height <= 0)
			{
				return false;
			}
			pixels = new Color[width * height];
			int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
			if(bitDepth != 8 || interlace != 0 || channels == 0 || (colorType == 3 && palette == null))
			{
				return true;
			}
			byte[] raw;
			try
			{
				using(MemoryStream input = new MemoryStream(idat.ToArray()))
				using(ZLibStream zlib = new ZLibStream(input, CompressionMode.Decompress))
				using(MemoryStream output = new MemoryStream())
				{
					zlib.CopyTo(output);
					raw = output.ToArray();
				}
			}
			catch(InvalidDataException)
			{
				return true;
			}
			int stride = width * channels;
			if(raw.Length < (stride + 1) * height)
			{
				return true;
			}
			byte[] previous = new byte[stride];
			byte[] line = new byte[stride];
			for(int row = 0; row < height; row++)
			{
				int rowStart = row * (stride + 1);
				int filter = raw[rowStart];
				for(int i = 0; i < stride; i++)
				{
					int a = i >= channels ? line[i - channels] : 0;
					int b = previous[i];
					int c = i >= channels ? previous[i - channels] : 0;
					int x = raw[rowStart + 1 + i];
					switch(filter)
					{
						case 1: x += a; break;
						case 2: x += b; break;
						case 3: x += (a + b) / 2; break;
						case 4: x += Paeth(a, b, c); break;
					}
					line[i] = (byte)x;
				}
				int y = height - 1 - row;
				for(int column = 0; column < width; column++)
				{
					int p = column * channels;
					Color color;
					switch(colorType)
					{
						case 0: color = new Color(line[p] / 255f, line[p] / 255f, line[p] / 255f, 1f); break;
						case 2: color = new Color(line[p] / 255f, line[p + 1] / 255f, line[p + 2] / 255f, 1f); break;
						case 3:
							int entry = line[p];
							float alpha = paletteAlpha != null && entry < paletteAlpha.Length ? paletteAlpha[entry] / 255f : 1f;
							color = entry * 3 + 2 < palette.Length ?
								new Color(palette[entry * 3] / 255f, palette[entry * 3 + 1] / 255f, palette[entry * 3 + 2] / 255f, alpha) : Color.clear;
							break;
						case 4: color = new Color(line[p] / 255f, line[p] / 255f, line[p] / 255f, line[p + 1] / 255f); break;
						default: color = new Color(line[p] / 255f, line[p + 1] / 255f, line[p + 2] / 255f, line[p + 3] / 255f); break;
					}
					pixels[y * width + column] = color;
				}
				byte[] swap = previous;
				previous = line;
				line = swap;
			}
			return true;
		}

		// the size from a JPEG's start-of-frame marker
		internal static bool TryReadJpegSize(byte[] data, out int width, out int height)
		{
			// Only the width and height come from a JPEG here; its pixels are never decoded,
			// unlike Unity's Texture2D.LoadImage, which decodes JPEG image data.
			width = 0;
			height = 0;
			if(data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
			{
				return false;
			}
			int offset = 2;
			while(offset + 9 < data.Length)
			{
				if(data[offset] != 0xFF)
				{
					return false;
				}
				int marker = data[offset + 1];
				int length = (data[offset + 2] << 8) | data[offset + 3];
				if(marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					height = (data[offset + 5] << 8) | data[offset + 6];
					width = (data[offset + 7] << 8) | data[offset + 8];
					return width > 0 && height > 0;
				}
				offset += 2 + length;
			}
			return false;
		}

		private static bool StartsWithSignature(byte[] data)
		{
			for(int i = 0; i < Signature.Length; i++)
			{
				if(data[i] != Signature[i])
				{
					return false;
				}
			}
			return true;
		}

		private static int Paeth(int a, int b, int c)
		{
			int p = a + b - c;
			int pa = Math.Abs(p - a);
			int pb = Math.Abs(p - b);
			int pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : (pb <= pc ? b : c);
		}

		private static byte ToByte(float value)
		{
			return (byte)Math.Round(Mathf.Clamp01(value) * 255f);
		}

		private static void WriteInt(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static int ReadInt(byte[] buffer, int offset)
		{
			return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
		}

		private static void WriteChunk(Stream output, string type, byte[] content)
		{
			byte[] head = new byte[8];
			WriteInt(head, 0, content.Length);
			byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
			Array.Copy(typeBytes, 0, head, 4, 4);
			output.Write(head, 0, 8);
			output.Write(content, 0, content.Length);
			uint crc = MediaHash.Crc32(0xFFFFFFFFu, typeBytes, 0, 4);
			crc = MediaHash.Crc32(crc, content, 0, content.Length) ^ 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			WriteInt(tail, 0, unchecked((int)crc));
			output.Write(tail, 0, 4);
		}
	}
}
