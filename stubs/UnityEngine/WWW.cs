// Stand-in for Unity's WWW: real HTTP through HttpClient, file:// reads. The setting
// GAME_SERVER_URL (e.g. http://127.0.0.1:5080) replaces the scheme and host of every URL whose
// host ends in ".example", so the game's server calls reach the stand-in on this machine.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task<(byte[] body, string error)> request;
		readonly string requestUrl;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			requestUrl = url;
			request = Send(Redirect(url), postData, headers);
		}

		/// <summary>The URL as sent: ".example" hosts go to GAME_SERVER_URL when it is set.</summary>
		static string Redirect(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url.Contains("://") ? url : "http://" + url, UriKind.Absolute, out Uri u)
				|| !u.Host.EndsWith(".example")) return url;
			return server.TrimEnd('/') + u.PathAndQuery;
		}

		static async Task<(byte[], string)> Send(string url, byte[] postData, Hashtable headers)
		{
			try
			{
				if (url.StartsWith("file://")) return (File.ReadAllBytes(new Uri(url).LocalPath), null);
				var message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url.Contains("://") ? url : "http://" + url);
				if (postData != null) message.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (DictionaryEntry h in headers)
					{
						string key = h.Key.ToString(), value = h.Value == null ? "" : h.Value.ToString();
						if (key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
						{
							if (message.Content != null) message.Content.Headers.TryAddWithoutValidation(key, value);
						}
						else message.Headers.TryAddWithoutValidation(key, value);
					}
				using (var response = await client.SendAsync(message).ConfigureAwait(false))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					return response.IsSuccessStatusCode ? (body, null) : (body, (int)response.StatusCode + " " + response.ReasonPhrase);
				}
			}
			catch (Exception e) { return (new byte[0], e.GetBaseException().Message); }
		}

		/// <summary>Waits for the reply (the frames are simulated, so a request ends within one poll).</summary>
		public bool isDone { get { request.Wait(TimeSpan.FromSeconds(25)); return request.IsCompleted; } }
		public string url { get { return requestUrl; } }
		public string error { get { return isDone ? request.Result.error : null; } }
		public byte[] bytes { get { return isDone ? request.Result.body : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D(4, 4); } }
		public void Dispose() { }
	}
}
