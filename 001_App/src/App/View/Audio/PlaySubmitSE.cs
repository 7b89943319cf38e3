/*
 * Names one sound effect: instances report it through the SEName override, and the static Play
 * sends the same name straight to SyAudio without needing an instance.
 */
using Sy.Util;

namespace App.View.Audio
{
	/// <summary>
	/// 決定SE
	/// </summary>
	public class PlaySubmitSE : PlaySEBase
	{
		public const string SubmitSEName = "SE_001";

		protected override string SEName
		{
			get { return SubmitSEName; }
		}

		public static void Play()
		{
			SyAudio.PlaySE(SubmitSEName);
		}
	}
}
