// Stand-in for Unity's WWW and WWWForm: real HTTP through HttpClient in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		byte[] data;
		string err;
		Texture2D tex;

		public bool isDone => done;
		public string error => done ? err : null;
		public byte[] bytes => done ? data ?? new byte[0] : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public Texture2D texture
		{
			get
			{
				if (!done || data == null) return null;
				if (tex == null) { tex = new Texture2D(2, 2); tex.LoadImage(data); }
				return tex;
			}
		}

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
				foreach (var h in headers)
					if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
					{
						request.Content.Headers.Remove(h.Key);
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
			Task.Run(() => Send(request));
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (var response = await client.SendAsync(request, cancel.Token))
				{
					data = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						err = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				err = e.Message;
			}
			done = true;
		}

		public void Dispose() => cancel.Cancel();

	}

	public class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (body.Length > 0) body.Append('&');
			body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}

		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

		public byte[] data => Encoding.UTF8.GetBytes(body.ToString());

		public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
	}
}
