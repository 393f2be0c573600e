// Stand-in for Unity's NetworkReader (UnityEngine.Networking): reads back what NetworkWriter wrote; game objects resolve by netId on the side that reads.
using System;
using System.Text;

namespace UnityEngine.Networking
{
	public class NetworkReader
	{
		private static readonly UTF8Encoding s_Encoding = new UTF8Encoding();

		private readonly byte[] m_Buffer;
		private readonly int m_Length;
		private int m_Position;

		// The connection whose side reads this data: game objects are looked up on that side (server or one client).
		internal NetworkConnection m_Context;

		public NetworkReader()
		{
			m_Buffer = new byte[0];
		}

		public NetworkReader(NetworkWriter writer)
		{
			m_Buffer = writer.ToArray();
			m_Length = m_Buffer.Length;
		}

		public NetworkReader(byte[] buffer)
		{
			m_Buffer = buffer ?? new byte[0];
			m_Length = m_Buffer.Length;
		}

		internal NetworkReader(byte[] buffer, int offset, int length, NetworkConnection context)
		{
			m_Buffer = buffer;
			m_Position = offset;
			m_Length = offset + length;
			m_Context = context;
		}

		public uint Position
		{
			get { return (uint)m_Position; }
		}

		public int Length
		{
			get { return m_Length; }
		}

		public void SeekZero()
		{
			m_Position = 0;
		}

		private void Need(int count)
		{
			if(m_Position + count > m_Length)
			{
				throw new IndexOutOfRangeException("NetworkReader: reading " + count + " byte(s) at " + m_Position + " is out of range (length " + m_Length + ")");
			}
		}

		private ulong ReadRaw(int count)
		{
			Need(count);
			ulong value = 0;
			for(int i = 0; i < count; i++)
			{
				value |= ((ulong)m_Buffer[m_Position++]) << (8 * i);
			}
			return value;
		}

		public uint ReadPackedUInt32()
		{
			byte a0 = ReadByte();
			if(a0 < 241)
			{
				return a0;
			}
			byte a1 = ReadByte();
			if(a0 <= 248)
			{
				return (uint)(240 + 256 * (a0 - 241) + a1);
			}
			byte a2 = ReadByte();
			if(a0 == 249)
			{
				return (uint)(2288 + 256 * a1 + a2);
			}
			byte a3 = ReadByte();
			if(a0 == 250)
			{
				return a1 + (((uint)a2) << 8) + (((uint)a3) << 16);
			}
			byte a4 = ReadByte();
			if(a0 == 251)
			{
				return a1 + (((uint)a2) << 8) + (((uint)a3) << 16) + (((uint)a4) << 24);
			}
			throw new IndexOutOfRangeException("ReadPackedUInt32() failure: " + a0);
		}

		public ulong ReadPackedUInt64()
		{
			byte a0 = ReadByte();
			if(a0 < 241)
			{
				return a0;
			}
			byte a1 = ReadByte();
			if(a0 <= 248)
			{
				return 240 + 256 * (a0 - 241UL) + a1;
			}
			byte a2 = ReadByte();
			if(a0 == 249)
			{
				return 2288 + 256UL * a1 + a2;
			}
			int count = a0 - 247;
			ulong value = a1 | ((ulong)a2 << 8);
			for(int i = 2; i < count; i++)
			{
				value |= ((ulong)ReadByte()) << (8 * i);
			}
			return value;
		}

		public NetworkInstanceId ReadNetworkId()
		{
			return new NetworkInstanceId(ReadPackedUInt32());
		}

		public byte ReadByte()
		{
			Need(1);
			return m_Buffer[m_Position++];
		}

		public sbyte ReadSByte()
		{
			return (sbyte)ReadByte();
		}

		public short ReadInt16()
		{
			return (short)ReadRaw(2);
		}

		public ushort ReadUInt16()
		{
			return (ushort)ReadRaw(2);
		}

		public int ReadInt32()
		{
			return (int)ReadRaw(4);
		}

		public uint ReadUInt32()
		{
			return (uint)ReadRaw(4);
		}

		public long ReadInt64()
		{
			return (long)ReadRaw(8);
		}

		public ulong ReadUInt64()
		{
			return ReadRaw(8);
		}

		public float ReadSingle()
		{
			return BitConverter.Int32BitsToSingle((int)ReadRaw(4));
		}

		public double ReadDouble()
		{
			return BitConverter.Int64BitsToDouble((long)ReadRaw(8));
		}

		public string ReadString()
		{
			ushort count = ReadUInt16();
			if(count == 0)
			{
				return "";
			}
			if(count >= NetworkWriter.MaxStringLength)
			{
				throw new IndexOutOfRangeException("ReadString() too long: " + count);
			}
			Need(count);
			string value = s_Encoding.GetString(m_Buffer, m_Position, count);
			m_Position += count;
			return value;
		}

		public char ReadChar()
		{
			return (char)ReadByte();
		}

		public bool ReadBoolean()
		{
			return ReadByte() == 1;
		}

		public byte[] ReadBytes(int count)
		{
			if(count < 0)
			{
				throw new IndexOutOfRangeException("NetworkReader ReadBytes " + count);
			}
			Need(count);
			byte[] value = new byte[count];
			Array.Copy(m_Buffer, m_Position, value, 0, count);
			m_Position += count;
			return value;
		}

		public byte[] ReadBytesAndSize()
		{
			ushort count = ReadUInt16();
			if(count == 0)
			{
				return null;
			}
			return ReadBytes(count);
		}

		public Vector2 ReadVector2()
		{
			float x = ReadSingle();
			float y = ReadSingle();
			return new Vector2(x, y);
		}

		public Vector3 ReadVector3()
		{
			float x = ReadSingle();
			float y = ReadSingle();
			float z = ReadSingle();
			return new Vector3(x, y, z);
		}

		public Vector4 ReadVector4()
		{
			float x = ReadSingle();
			float y = ReadSingle();
			float z = ReadSingle();
			float w = ReadSingle();
			return new Vector4(x, y, z, w);
		}

		public Color ReadColor()
		{
			float r = ReadSingle();
			float g = ReadSingle();
			float b = ReadSingle();
			float a = ReadSingle();
			return new Color(r, g, b, a);
		}

		public Quaternion ReadQuaternion()
		{
			float x = ReadSingle();
			float y = ReadSingle();
			float z = ReadSingle();
			float w = ReadSingle();
			return new Quaternion(x, y, z, w);
		}

		public NetworkHash128 ReadNetworkHash128()
		{
			NetworkHash128 hash = new NetworkHash128();
			hash.FromBytes(ReadBytes(16));
			return hash;
		}

		public NetworkIdentity ReadNetworkIdentity()
		{
			GameObject go = ReadGameObject();
			return go != null ? go.GetComponent<NetworkIdentity>() : null;
		}

		public GameObject ReadGameObject()
		{
			NetworkInstanceId netId = ReadNetworkId();
			if(netId.IsEmpty())
			{
				return null;
			}
			// Unity's reader looks in the server's objects whenever a server is active, and
			// otherwise in ClientScene. This stub first asks the side of m_Context, so on a host a
			// message read by the local client resolves to that client's copy.
			GameObject go = NetworkServer.ResolveObject(m_Context, netId);
			if(go == null)
			{
				Debug.Log("ReadGameObject netId:" + netId + " go: null");
			}
			return go;
		}

		public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
		{
			TMsg msg = new TMsg();
			msg.Deserialize(this);
			return msg;
		}

		public override string ToString()
		{
			return "NetBuf sz:" + m_Length + " pos:" + m_Position;
		}
	}
}
