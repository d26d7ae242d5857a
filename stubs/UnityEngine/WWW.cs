// Stand-in for the Unity engine: a web request, done at once (HTTP GET, or reading a file:// URL).
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }

		// The body as UTF-8 text, without a byte-order mark.
		public string text
		{
			get { return bytes == null ? "" : new StreamReader(new MemoryStream(bytes), System.Text.Encoding.UTF8, true).ReadToEnd(); }
		}

		public WWW(string url)
		{
			this.url = url;
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					bytes = File.ReadAllBytes(uri.LocalPath);
				}
				else
				{
					using (HttpResponseMessage response = client.GetAsync(uri).GetAwaiter().GetResult())
					{
						bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
						if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				bytes = new byte[0];
				error = e.Message;
			}
		}
	}
}
