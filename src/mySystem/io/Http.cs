using System;
using System.Net.Http;

namespace mySystem.io
{
	// Blocking HTTP for the framework. Called from worker threads (SpForm.run), never from the
	// frame loop; throws on any failure so the caller can offer a retry.
	public class Http
	{
		private static readonly HttpClient client_ = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		/// <summary>
		/// Sends body as the POST content when post is set (null sends an empty body), else a GET,
		/// and returns the reply's bytes. A reply status other than 2xx throws.
		/// </summary>
		public static byte[] connect(string url, byte[] body, bool post)
		{
			HttpRequestMessage req = new HttpRequestMessage(post ? HttpMethod.Post : HttpMethod.Get, url);
			if (post)
			{
				req.Content = new ByteArrayContent(body ?? new byte[0]);
			}
			using (HttpResponseMessage res = client_.Send(req))
			{
				res.EnsureSuccessStatusCode();
				using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
				{
					res.Content.ReadAsStream().CopyTo(ms);
					return ms.ToArray();
				}
			}
		}
	}
}
