/*
 * Helpers for text: date strings are parsed and formatted as countdowns, relative times or
 * Japanese dates, second counts are formatted, and there are helpers for capitalisation, random
 * hex tokens, and truncation by character count or by estimated display width.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Util
{
	public class StringHelper
	{
		public static DateTime Date2Str(string str)
		{
			// DateTime.Parse uses the current culture and throws a FormatException on text it
			// cannot parse.
			DateTime time = DateTime.Parse(str);
			return time;
		}

		public static string Date2CloseTimeString(string str)
		{
			DateTime time = Date2Str(str);
			TimeSpan ts = time - DateTime.Now;
			string closeString = "あと";
			// Hours are counted as a total of the span, so 26 hours left shows あと26時間.
			if(ts.TotalHours < 1)
				return closeString + ts.Minutes.ToString() + "分";
			return closeString + ((int)ts.TotalHours).ToString() + "時間";
		}

		//以下書式
		//2013年10月7日 13:19
		//DATE_TYPE_BBS (App.Prefs.Account.DATE_TYPE.BBS)
		public static string Date2BbsFormatString(string str)
		{
			return Date2Str(str).ToString("yyyy年M月d日 HH:mm");
		}

		public static string Date2FormatString(string str,int type = (int)DATE_FORMAT_TYPE.DEFAULT)
		{
			DateTime time = Date2Str(str);
			TimeSpan ts1 = DateTime.Now - time;
			TimeSpan ts2 = System.DateTime.Now.AddDays(-1) - time;
			int cYear = System.DateTime.Now.Year - time.Year;

			//today
			if((ts1.Days >= 0 && ts1.Days < 1) || 
			   (ts2.Days >= 0 && ts2.Days < 1 && 3 > System.DateTime.Now.Hour))
			{
				return time.ToString("HH:mm");
			}

			//yesterday
			if(ts2.Days >= 0 && ts2.Days < 1)
			{
				return "昨日";
			}

			//this year
			if(cYear >= 0 && cYear < 1 )
			{
				return time.ToString("MM/dd");
			}

			return time.ToString("yyyy/MM/dd");
		}

		/// <summary>
		/// タイム文字（秒）を時間と分に置き換えます。
		/// </summary>
		/// <returns>時間、分のフォーマット型文字列。</returns>
		/// <param name="time">秒単位のタイム。</param>
		public static string Time2FormatString(int time)
		{
			const int OneHourSec = 3600;
			// 取得した秒から足し算でしないと日を跨ぐ場合におかしくなる.
			int h = Convert.ToInt32( time / OneHourSec);
			int m = Convert.ToInt32( ( time / 60 ) - (h * 60) );
			int s = Convert.ToInt32( time - (m * 60) - (h*60*60) );

			string time_string;
			
			if(h >= 1)
			{
				// 1時間以上：○時間○○分
				time_string = string.Format("{0}時間{1:D2}分", h, m);
			}
			else if(m >= 1)
			{
				// 1分以上 ： ○分○○秒
				time_string = string.Format("{0}分{1:D2}秒", m, s);
			}
			else
			{
				// 上記以外 ： ○秒
				time_string = string.Format("{0}秒", s);
			}
			return time_string;
		}

		public static string UpperToFirst(string str) {
			// Example: "hELLO" becomes "Hello"; null or empty input returns an empty string.
			return string.IsNullOrEmpty(str) ? string.Empty : char.ToUpper(str[0]) + str.Substring(1).ToLower();
		}

		public static string GetToken()
		{
			// Sixteen random bytes, each written as two lowercase hex digits, give a 32-character
			// token.
			byte[] bin = new byte[16];
			new RNGCryptoServiceProvider().GetBytes(bin);
			
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < bin.Length; i++)
			{
				sb.AppendFormat("{0:x2}", bin[i]);
			}
			return sb.ToString();
		}
		
		/// <summary>
		/// Characters that take one byte in UTF-8 count as 1 and every other character counts as 2,
		/// so "aあ" gives 3.
		/// </summary>
		public static int ByteLength(string str)
		{
			int num = 0;
			foreach (char c in str)
			{
				num += ByteUTF8(c);
			}

			return num;
		}
		
		public static string TruncateString(string msg, int length)
		{
			string smsg = msg;
			// Example: "hello" with length 3 gives "hel..."; the suffix is added beyond the limit.
			if(smsg.Length > length)
			{
				smsg = msg.Substring(0, length);
				smsg += "...";
			}
			return smsg;
		}

		public static string TruncateStringByLabel(string str, int width, string suffix = "...")
		{
			if (str.Length <= width){
				return str;
			}
			
			float currentWidth = 0f;
			float maxWidth = width;

			StringBuilder sb = new StringBuilder();
			foreach (char c in str) {
				// Single-byte characters weigh 0.58 and all others weigh 1; for example width 3
				// with "abcdef" reaches 3.48 at "f", which gives "abcde...".
				currentWidth += ByteUTF8(c) == 1 ? 0.58f : 1f;
				if(currentWidth > maxWidth)
				{
					sb.Append(suffix);
					break;
				}
				sb.Append(c);
			}
			
			return sb.ToString();
		}
		
		private static int ByteUTF8(char c)
		{
			return Encoding.UTF8.GetByteCount(c.ToString()) == 1 ? 1 : 2;
		}

		/// <summary>
		/// The values match the int that Date2FormatString takes as its type parameter.
		/// </summary>
		private enum DATE_FORMAT_TYPE
		{
			DEFAULT = 0,
			HISTORY = 1,
			BBS = 2,
			DAILY_QUEST = 3
		}
	}
}
