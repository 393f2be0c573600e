// Stand-in for Unity's NetworkWriter (UnityEngine.Networking): writes values little-endian into a growing byte buffer, message framing with StartMessage/FinishMessage.
using System;
using System.Text;

namespace UnityEngine.Networking
{
	public class NetworkWriter
	{
		internal const int MaxStringLength = 32 * 1024;

		private static readonly UTF8Encoding s_Encoding = new UTF8Encoding();

		private byte[] m_Buffer;
		private int m_Position;
		private readonly bool m_Fixed;

		public NetworkWriter()
		{
			m_Buffer = new byte[64];
		}

		public NetworkWriter(byte[] buffer)
		{
			m_Buffer = buffer;
			m_Fixed = true;
		}

		public short Position
		{
			get { return (short)m_Position; }
		}

		public byte[] ToArray()
		{
			byte[] copy = new byte[m_Position];
			Array.Copy(m_Buffer, copy, m_Position);
			return copy;
		}

		public byte[] AsArray()
		{
			return m_Buffer;
		}

		public void SeekZero()
		{
			m_Position = 0;
		}

		public void StartMessage(short msgType)
		{
			SeekZero();
			// room for the size, filled in by FinishMessage
			WriteRaw(0);
			WriteRaw(0);
			Write(msgType);
		}

		public void FinishMessage()
		{
			int size = m_Position - 4;
			m_Buffer[0] = (byte)(size & 0xFF);
			m_Buffer[1] = (byte)((size >> 8) & 0xFF);
		}

		private void Reserve(int count)
		{
			if(m_Position + count <= m_Buffer.Length)
			{
				return;
			}
			// A writer built on a caller's buffer throws here once that buffer is full, unlike
			// Unity's writer, which grows a given buffer as it does its own.
			if(m_Fixed)
			{
				throw new IndexOutOfRangeException("NetworkWriter: buffer of " + m_Buffer.Length + " bytes is full");
			}
			int size = Math.Max(m_Buffer.Length * 2, m_Position + count);
			Array.Resize(ref m_Buffer, size);
		}

		private void WriteRaw(byte value)
		{
			Reserve(1);
			m_Buffer[m_Position++] = value;
		}

		private void WriteRaw(ulong value, int count)
		{
			Reserve(count);
			for(int i = 0; i < count; i++)
			{
				m_Buffer[m_Position++] = (byte)(value >> (8 * i));
			}
		}

		public void WritePackedUInt32(uint value)
		{
			if(value <= 240)
			{
				WriteRaw((byte)value);
			}
			else if(value <= 2287)
			{
				WriteRaw((byte)((value - 240) / 256 + 241));
				WriteRaw((byte)((value - 240) % 256));
			}
			else if(value <= 67823)
			{
				WriteRaw(249);
				WriteRaw((byte)((value - 2288) / 256));
				WriteRaw((byte)((value - 2288) % 256));
			}
			else if(value <= 16777215)
			{
				WriteRaw(250);
				WriteRaw(value, 3);
			}
			else
			{
				WriteRaw(251);
				WriteRaw(value, 4);
			}
		}

		public void WritePackedUInt64(ulong value)
		{
			if(value <= 67823)
			{
				WritePackedUInt32((uint)value);
			}
			else if(value <= 16777215)
			{
				WriteRaw(250);
				WriteRaw(value, 3);
			}
			else if(value <= 4294967295)
			{
				WriteRaw(251);
				WriteRaw(value, 4);
			}
			else if(value <= 1099511627775)
			{
				WriteRaw(252);
				WriteRaw(value, 5);
			}
			else if(value <= 281474976710655)
			{
				WriteRaw(253);
				WriteRaw(value, 6);
			}
			else if(value <= 72057594037927935)
			{
				WriteRaw(254);
				WriteRaw(value, 7);
			}
			else
			{
				WriteRaw(255);
				WriteRaw(value, 8);
			}
		}

		public void Write(NetworkInstanceId value)
		{
			WritePackedUInt32(value.Value);
		}

		public void Write(char value)
		{
			WriteRaw((byte)value);
		}

		public void Write(byte value)
		{
			WriteRaw(value);
		}

		public void Write(sbyte value)
		{
			WriteRaw((byte)value);
		}

