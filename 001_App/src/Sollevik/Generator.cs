/*
 * Makes random strings of lowercase ASCII letters and digits from one shared System.Random; length
 * 0 gives an empty string.
 */
using System.Text;

namespace Sollevik
{
	public static class Generator
	{
		private const string Chars = "abcdefghijklmnopqrstuvwxyz0123456789";
		private static readonly System.Random random = new System.Random();

		public static string RandomString(int length)
		{
			var sb = new StringBuilder(length);
			for (int i = 0; i < length; i++) {
				sb.Append(Chars[random.Next(Chars.Length)]);
			}
			return sb.ToString();
		}
	}
}
