// Stand-in for UnityEngine.Networking (UnityWebRequest, WWWForm): a real HTTP POST through HttpClient, done synchronously inside SendWebRequest.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine.Networking
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class DownloadHandler
	{
		public string text { get; internal set; }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public override bool isDone => true;
		public override float progress => 1;
	}

	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly WWWForm form;
		public string url { get; private set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError { get; private set; }
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public DownloadHandler downloadHandler { get; private set; }

		UnityWebRequest(string url, WWWForm form) { this.url = url; this.form = form; downloadHandler = new DownloadHandler(); }

		public static UnityWebRequest Post(string uri, WWWForm form) { return new UnityWebRequest(uri, form); }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			Debug.Log("[UnityWebRequest] POST " + url);
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) };
				using (HttpResponseMessage response = client.Send(request))
				{
					responseCode = (long)response.StatusCode;
					downloadHandler.text = new System.IO.StreamReader(response.Content.ReadAsStream()).ReadToEnd();
					isHttpError = responseCode >= 400;
					if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				isNetworkError = true;
				error = e.Message;
			}
			return new UnityWebRequestAsyncOperation();
		}

		public void Dispose() { }
	}
}
