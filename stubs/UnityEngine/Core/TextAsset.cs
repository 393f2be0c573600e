// Stand-in for Unity's TextAsset (UnityEngine): a text or binary file as an asset, written from the project's calls.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private byte[] m_Bytes;

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			this.m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
		}

		internal TextAsset(byte[] bytes)
		{
			this.m_Bytes = bytes ?? new byte[0];
		}

		public string text
		{
			get
			{
				byte[] data = this.m_Bytes;
				bool bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF;
				return bom ? Encoding.UTF8.GetString(data, 3, data.Length - 3) : Encoding.UTF8.GetString(data);
			}
		}

		public byte[] bytes
		{
			get { return (byte[])this.m_Bytes.Clone(); }
		}

		public override string ToString()
		{
			return this.text;
		}
	}
}
