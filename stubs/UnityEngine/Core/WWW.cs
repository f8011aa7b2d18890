// Stand-in for Unity's engine (UnityEngine): WWW (real HTTP through HttpClient on the thread pool, or a local file)
// and WWWForm. Hosts ending in ".example" go to EngineHost.WebRedirect when it is set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		/// <summary>The fields as application/x-www-form-urlencoded bytes.</summary>
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_fields)
					sb.Append(sb.Length > 0 ? "&" : "").Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly string m_url;
		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		volatile bool m_done;
		string m_error, m_text;
		byte[] m_bytes = new byte[0];
		readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();
		AssetBundle m_bundle;

		public WWW(string url) : this(url, null) { }
		/// <summary>POSTs the form's fields (GET when form is null).</summary>
		public WWW(string url, WWWForm form)
		{
			m_url = url;
			byte[] post = form == null ? null : form.data;
			Task.Run(() => Fetch(post));
		}

		async Task Fetch(byte[] post)
		{
			try
			{
				string target = EngineHost.RedirectUrl(m_url);
				if (target.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) m_bytes = File.ReadAllBytes(new Uri(target).LocalPath);
				else if (!target.Contains("://")) m_bytes = File.ReadAllBytes(target);
				else
				{
					using (HttpRequestMessage req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, target))
					{
						if (post != null)
						{
							req.Content = new ByteArrayContent(post);
							req.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
						}
						using (HttpResponseMessage resp = await s_http.SendAsync(req, m_cancel.Token))
						{
							m_bytes = await resp.Content.ReadAsByteArrayAsync(m_cancel.Token);
							m_headers["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
							foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers) m_headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
							foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers) m_headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
							if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
						}
					}
				}
			}
			catch (OperationCanceledException) { m_error = m_cancel.IsCancellationRequested ? "Aborted" : "Request timeout"; }
			catch (Exception e) { m_error = e.Message; }
			finally { m_done = true; }
		}

		public string url { get { return m_url; } }
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Progress here is only 0 until the fetch ends and 1 after, while Unity's WWW reports
		/// fractions as the download proceeds.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		/// <summary>Null on success; otherwise what went wrong (an HTTP status other than 2xx included).</summary>
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text
		{
			get
			{
				if (!m_done) return "";
				if (m_text == null)
					using (StreamReader r = new StreamReader(new MemoryStream(m_bytes), Encoding.UTF8, true)) m_text = r.ReadToEnd();
				return m_text;
			}
		}
		public Dictionary<string, string> responseHeaders { get { return m_done ? m_headers : new Dictionary<string, string>(); } }
		/// <summary>Any successful download stands for a bundle of blank art (see AssetBundle).</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_done || m_error != null) return null;
				if ((object)m_bundle == null)
				{
					string leaf = m_url.Split('?')[0];
					m_bundle = new AssetBundle(leaf.Substring(leaf.LastIndexOf('/') + 1));
				}
				return m_bundle;
			}
		}
		public void Dispose() { if (!m_done) m_cancel.Cancel(); }
	}
}
