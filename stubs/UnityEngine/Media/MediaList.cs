// Part of the Unity stand-in's media: the list of live components of one kind that the media frame advances, and the CRC-32 used for name hashes and PNG chunks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// components register themselves when constructed; destroyed ones drop out when the frame walks the list
	internal sealed class MediaList<T> where T : Component
	{
		private readonly List<T> m_Items = new List<T>();

		internal void Add(T item)
		{
			this.m_Items.Add(item);
		}

		// the live components in creation order (a copy, so that the frame may add or destroy while walking it)
		internal T[] Live()
		{
			this.m_Items.RemoveAll(IsGone);
			return this.m_Items.ToArray();
		}

		internal void Clear()
		{
			this.m_Items.Clear();
		}

		private static bool IsGone(T item)
		{
			return item == null;
		}
	}

	internal static class MediaHash
	{
		private static uint[] s_Table;

		internal static uint Crc32(byte[] data, int offset, int count)
		{
			return Crc32(0xFFFFFFFFu, data, offset, count) ^ 0xFFFFFFFFu;
		}

		// continues a running CRC (start with 0xFFFFFFFF, finish by xor with 0xFFFFFFFF)
		internal static uint Crc32(uint crc, byte[] data, int offset, int count)
		{
			if(s_Table == null)
			{
				uint[] table = new uint[256];
				for(uint n = 0; n < 256; n++)
				{
					uint c = n;
					for(int k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					table[n] = c;
				}
				s_Table = table;
			}
			for(int i = offset; i < offset + count; i++)
			{
				crc = s_Table[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			}
			return crc;
		}

		internal static int StringHash(string name)
		{
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(name ?? "");
			return unchecked((int)Crc32(bytes, 0, bytes.Length));
		}
	}
}
