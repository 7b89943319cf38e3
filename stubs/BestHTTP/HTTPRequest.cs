// Stand-in for BestHTTP's HTTPRequest: sends the request through System.Net.Http on a worker task; its state and
// response change on the engine's frame loop (see HTTPManager).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BestHTTP.Forms;

namespace BestHTTP
{
	/// <summary>
	/// Send starts the request on a worker task through HttpClient and queues it with HTTPManager;
	/// on the next frame, Deliver waits for that task and copies over its state, response and
	/// exception. Once the overall Timeout has passed, the request ends as TimedOut, any other
	/// cancellation as ConnectionTimedOut, and any other failure as Error. POST fields are sent
	/// url-encoded.
	/// </summary>
	public enum HTTPMethods
	{
		Get,
		Post,
	}

	public enum HTTPRequestStates
	{
		Initial,
		Queued,
		Processing,
		Finished,
		Error,
		ConnectionTimedOut,
		TimedOut,
	}

	public class HTTPRequest
	{
		class Outcome
		{
			public HTTPRequestStates State;
			public HTTPResponse Response;
			public Exception Exception;
		}

		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
		Task<Outcome> task;

		public HTTPRequest(Uri uri)
		{
			Uri = uri;
			MethodType = HTTPMethods.Get;
			ConnectTimeout = TimeSpan.FromSeconds(20);
			Timeout = TimeSpan.FromSeconds(60);
			IsKeepAlive = HTTPManager.KeepAliveDefaultValue;
			State = HTTPRequestStates.Initial;
		}

		public Uri Uri { get; private set; }
		public HTTPMethods MethodType { get; set; }
		public TimeSpan ConnectTimeout { get; set; }
		public TimeSpan Timeout { get; set; }
		public bool DisableRetry { get; set; }
		public HTTPFormUsage FormUsage { get; set; }
		public HTTPRequestStates State { get; private set; }
		public HTTPResponse Response { get; private set; }
		public Exception Exception { get; private set; }
		bool IsKeepAlive { get; set; }

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddHeader(string name, string value)
		{
			headers.Add(new KeyValuePair<string, string>(name, value));
		}

		public HTTPRequest Send()
		{
			State = HTTPRequestStates.Queued;
			task = Task.Run(Run);
			HTTPManager.Enqueue(this);
			return this;
		}

		// Called from the frame loop: the answer arrives in the frame after Send, however long the network took
		// (bounded by the timeouts), because the engine's clock does not follow the wall clock.
		internal void Deliver()
		{
			Outcome outcome = task.GetAwaiter().GetResult();
			Response = outcome.Response;
			Exception = outcome.Exception;
			State = outcome.State;
		}

		async Task<Outcome> Run()
		{
			var outcome = new Outcome();
			var handler = new SocketsHttpHandler {
				ConnectTimeout = ConnectTimeout,
				UseCookies = HTTPManager.IsCookiesEnabled,
			};
			using (var client = new HttpClient(handler)) {
				client.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
				using (var timeout = new CancellationTokenSource(Timeout)) {
					try {
						using (var message = Message()) {
							using (var answer = await client.SendAsync(message, timeout.Token)) {
								byte[] data = await answer.Content.ReadAsByteArrayAsync(timeout.Token);
								outcome.Response = new HTTPResponse((int)answer.StatusCode, data);
								outcome.State = HTTPRequestStates.Finished;
							}
						}
					} catch (OperationCanceledException e) {
						outcome.State = timeout.IsCancellationRequested ? HTTPRequestStates.TimedOut : HTTPRequestStates.ConnectionTimedOut;
						outcome.Exception = e;
					} catch (Exception e) {
						outcome.State = HTTPRequestStates.Error;
						outcome.Exception = e;
					}
				}
			}
			return outcome;
		}

		HttpRequestMessage Message()
		{
			var message = new HttpRequestMessage(MethodType == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, Uri);
			if (MethodType == HTTPMethods.Post) {
				message.Content = new FormUrlEncodedContent(fields);
			}
			message.Headers.ConnectionClose = !IsKeepAlive;
			foreach (var header in headers) {
				if (message.Headers.TryAddWithoutValidation(header.Key, header.Value)) {
					continue;
				}
				// Content-Language and the like belong to the body; a GET gets an empty one to carry them.
				if (message.Content == null) {
					message.Content = new ByteArrayContent(new byte[0]);
				}
				message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
			}
			return message;
		}
	}
}
