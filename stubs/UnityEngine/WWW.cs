// Stand-in for Unity's WWW: a real HTTP GET through HttpClient, which honours the standard proxy
// variables (http_proxy); isDone turns true when the answer is in, texture decodes PNG.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		readonly Task<byte[]> request;
		readonly string url;

		public WWW(string url) {
			this.url = url;
			request = Get(url);
		}
		static async Task<byte[]> Get(string url) {
			using (var answer = await client.GetAsync(url)) {
				answer.EnsureSuccessStatusCode();
				return await answer.Content.ReadAsByteArrayAsync();
			}
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string error {
			get { return !request.IsCompleted || request.Status == TaskStatus.RanToCompletion ? null : request.Exception.GetBaseException().Message; }
		}
		byte[] bytes { get { return isDone && error == null ? request.Result : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return Texture2D.FromPNG(bytes, url); } }
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
