/*
 * Loads the tips text for the current language from Resources and splits it into one tip per line,
 * keeping the result in tipsList. RequestLoad does nothing.
 */
using UnityEngine;
using System.Collections;

namespace App.Service
{
	// Tipsの読み込みを行います。
	public class TipsService : ServiceBase
	{
		private const char	SEPARATOR					= '\n';					// 読み込んだファイルを分ける文字
		/// <summary>
		/// {0} is filled with Localization's currentLanguage.
		/// </summary>
		private const string LOCAL_RESOURCE_PATH		= "Config/{0}/Tips";	// Resourceフォルダからロードするときの相対パス
		private const string ASSETBUNDLE_PATH			= "Master";				// AssetBundleからロードするときのディレクトリ

		public string[]		tipsList;											// tipsリスト

		// Resourcesに入っているTipsをロードしてtip名のリストを返す
		public string[] LoadTipsByConfig()
		{
			// Resourcesからテキストファイルを読み込む
			TextAsset tipText = Resources.Load(string.Format(LOCAL_RESOURCE_PATH, Localization.instance.currentLanguage)) as TextAsset;
			// 区切り文字で分けてリストへ格納する
			tipsList					= tipText.text.Split(SEPARATOR);

			// The same array stays in tipsList for later reads.
			return tipsList;
		}

		public IEnumerator RequestLoad()
		{
			yield break;
		}
	}
}
