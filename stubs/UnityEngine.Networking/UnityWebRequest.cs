// Stand-in for UnityEngine.Networking (Unity web request module): reads local files (file:// or plain paths) at once; no network, so other URLs fail as a connection error.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
	}

	public class UnityWebRequest : IDisposable
	{
		private readonly string m_Url;
		private bool m_Sent, m_Done, m_NetworkError;
		private string m_Error;

		public UnityWebRequest(string url) { m_Url = url; }

		public DownloadHandler downloadHandler { get; set; }
		public bool isDone => m_Done;
		public bool isNetworkError => m_NetworkError;
		/// <summary>
		/// Always false: Unity sets it for HTTP status codes of 400 and above, and this stub sends
		/// no HTTP requests.
		/// </summary>
		public bool isHttpError => false;
		public string error => m_Error;

		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };

		internal static string LocalPath(string uri)
		{
			if (uri == null) return null;
			if (uri.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string p = Uri.UnescapeDataString(uri.Substring("file://".Length));
				// file:///C:/x on Windows
				if (p.Length > 2 && p[0] == '/' && p[2] == ':') p = p.Substring(1);
				return p;
			}
			return uri.Contains("://") ? null : uri;
		}

		/// Does the whole request now; the returned operation is already done.
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			var op = new UnityWebRequestAsyncOperation();
			if (!m_Sent)
			{
				m_Sent = true;
				string path = LocalPath(m_Url);
				if (path == null) { m_NetworkError = true; m_Error = "Cannot connect to destination host"; }
				else
				{
					try { downloadHandler?.Receive(File.ReadAllBytes(path)); }
					catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
					{ m_NetworkError = true; m_Error = "Cannot connect to destination host"; }
				}
				m_Done = true;
			}
			op.Complete();
			return op;
		}

		/// <summary>
		/// Empty here; Unity's Dispose frees the native request and, by default, its download
		/// handler.
		/// </summary>
		public void Dispose() { }
	}

	public class DownloadHandler
	{
		private byte[] m_Data;
		public string text => m_Data == null ? null : new UTF8Encoding(false).GetString(m_Data).TrimStart('\uFEFF');
		internal virtual void Receive(byte[] bytes) { m_Data = bytes; }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler { }

	public sealed class DownloadHandlerTexture : DownloadHandler
	{
		private readonly bool m_Readable;
		private Texture2D m_Texture;

		public DownloadHandlerTexture(bool readable) { m_Readable = readable; }

		public Texture2D texture => m_Texture;

		// the image's bytes and size; pixels are the renderer's
		internal override void Receive(byte[] bytes)
		{
			base.Receive(bytes);
			m_Texture = new Texture2D(2, 2);
			m_Texture.LoadImage(bytes, !m_Readable);
		}
	}

	public static class UnityWebRequestTexture
	{
		public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerTexture(true) };
	}
}
