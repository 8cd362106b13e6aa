// Stands in for Unity's WWW / WWWForm: a real HTTP(S) GET, or POST of url-encoded form fields, run on a background task.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW : IYieldWait
	{
		// A self-signed certificate is accepted from a loopback host only.
		static readonly HttpClient client = new HttpClient(new HttpClientHandler {
			ServerCertificateCustomValidationCallback = (req, cert, chain, errors) => errors == SslPolicyErrors.None || req.RequestUri.IsLoopback });

		readonly Task task;

		public string error { get; private set; }
		public string text { get; private set; } = "";
		public string data { get { return text; } }

		// While the reply is pending each poll waits up to one frame's real time, so frames pace like a running player.
		bool IYieldWait.keepWaiting { get { return !task.Wait((int)(Host.FrameTime * 1000)); } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form) { task = Task.Run(() => Fetch(url, form)); }

		async Task Fetch(string url, WWWForm form)
		{
			try
			{
				var uri = new Uri(url);
				var req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, new UriBuilder(uri) { UserName = "", Password = "" }.Uri);
				if (uri.UserInfo.Length > 0)
					req.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(Uri.UnescapeDataString(uri.UserInfo))));
				if (form != null) req.Content = new FormUrlEncodedContent(form.fields);
				using (var resp = await client.SendAsync(req))
				{
					text = await resp.Content.ReadAsStringAsync();
					if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.GetBaseException().Message; }
		}
	}
}
