// The download behind WWW and UnityWebRequest in the stand-in: file:// through the file system, http(s) through HttpClient, run on a background task and polled.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine.Networking
{
	internal sealed class WebFetch
	{
		private static readonly HttpClient s_Http = new HttpClient();
		private static readonly Regex s_Scheme = new Regex("^[A-Za-z][A-Za-z0-9+.-]*:");

		private readonly string m_Url;
		private readonly string m_Method;
		private readonly Dictionary<string, string> m_RequestHeaders;
		private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		private volatile bool m_Done;
		private long m_Received;
		private long m_Total = -1;
		private bool m_Aborted;

		// results: written by the task before m_Done is set
		internal byte[] data;
		internal string error;
		internal string statusLine;
		internal bool networkError;
		internal long responseCode;
		internal string contentType;
		internal readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		internal WebFetch(string url, string method, Dictionary<string, string> requestHeaders)
		{
			m_Url = url ?? "";
			m_Method = string.IsNullOrEmpty(method) ? "GET" : method;
			m_RequestHeaders = requestHeaders;
		}

		internal bool isDone
		{
			get { return m_Done; }
		}

		internal long received
		{
			get { return Interlocked.Read(ref m_Received); }
		}

		internal float progress
		{
			get
			{
				if(m_Done)
				{
					return 1f;
				}
				long total = Interlocked.Read(ref m_Total);
				return total > 0 ? Mathf.Clamp01((float)received / total) : 0f;
			}
		}

		internal void Start()
		{
			Task.Run((Func<Task>)Run);
		}

		internal void Abort()
		{
			if(!m_Done)
			{
				m_Aborted = true;
				m_Cancel.Cancel();
			}
		}

		// A URL without a scheme is taken as http, as Unity does.
		internal static Uri ToUri(string url)
		{
			string text = url.Trim();
			if(!s_Scheme.IsMatch(text))
			{
				text = "http://" + text;
			}
			Uri uri;
			return Uri.TryCreate(text, UriKind.Absolute, out uri) ? uri : null;
		}

		private async Task Run()
		{
			try
			{
				Uri uri = ToUri(m_Url);
				if(uri == null)
				{
					Fail("Malformed URL");
				}
				else if(uri.IsFile)
				{
					ReadFile(uri);
				}
				else if(uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
				{
					await ReadHttp(uri);
				}
				else
				{
					Fail("Unsupported Protocol");
				}
			}
			catch(OperationCanceledException)
			{
				// Besides Abort, a cancellation here can only come from the shared HttpClient's
				// default Timeout of 100 seconds, which nothing changes. In Unity, WWW and
				// UnityWebRequest have no timeout unless UnityWebRequest.timeout is set.
				Fail(m_Aborted ? "Request aborted" : "Request timeout");
			}
			catch(HttpRequestException exception)
			{
				SocketException socket = exception.InnerException as SocketException;
				if(socket != null && (socket.SocketErrorCode == SocketError.HostNotFound || socket.SocketErrorCode == SocketError.NoData || socket.SocketErrorCode == SocketError.TryAgain))
				{
					Fail("Cannot resolve destination host");
				}
				else
				{
					Fail("Cannot connect to destination host");
				}
			}
			catch(Exception exception)
			{
				Fail(exception.Message);
			}
			finally
			{
				m_Done = true;
			}
		}

		private void Fail(string message)
		{
			networkError = true;
			error = message;
			responseCode = 0;
		}

		private void ReadFile(Uri uri)
		{
			string path = uri.LocalPath;
			if(!File.Exists(path))
			{
				Fail("Cannot connect to destination host");
				return;
			}
			byte[] bytes = File.ReadAllBytes(path);
			Interlocked.Exchange(ref m_Total, bytes.Length);
			Interlocked.Exchange(ref m_Received, bytes.Length);
			data = bytes;
			responseCode = 200;
		}

		private async Task ReadHttp(Uri uri)
		{
			using(HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(m_Method), uri))
			{
				// No body is ever sent, since the request gets no Content, so a POST carries no
				// data here, unlike WWW or UnityWebRequest with an upload handler. Content headers
				// such as Content-Type can't go on request.Headers, and TryAddWithoutValidation
				// drops them without an error.
				if(m_RequestHeaders != null)
				{
					foreach(KeyValuePair<string, string> header in m_RequestHeaders)
					{
						request.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
				}
				using(HttpResponseMessage response = await s_Http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
				{
					responseCode = (long)response.StatusCode;
					statusLine = (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach(KeyValuePair<string, IEnumerable<string>> header in response.Headers)
					{
						responseHeaders[header.Key] = string.Join(", ", header.Value);
					}
					foreach(KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
					{
						responseHeaders[header.Key] = string.Join(", ", header.Value);
					}
					contentType = response.Content.Headers.ContentType != null ? response.Content.Headers.ContentType.ToString() : null;
					if(response.Content.Headers.ContentLength.HasValue)
					{
						Interlocked.Exchange(ref m_Total, response.Content.Headers.ContentLength.Value);
					}
					using(Stream stream = await response.Content.ReadAsStreamAsync(m_Cancel.Token))
					using(MemoryStream buffer = new MemoryStream())
					{
						byte[] chunk = new byte[16384];
						int read;
						while((read = await stream.ReadAsync(chunk, 0, chunk.Length, m_Cancel.Token)) > 0)
						{
							buffer.Write(chunk, 0, read);
							Interlocked.Add(ref m_Received, read);
						}
						data = buffer.ToArray();
					}
					if(responseCode >= 400)
					{
						error = "HTTP/1.1 " + statusLine;
					}
				}
			}
		}

		// Decodes body text by the charset the response names, UTF-8 otherwise.
		internal static string DecodeText(byte[] bytes, string contentType)
		{
			if(bytes == null || bytes.Length == 0)
			{
				return "";
			}
			Encoding encoding = Encoding.UTF8;
			if(contentType != null)
			{
				Match match = Regex.Match(contentType, "charset=\"?([^;\"]+)", RegexOptions.IgnoreCase);
				if(match.Success)
				{
					try
					{
						encoding = Encoding.GetEncoding(match.Groups[1].Value.Trim());
					}
					catch(ArgumentException)
					{
					}
				}
			}
			string text = encoding.GetString(bytes);
			return text.Length > 0 && text[0] == '\uFEFF' ? text.Substring(1) : text;
		}

		internal static string Escape(string s, Encoding e)
		{
			if(s == null)
			{
				throw new ArgumentNullException("s");
			}
			return HttpUtility.UrlEncode(s, e ?? Encoding.UTF8);
		}

		internal static string Unescape(string s, Encoding e)
		{
			if(s == null)
			{
				throw new ArgumentNullException("s");
			}
			return HttpUtility.UrlDecode(s, e ?? Encoding.UTF8);
		}

		// The texture of downloaded image bytes (Texture2D.LoadImage: PNG pixels, JPEG size), named after the URL's file; null if the bytes are no image.
		internal static Texture2D DecodeTexture(byte[] bytes, string url)
		{
			Texture2D texture = new Texture2D(2, 2);
			if(bytes == null || !texture.LoadImage(bytes))
			{
				return null;
			}
			texture.name = TextureName(url);
			return texture;
		}

		internal static string TextureName(string url)
		{
			Uri uri = ToUri(url ?? "");
			string path = uri != null ? uri.AbsolutePath : (url ?? "");
			return Path.GetFileNameWithoutExtension(Uri.UnescapeDataString(path));
		}
	}
}
