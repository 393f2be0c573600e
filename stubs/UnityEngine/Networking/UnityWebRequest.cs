// Stand-in for Unity's UnityWebRequest, UnityWebRequestAsyncOperation and UnityWebRequestTexture (UnityEngine.Networking): a request sent on a background task (file:// or http(s)), polled through isDone and its async operation.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET";

		private string m_Url;
		private string m_Method = kHttpVerbGET;
		private DownloadHandler m_DownloadHandler;
		private readonly Dictionary<string, string> m_RequestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private WebFetch m_Fetch;
		private bool m_Finished;
		private bool m_Disposed;
		private UnityWebRequestAsyncOperation m_Operation;

		public UnityWebRequest()
		{
		}

		public UnityWebRequest(string url)
		{
			m_Url = url;
		}

		public UnityWebRequest(string url, string method)
		{
			m_Url = url;
			m_Method = method;
		}

		public static UnityWebRequest Get(string uri)
		{
			UnityWebRequest request = new UnityWebRequest(uri, kHttpVerbGET);
			request.downloadHandler = new DownloadHandlerBuffer();
			return request;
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

		public string url
		{
			get { return m_Url; }
			set
			{
				CheckNotSent();
				m_Url = value;
			}
		}

		public string method
		{
			get { return m_Method; }
			set
			{
				CheckNotSent();
				m_Method = value;
			}
		}

		public DownloadHandler downloadHandler
		{
			get { return m_DownloadHandler; }
			set
			{
				CheckNotSent();
				m_DownloadHandler = value;
			}
		}

		private void CheckNotSent()
		{
			if(m_Fetch != null)
			{
				throw new InvalidOperationException("UnityWebRequest has already been sent; its properties cannot be changed");
			}
		}

		public void SetRequestHeader(string name, string value)
		{
			if(string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("Cannot set a Request Header with a null or empty name");
			}
			CheckNotSent();
			m_RequestHeaders[name] = value;
		}

		public string GetRequestHeader(string name)
		{
			string value;
			return m_RequestHeaders.TryGetValue(name, out value) ? value : null;
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if(m_Disposed)
			{
				throw new ObjectDisposedException("UnityWebRequest");
			}
			if(m_Fetch != null)
			{
				throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin request");
			}
			m_Fetch = new WebFetch(m_Url, m_Method, new Dictionary<string, string>(m_RequestHeaders));
			m_Fetch.Start();
			m_Operation = new UnityWebRequestAsyncOperation(this);
			return m_Operation;
		}

		// Moves the finished download into the request and its handler, on the thread that asks.
		private bool Poll()
		{
			if(m_Finished)
			{
				return true;
			}
			if(m_Fetch == null || !m_Fetch.isDone)
			{
				return false;
			}
			// In this stub the handler gets the downloaded data only when a member that polls is
			// read, such as isDone, error, responseCode, a response header getter or the async
			// operation's isDone. In Unity the engine completes the request and fills its handler
			// without being polled.
			m_Finished = true;
			if(m_DownloadHandler != null)
			{
				m_DownloadHandler.Complete(m_Fetch.data, m_Fetch.contentType, m_Url);
			}
			return true;
		}

		public bool isDone
		{
			get { return Poll(); }
		}

		public bool isNetworkError
		{
			get { return Poll() && m_Fetch.networkError; }
		}

		public bool isHttpError
		{
			get { return Poll() && !m_Fetch.networkError && m_Fetch.responseCode >= 400; }
		}

		public string error
		{
			get { return Poll() ? m_Fetch.error : null; }
		}

		public long responseCode
		{
			get { return Poll() ? m_Fetch.responseCode : (m_Fetch != null && m_Fetch.responseCode > 0 ? m_Fetch.responseCode : -1); }
		}

		public float downloadProgress
		{
			get
			{
				if(m_Fetch == null)
				{
					return -1f;
				}
				return Poll() ? 1f : m_Fetch.progress;
			}
		}

		public ulong downloadedBytes
		{
			get { return m_Fetch != null ? (ulong)m_Fetch.received : 0UL; }
		}

		public string GetResponseHeader(string name)
		{
			if(!Poll())
			{
				return null;
			}
			string value;
			return m_Fetch.responseHeaders.TryGetValue(name, out value) ? value : null;
		}

		public Dictionary<string, string> GetResponseHeaders()
		{
			if(!Poll())
			{
				return null;
			}
			return new Dictionary<string, string>(m_Fetch.responseHeaders);
		}

		public void Abort()
		{
			if(m_Fetch != null)
			{
				m_Fetch.Abort();
			}
		}

		public void Dispose()
		{
			if(m_Disposed)
			{
				return;
			}
			m_Disposed = true;
			Abort();
			if(m_DownloadHandler != null)
			{
				m_DownloadHandler.Dispose();
			}
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		private readonly UnityWebRequest m_Request;

		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			m_Request = request;
		}

		public UnityWebRequest webRequest
		{
			get { return m_Request; }
		}

		public override bool isDone
		{
			get
			{
				if(m_Request.isDone)
				{
					SetDone();
					return true;
				}
				return false;
			}
		}

		public override float progress
		{
			get { return isDone ? 1f : Mathf.Max(0f, m_Request.downloadProgress); }
		}
	}

	public static class UnityWebRequestTexture
	{
		public static UnityWebRequest GetTexture(string uri)
		{
			return GetTexture(uri, false);
		}

		public static UnityWebRequest GetTexture(string uri, bool nonReadable)
		{
			UnityWebRequest request = new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET);
			request.downloadHandler = new DownloadHandlerTexture(!nonReadable);
			return request;
		}
	}
}