		public void Write(short value)
		{
			WriteRaw((ushort)value, 2);
		}

		public void Write(ushort value)
		{
			WriteRaw(value, 2);
		}

		public void Write(int value)
		{
			WriteRaw((uint)value, 4);
		}

		public void Write(uint value)
		{
			WriteRaw(value, 4);
		}

		public void Write(long value)
		{
			WriteRaw((ulong)value, 8);
		}

		public void Write(ulong value)
		{
			WriteRaw(value, 8);
		}

		public void Write(float value)
		{
			WriteRaw((uint)BitConverter.SingleToInt32Bits(value), 4);
		}

		public void Write(double value)
		{
			WriteRaw((ulong)BitConverter.DoubleToInt64Bits(value), 8);
		}

		public void Write(string value)
		{
			if(value == null)
			{
				Write((ushort)0);
				return;
			}
			byte[] bytes = s_Encoding.GetBytes(value);
			if(bytes.Length >= MaxStringLength)
			{
				throw new IndexOutOfRangeException("Serialize(string) too long: " + value.Length);
			}
			Write((ushort)bytes.Length);
			WriteBytes(bytes, 0, bytes.Length);
		}

		public void Write(bool value)
		{
			WriteRaw((byte)(value ? 1 : 0));
		}

		public void Write(byte[] buffer, int count)
		{
			Write(buffer, 0, count);
		}

		public void Write(byte[] buffer, int offset, int count)
		{
			if(count > ushort.MaxValue)
			{
				Debug.LogError("NetworkWriter Write: buffer is too large (" + count + ") bytes. The maximum buffer size is 64K bytes.");
				return;
			}
			WriteBytes(buffer, offset, count);
		}

		public void WriteBytesAndSize(byte[] buffer, int count)
		{
			if(buffer == null || count == 0)
			{
				Write((ushort)0);
				return;
			}
			if(count > ushort.MaxValue)
			{
				Debug.LogError("NetworkWriter WriteBytesAndSize: buffer is too large (" + count + ") bytes. The maximum buffer size is 64K bytes.");
				return;
			}
			Write((ushort)count);
			WriteBytes(buffer, 0, count);
		}

		public void WriteBytesFull(byte[] buffer)
		{
			if(buffer == null)
			{
				Write((ushort)0);
				return;
			}
			if(buffer.Length > ushort.MaxValue)
			{
				Debug.LogError("NetworkWriter WriteBytes: buffer is too large (" + buffer.Length + ") bytes. The maximum buffer size is 64K bytes.");
				return;
			}
			Write((ushort)buffer.Length);
			WriteBytes(buffer, 0, buffer.Length);
		}

		private void WriteBytes(byte[] buffer, int offset, int count)
		{
			Reserve(count);
			Array.Copy(buffer, offset, m_Buffer, m_Position, count);
			m_Position += count;
		}

		public void Write(Vector2 value)
		{
			Write(value.x);
			Write(value.y);
		}

		public void Write(Vector3 value)
		{
			Write(value.x);
			Write(value.y);
			Write(value.z);
		}

		public void Write(Vector4 value)
		{
			Write(value.x);
			Write(value.y);
			Write(value.z);
			Write(value.w);
		}

		public void Write(Color value)
		{
			Write(value.r);
			Write(value.g);
			Write(value.b);
			Write(value.a);
		}

		public void Write(Quaternion value)
		{
			Write(value.x);
			Write(value.y);
			Write(value.z);
			Write(value.w);
		}

		public void Write(NetworkHash128 value)
		{
			WriteBytes(value.ToBytes(), 0, 16);
		}

		public void Write(NetworkIdentity value)
		{
			if(value == null)
			{
				WritePackedUInt32(0);
				return;
			}
			Write(value.netId);
		}

		public void Write(GameObject value)
		{
			if(value == null)
			{
				WritePackedUInt32(0);
				return;
			}
			NetworkIdentity identity = value.GetComponent<NetworkIdentity>();
			if(identity != null)
			{
				Write(identity.netId);
			}
			else
			{
				Debug.LogWarning("NetworkWriter " + value + " has no NetworkIdentity");
				WritePackedUInt32(0);
			}
		}

		public void Write(MessageBase msg)
		{
			msg.Serialize(this);
		}
	}
}
