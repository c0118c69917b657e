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

	public class UnityWebRequest : IDisposable
	{
		/// <summary>
		/// Requests time out after 30 seconds here, whereas UnityWebRequest's default timeout of 0
		/// sets no limit of its own.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly string url;
		readonly WWWForm form;
		public bool isNetworkError { get; private set; }
		public bool isHttpError { get; private set; }
		public DownloadHandler downloadHandler { get; private set; }

		UnityWebRequest(string url, WWWForm form) { this.url = url; this.form = form; downloadHandler = new DownloadHandler(); }

		public static UnityWebRequest Post(string uri, WWWForm form) { return new UnityWebRequest(uri, form); }

		/// <summary>Done when it returns: the request has already been answered.</summary>
		public AsyncOperation SendWebRequest()
		{
			Debug.Log("[UnityWebRequest] POST " + url);
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) };
				using (HttpResponseMessage response = client.Send(request))
				{
					downloadHandler.text = new System.IO.StreamReader(response.Content.ReadAsStream()).ReadToEnd();
					isHttpError = (int)response.StatusCode >= 400;
				}
			}
			catch (Exception)
			{
				isNetworkError = true;
			}
			return new AsyncOperation { doneValue = true, progressValue = 1 };
		}

		/// <summary>
		/// Disposing frees nothing here, whereas UnityWebRequest's Dispose releases its native
		/// request.
		/// </summary>
		public void Dispose() { }
	}
}
