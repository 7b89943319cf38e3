/*
 * Reads and writes the settings screen's three volume levels directly on SyAudio and holds no
 * state of its own. Each save sets one level and then calls SyAudio.SaveConfig, so every slider
 * change is stored at once.
 */
using Sy.Util;

namespace App.Service
{
	/// <summary>
	/// 設定画面の音量（0〜1）。SyAudioの設定として端末に保存する
	/// </summary>
	public static class SettingAudioService
	{
		public static float BgmFloatValue
		{
			get { return SyAudio.BGMVolume; }
		}

		public static float SeFloatValue
		{
			get { return SyAudio.SEVolume; }
		}

		public static float CvFloatValue
		{
			get { return SyAudio.CVVolume; }
		}

		public static void SaveBGM(float value)
		{
			SyAudio.BGMVolume = value;
			SyAudio.SaveConfig();
		}

		public static void SaveSE(float value)
		{
			SyAudio.SEVolume = value;
			SyAudio.SaveConfig();
		}

		public static void SaveCV(float value)
		{
			SyAudio.CVVolume = value;
			SyAudio.SaveConfig();
		}
	}
}
