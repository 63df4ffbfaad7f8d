// Stand-in for Unity's WWW and WWWForm: real HTTP through HttpClient. With the GAME_SERVER setting
// every http/https request goes to that base with its own path and query; unset, the URL as written.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		internal static int inFlight;
		volatile bool done;

		public string error { get; private set; }
		public string text { get; private set; }
		public bool isDone { get { return done; } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			Interlocked.Increment(ref inFlight);
			Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage answer = form == null
						? await client.GetAsync(Route(url))
						: await client.PostAsync(Route(url), new FormUrlEncodedContent(form.fields));
					text = await answer.Content.ReadAsStringAsync();
					if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
				}
				catch (Exception e) { error = e.InnerException?.Message ?? e.Message; text = ""; }
				done = true;
				Interlocked.Decrement(ref inFlight);
			});
		}

		/// <summary>The address a request really goes to (see GAME_SERVER).</summary>
		internal static string Route(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server) || !url.StartsWith("http", StringComparison.Ordinal)) return url;
			Uri uri = new Uri(url);
			return server.TrimEnd('/') + uri.PathAndQuery;
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}
}
