// Stand-in for the game engine's WWW and WWWForm: a real HTTP POST through HttpClient, which takes the http_proxy setting.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Posts the form fields URL-encoded and reports through the state of the request task.
	/// </summary>
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int value) => AddField(fieldName, value.ToString());
	}

	public class WWW : IDisposable
	{
		readonly Task<string> request;

		public WWW(string url, WWWForm form)
		{
			var proxy = Environment.GetEnvironmentVariable("http_proxy");
			var client = new HttpClient(new HttpClientHandler { Proxy = proxy == null ? null : new WebProxy(proxy), UseProxy = proxy != null });
			request = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ContinueWith(t =>
			{
				client.Dispose();
				return t.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
			});
		}

		public bool isDone => request.IsCompleted;
		public string error => request.IsFaulted ? request.Exception.GetBaseException().Message : null;
		public string text => request.IsCompletedSuccessfully ? request.Result : "";
		public void Dispose() { }
	}
}
