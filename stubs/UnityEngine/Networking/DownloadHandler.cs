// Stand-in for Unity's DownloadHandler, DownloadHandlerBuffer and DownloadHandlerTexture (UnityEngine.Networking): hold what a UnityWebRequest downloaded, as bytes, text or a texture.
using System;

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		private byte[] m_Data;
		private string m_ContentType;
		private bool m_Done;

		internal string m_Url;

		public bool isDone
		{
			get { return m_Done; }
		}

		public byte[] data
		{
			get { return GetData(); }
		}

		public string text
		{
			get { return GetText(); }
		}

		protected virtual byte[] GetData()
		{
			return m_Data;
		}

		protected virtual string GetText()
		{
			return WebFetch.DecodeText(m_Data, m_ContentType);
		}

		internal virtual void Complete(byte[] bytes, string contentType, string url)
		{
			m_Data = bytes;
			m_ContentType = contentType;
			m_Url = url;
			m_Done = true;
		}

		public virtual void Dispose()
		{
			m_Data = null;
		}
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
		public DownloadHandlerBuffer()
		{
		}
	}

	public sealed class DownloadHandlerTexture : DownloadHandler
	{
		private readonly bool m_Readable;
		private Texture2D m_Texture;
		private bool m_Decoded;

		public DownloadHandlerTexture()
			: this(true)
		{
		}

		public DownloadHandlerTexture(bool readable)
		{
			m_Readable = readable;
		}

		// The downloaded image as a texture (decoded once); null while nothing is downloaded or when the data is no image.
		public Texture2D texture
		{
			get
			{
				if(!m_Decoded && isDone)
				{
					m_Decoded = true;
					m_Texture = WebFetch.DecodeTexture(GetData(), m_Url);
				}
				return m_Texture;
			}
		}

		public static Texture2D GetContent(UnityWebRequest www)
		{
			DownloadHandlerTexture handler = www != null ? www.downloadHandler as DownloadHandlerTexture : null;
			if(handler == null)
			{
				throw new InvalidOperationException("Can't get content from an unsupported DownloadHandler: the request has no DownloadHandlerTexture");
			}
			return handler.texture;
		}
	}
}
