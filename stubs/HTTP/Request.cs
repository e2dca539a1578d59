// Stand-in of the outside UnityHTTP library's Request and Response, not the library itself: a
// real HTTP request whose callback runs on the thread that sent it, as the engine's frames run it.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace HTTP
{
	public class Request
	{
		static readonly HttpClient client = new HttpClient();

		readonly string method;
		readonly string uri;
		public string Text;
		public Response response;
		readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

		public Request(string method, string uri)
		{
			this.method = method;
			this.uri = uri;
		}

		public void AddHeader(string name, string value)
		{
			headers.Add(new KeyValuePair<string, string>(name, value));
		}

		/// <summary>Any status reaches the callback as it is; a failed connection as status 0 with an empty Text.</summary>
		public async void Send(Action<Request> callback)
		{
			HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method.ToUpperInvariant()), uri);
			if (Text != null) {
				message.Content = new ByteArrayContent(Encoding.UTF8.GetBytes(Text));
			}
			foreach (KeyValuePair<string, string> header in headers) {
				if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value)) {
					message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
			}
			try {
				HttpResponseMessage answer = await client.SendAsync(message);
				response = new Response { status = (int)answer.StatusCode, Text = await answer.Content.ReadAsStringAsync() };
			} catch (HttpRequestException) {
				response = new Response { status = 0, Text = "" };
			}
			// A reply that came before the await checked for it carries on here at once, so the callback waits for a frame.
			await Task.Yield();
			callback(this);
		}
	}

	public class Response
	{
		public int status;
		public string Text;
	}
}
