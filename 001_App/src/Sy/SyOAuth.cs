/*
 * Builds the Authorization header value for one request. The oauth_* fields, the URL's query pairs
 * and any posted form fields are encoded and sorted into a signature base, which is signed with
 * HMAC-SHA1. The signature is then added to the oauth_* set that becomes the header. The
 * singleton's one Random supplies every nonce.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Sy
{
	/// <summary>
	/// Signs API requests with OAuth 1.0a (HMAC-SHA1). The token has no secret of its own, so the
	/// signing key is the consumer secret followed by "&".
	/// </summary>
	public class SyOAuth : SySingleton<SyOAuth>
	{
		private const string UnreservedChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-_.~";

		private readonly Random random = new Random();

		public string GenerateAuthorizationHeader(Uri uri, string consumerKey, string consumerSecret, string token,
			string httpMethod, Dictionary<string, string> postData)
		{
			// Only these pairs reach the header, never the query or form ones; ordinal sorting
			// fixes their order.
			var oauth = new SortedDictionary<string, string>(StringComparer.Ordinal);
			oauth.Add("oauth_consumer_key", consumerKey ?? string.Empty);
			oauth.Add("oauth_nonce", GenerateNonce());
			oauth.Add("oauth_signature_method", "HMAC-SHA1");
			oauth.Add("oauth_timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
			// A null or empty token leaves oauth_token out instead of sending it blank.
			if (!string.IsNullOrEmpty(token)) {
				oauth.Add("oauth_token", token);
			}
			oauth.Add("oauth_version", "1.0");

			// Every parameter is signed: the oauth_* ones, the query's and the posted form's.
			var parameters = new List<KeyValuePair<string, string>>(oauth);
			parameters.AddRange(ParseQuery(uri.Query));
			if (postData != null) {
				parameters.AddRange(postData);
			}
			// Pairs are sorted after encoding, by name and then by value, so a name present in
			// both query and form is signed with both values.
			string normalized = string.Join("&", parameters
				.Select(p => new KeyValuePair<string, string>(UrlEncode(p.Key), UrlEncode(p.Value)))
				.OrderBy(p => p.Key, StringComparer.Ordinal)
				.ThenBy(p => p.Value, StringComparer.Ordinal)
				.Select(p => p.Key + "=" + p.Value));

			string baseUrl = uri.Scheme + "://" + uri.Host;
			// The port is written only when it is not the scheme's default: https on 443 adds
			// none, while https on 8443 adds ":8443".
			if (!uri.IsDefaultPort) {
				baseUrl += ":" + uri.Port;
			}
			baseUrl += uri.AbsolutePath;

			string signatureBase = httpMethod.ToUpperInvariant() + "&" + UrlEncode(baseUrl) + "&" + UrlEncode(normalized);
			string key = UrlEncode(consumerSecret ?? string.Empty) + "&";
			string signature;
			using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(key))) {
				signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(signatureBase)));
			}
			oauth.Add("oauth_signature", signature);

			// Values are encoded again here, so the base64 characters '+', '/' and '=' in the
			// signature appear as %2B, %2F and %3D.
			return "OAuth " + string.Join(", ", oauth.Select(p => p.Key + "=\"" + UrlEncode(p.Value) + "\""));
		}

		private string GenerateNonce()
		{
			var sb = new StringBuilder();
			for (int n = 0; n < 16; n++) {
				sb.Append(random.Next(16).ToString("x"));
			}
			return sb.ToString();
		}

		private static IEnumerable<KeyValuePair<string, string>> ParseQuery(string query)
		{
			if (string.IsNullOrEmpty(query)) {
				yield break;
			}
			// A pair without '=' gets an empty value; both sides are unescaped so UrlEncode can
			// encode them evenly, and '+' stays '+' rather than becoming a space.
			foreach (string pair in query.TrimStart('?').Split('&')) {
				if (pair.Length == 0) {
					continue;
				}
				int eq = pair.IndexOf('=');
				string name = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
				yield return new KeyValuePair<string, string>(Uri.UnescapeDataString(name), Uri.UnescapeDataString(value));
			}
		}

		/// <summary>
		/// RFC 3986 percent-encoding of the UTF-8 bytes, as OAuth asks.
		/// </summary>
		private static string UrlEncode(string value)
		{
			var sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(value ?? string.Empty)) {
				// Each UTF-8 byte is tested as a char, and bytes above 127 are never in the set,
				// so é goes out as %C3%A9.
				if (UnreservedChars.IndexOf((char)b) >= 0) {
					sb.Append((char)b);
				} else {
					sb.Append('%').Append(b.ToString("X2"));
				}
			}
			return sb.ToString();
		}
	}
}
