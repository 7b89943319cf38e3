// Stand-in for the game's server: an HTTP listener on 127.0.0.1 that answers each request with
// <dataDir>/<path>.json (or <path>.<key>=<value>.json for one of the request's pairs), with the HTTP status that
// the document names first ("http_status", else 200), logs every request and changes nothing when posted to.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace GameServer
{
	public class LoggedRequest
	{
		public string Method;
		public string Path;
		public Dictionary<string, string> Query = new Dictionary<string, string>();
		public Dictionary<string, string> Form = new Dictionary<string, string>();

		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.Append(Method).Append(' ').Append(Path);
			if (Query.Count > 0) {
				sb.Append('?').Append(Join(Query, "&"));
			}
			if (Form.Count > 0) {
				sb.Append(" form: ").Append(Join(Form, " "));
			}
			return sb.ToString();
		}

		static string Join(Dictionary<string, string> pairs, string separator)
		{
			var parts = new List<string>();
			foreach (var pair in pairs) {
				parts.Add(pair.Key + "=" + pair.Value);
			}
			return string.Join(separator, parts);
		}
	}

	public class StandInServer : IDisposable
	{
		static readonly Regex VersionPrefix = new Regex(@"^/v\d+(?=/|$)");
		static readonly char[] Separators = { '/', '\\' };
		const string HostToken = "{host}";
		static readonly Regex StatusField = new Regex(@"^\s*\{\s*""http_status""\s*:\s*(\d{3})");

		readonly List<LoggedRequest> requests = new List<LoggedRequest>();
		HttpListener listener;
		Task loop;

		public string DataDir { get; private set; }
		public int Port { get; private set; }
		public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }
		public TextWriter Log { get; set; } = Console.Out;

		public IReadOnlyList<LoggedRequest> Requests
		{
			get {
				lock (requests) {
					return requests.ToArray();
				}
			}
		}

		public void Start(string dataDir)
		{
			DataDir = Path.GetFullPath(dataDir);
			Port = FreePort();
			listener = new HttpListener();
			listener.Prefixes.Add(BaseUrl + "/");
			listener.Start();
			loop = Task.Run(Serve);
		}

		public void Stop()
		{
			if (listener == null) {
				return;
			}
			listener.Close();
			try {
				loop.Wait(TimeSpan.FromSeconds(5));
			} catch (AggregateException) {
			}
			listener = null;
		}

		public void Dispose()
		{
			Stop();
		}

		static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		async Task Serve()
		{
			while (listener != null && listener.IsListening) {
				HttpListenerContext context;
				try {
					context = await listener.GetContextAsync();
				} catch (Exception) {
					return;
				}
				try {
					Answer(context);
				} catch (Exception e) {
					Write("stand-in server: " + e.Message);
				}
			}
		}

		void Answer(HttpListenerContext context)
		{
			var req = context.Request;
			var logged = new LoggedRequest();
			logged.Method = req.HttpMethod;
			logged.Path = Uri.UnescapeDataString(req.Url.AbsolutePath);
			ParsePairs(req.Url.Query.TrimStart('?'), logged.Query);
			if (req.HasEntityBody) {
				string body;
				using (var reader = new StreamReader(req.InputStream, Encoding.UTF8)) {
					body = reader.ReadToEnd();
				}
				if (req.ContentType != null && req.ContentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase)) {
					ParsePairs(body, logged.Form);
				}
			}
			// Logged before answering, so a client that has its answer also finds its request in the log.
			lock (requests) {
				requests.Add(logged);
			}
			Write(logged.ToString());

			int status = 200;
			byte[] data;
			string file = DataFile(logged);
			if (file != null) {
				data = File.ReadAllBytes(file);
				// The data names the stand-in's address, chosen when it starts, as {host}: the URLs it hands out
				// (the avatar's images) lead back here.
				string text = Encoding.UTF8.GetString(data);
				if (text.Contains(HostToken)) {
					data = Encoding.UTF8.GetBytes(text.Replace(HostToken, "127.0.0.1:" + Port));
				}
				// A document that opens with "http_status" answers with that status (maintenance is a 503).
				Match named = StatusField.Match(text);
				if (named.Success) {
					status = int.Parse(named.Groups[1].Value);
				}
			} else {
				status = 404;
				data = Encoding.UTF8.GetBytes("{\"error\":404,\"message\":" + JsonConvert.ToString("no data for " + logged.Path) + "}");
			}
			var res = context.Response;
			res.StatusCode = status;
			res.ContentType = "application/json; charset=utf-8";
			res.ContentLength64 = data.Length;
			res.OutputStream.Write(data, 0, data.Length);
			res.Close();
		}

		// A file named for one of the request's pairs (query, then form) answers before the plain one, so that
		// /user/get?uid=2002 can answer another player.
		string DataFile(LoggedRequest request)
		{
			string path = VersionPrefix.Replace(request.Path, "").TrimEnd('/');
			if (path.Length == 0) {
				return null;
			}
			foreach (var segment in path.Split('/')) {
				if (segment == "..") {
					return null;
				}
			}
			string plain = Path.Combine(DataDir, path.TrimStart('/'));
			foreach (var pair in request.Query.Concat(request.Form)) {
				string named = plain + "." + pair.Key + "=" + pair.Value + ".json";
				if (pair.Key.IndexOfAny(Separators) < 0 && pair.Value.IndexOfAny(Separators) < 0 && File.Exists(named)) {
					return named;
				}
			}
			return File.Exists(plain + ".json") ? plain + ".json" : null;
		}

		static void ParsePairs(string text, Dictionary<string, string> into)
		{
			if (string.IsNullOrEmpty(text)) {
				return;
			}
			foreach (var pair in text.Split('&')) {
				if (pair.Length == 0) {
					continue;
				}
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? "" : pair.Substring(eq + 1);
				into[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
			}
		}

		void Write(string line)
		{
			var log = Log;
			if (log == null) {
				return;
			}
			lock (log) {
				log.WriteLine(line);
				log.Flush();
			}
		}
	}
}
