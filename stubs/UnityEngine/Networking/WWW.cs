// Stand-in for Unity's WWW (UnityEngine): a download started at construction (file:// or http(s), on a background task); a yield instruction that waits until it is done.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private readonly WebFetch m_Fetch;
		private bool m_Disposed;

		private readonly string m_UrlText;

		public WWW(string url)
		{
			m_UrlText = url ?? "";
			m_Fetch = new WebFetch(url, "GET", null);
			m_Fetch.Start();
		}

		public string url
		{
			get { return m_UrlText; }
		}

		public bool isDone
		{
			get { return m_Disposed || m_Fetch.isDone; }
		}

		public float progress
		{
			get { return m_Disposed ? 1f : m_Fetch.progress; }
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		private bool Ready(string what)
		{
			if(m_Disposed)
			{
				throw new ObjectDisposedException("WWW", "WWW was already disposed");
			}
			if(!m_Fetch.isDone)
			{
				Debug.LogError("You are trying to load data from a www stream which has not completed the download yet.\nYou need to yield the download or wait until isDone returns true (" + what + ").");
				return false;
			}
			return true;
		}

		public string error
		{
			get
			{
				if(m_Disposed || !m_Fetch.isDone)
				{
					return null;
				}
				if(m_Fetch.networkError)
				{
					return m_Fetch.error;
				}
				return m_Fetch.responseCode >= 400 ? m_Fetch.statusLine : null;
			}
		}

		public byte[] bytes
		{
			get
			{
				if(!Ready("bytes") || m_Fetch.data == null)
				{
					return new byte[0];
				}
				return m_Fetch.data;
			}
		}

		public string text
		{
			get
			{
				if(!Ready("text"))
				{
					return "";
				}
				return WebFetch.DecodeText(m_Fetch.data, m_Fetch.contentType);
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get
			{
				if(!Ready("responseHeaders"))
				{
					return new Dictionary<string, string>();
				}
				return new Dictionary<string, string>(m_Fetch.responseHeaders);
			}
		}

		// A new texture on each call, as in Unity; data that is no image gives Unity's small 8x8 stand-in texture.
		public Texture2D texture
		{
			get { return CreateTexture(); }
		}

		public Texture2D textureNonReadable
		{
			get { return CreateTexture(); }
		}

		private Texture2D CreateTexture()
		{
			if(!Ready("texture"))
			{
				return null;
			}
			Texture2D result = WebFetch.DecodeTexture(m_Fetch.data, m_UrlText);
			if(result == null)
			{
				result = new Texture2D(8, 8);
				result.name = WebFetch.TextureName(m_UrlText);
			}
			return result;
		}

		public void Dispose()
		{
			if(!m_Disposed)
			{
				m_Fetch.Abort();
				m_Disposed = true;
			}
		}

		public static string EscapeURL(string s)
		{
			return WebFetch.Escape(s, Encoding.UTF8);
		}

		public static string EscapeURL(string s, Encoding e)
		{
			return WebFetch.Escape(s, e);
		}

		public static string UnEscapeURL(string s)
		{
			return WebFetch.Unescape(s, Encoding.UTF8);
		}

		public static string UnEscapeURL(string s, Encoding e)
		{
			return WebFetch.Unescape(s, e);
		}
	}
}
