/*
 * Parses JSON by recursive descent over one string, with Parser holding the read position. Every
 * routine reports failure by clearing an ok flag shared by ref, and the object and array loops
 * stop once it is cleared. JsonDecode then turns any failure into null.
 */
using System.Collections;
using System.Globalization;
using System.Text;

namespace Sy
{
	/// <summary>
	/// Reads JSON into Hashtable (objects), ArrayList (arrays), string, double, bool and null.
	/// </summary>
	public static class SyMiniJSON
	{
		/// <summary>
		/// null when the text is not JSON.
		/// </summary>
		public static object JsonDecode(string json)
		{
			if (json == null) {
				return null;
			}
			var parser = new Parser(json);
			bool ok = true;
			object value = parser.ParseValue(ref ok);
			parser.SkipWhite();
			// Text after the value fails the parse: "1 x" reads 1 but is not at the end, so the
			// result is null.
			if (!ok || !parser.AtEnd) {
				return null;
			}
			// A valid "null" also returns null, so the result alone cannot tell it apart from bad
			// input.
			return value;
		}

		private class Parser
		{
			private readonly string s;
			private int i;

			public Parser(string json)
			{
				s = json;
			}

			public bool AtEnd { get { return i >= s.Length; } }

			public void SkipWhite()
			{
				while (i < s.Length && char.IsWhiteSpace(s[i])) {
					i++;
				}
			}

			public object ParseValue(ref bool ok)
			{
				SkipWhite();
				if (AtEnd) {
					ok = false;
					return null;
				}
				char c = s[i];
				if (c == '{') return ParseObject(ref ok);
				if (c == '[') return ParseArray(ref ok);
				if (c == '"') return ParseString(ref ok);
				if (c == '-' || char.IsDigit(c)) return ParseNumber(ref ok);
				// Word checks only the letters, not what follows them, so "truex" matches true and
				// the leftover x fails afterwards.
				if (Word("true")) return true;
				if (Word("false")) return false;
				if (Word("null")) return null;
				ok = false;
				return null;
			}

			private bool Word(string word)
			{
				if (string.CompareOrdinal(s, i, word, 0, word.Length) == 0) {
					i += word.Length;
					return true;
				}
				return false;
			}

			private Hashtable ParseObject(ref bool ok)
			{
				var table = new Hashtable();
				i++;
				SkipWhite();
				if (!AtEnd && s[i] == '}') {
					i++;
					return table;
				}
				while (ok) {
					SkipWhite();
					// After a comma a quote must follow, so a trailing comma, as in {"a":1,},
					// fails.
					if (AtEnd || s[i] != '"') {
						ok = false;
						break;
					}
					string key = ParseString(ref ok);
					SkipWhite();
					if (!ok || AtEnd || s[i] != ':') {
						ok = false;
						break;
					}
					i++;
					object value = ParseValue(ref ok);
					// A repeated key keeps its last value, because the indexer overwrites.
					table[key] = value;
					SkipWhite();
					if (AtEnd) {
						ok = false;
					} else if (s[i] == ',') {
						i++;
					} else if (s[i] == '}') {
						i++;
						break;
					} else {
						ok = false;
					}
				}
				return table;
			}

			private ArrayList ParseArray(ref bool ok)
			{
				var list = new ArrayList();
				i++;
				SkipWhite();
				if (!AtEnd && s[i] == ']') {
					i++;
					return list;
				}
				while (ok) {
					// A failing element is still added, as null, but ok is cleared and the loop
					// ends; "[1,]" fails because "]" cannot start a value.
					list.Add(ParseValue(ref ok));
					SkipWhite();
					if (AtEnd) {
						ok = false;
					} else if (s[i] == ',') {
						i++;
					} else if (s[i] == ']') {
						i++;
						break;
					} else {
						ok = false;
					}
				}
				return list;
			}

			private string ParseString(ref bool ok)
			{
				var sb = new StringBuilder();
				i++;
				while (true) {
					if (AtEnd) {
						ok = false;
						return null;
					}
					char c = s[i++];
					if (c == '"') {
						return sb.ToString();
					}
					// Raw control characters, newlines included, are copied as they are rather
					// than rejected.
					if (c != '\\') {
						sb.Append(c);
						continue;
					}
					if (AtEnd) {
						ok = false;
						return null;
					}
					char e = s[i++];
					switch (e) {
					case '"': sb.Append('"'); break;
					case '\\': sb.Append('\\'); break;
					case '/': sb.Append('/'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u':
						int code;
						// Exactly four characters are read as one UTF-16 unit, so a surrogate pair
						// needs two escapes; HexNumber also admits spaces around the digits within
						// those four.
						if (i + 4 > s.Length || !int.TryParse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code)) {
							ok = false;
							return null;
						}
						sb.Append((char)code);
						i += 4;
						break;
					default:
						ok = false;
						return null;
					}
				}
			}

			private object ParseNumber(ref bool ok)
			{
				int start = i;
				// The longest run of number characters goes to double.TryParse, so "1-2" fails as
				// one token, "01" gives 1, and every number comes back as a double.
				while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) {
					i++;
				}
				double number;
				if (!double.TryParse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
					ok = false;
					return null;
				}
				return number;
			}
		}
	}
}
