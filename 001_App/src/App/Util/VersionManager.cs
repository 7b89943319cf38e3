/*
 * Remembers which server-config versions the loaded masters came from and reports which of them
 * the server has changed since. CopyFromServerConfig must be called after loading; until then
 * every IsChange property is false. Each property reads SyServerConfig again on every access, so
 * the answer follows the latest server config.
 */
using Sy;

namespace App.Util
{
	/// <summary>
	/// 読み込み済みマスターのバージョンを覚えておき、サーバー設定のバージョンと比べる
	/// </summary>
	public class VersionManager
	{
		protected string audioVersion;
		protected string avatarVersion;
		protected string interiorVersion;
		protected string shopVersion;
		protected string foodVersion;
		protected string featureVersion;

		public bool IsChangeAudioVersion    { get { return IsChange(audioVersion,    SyServerConfig.audioVersion); } }
		public bool IsChangeAvatarVersion   { get { return IsChange(avatarVersion,   SyServerConfig.avatarVersion); } }
		public bool IsChangeInteriorVersion { get { return IsChange(interiorVersion, SyServerConfig.interiorVersion); } }
		public bool IsChangeShopVersion     { get { return IsChange(shopVersion,     SyServerConfig.shopVersion); } }
		public bool IsChangeFoodVersion     { get { return IsChange(foodVersion,     SyServerConfig.foodVersion); } }
		public bool IsChangeFeatureVersion  { get { return IsChange(featureVersion,  SyServerConfig.featureVersion); } }

		public bool IsChangedAnyVersion()
		{
			// True as soon as one of the six differs; the remaining ones are not evaluated.
			return IsChangeAudioVersion
				|| IsChangeAvatarVersion
				|| IsChangeInteriorVersion
				|| IsChangeShopVersion
				|| IsChangeFoodVersion
				|| IsChangeFeatureVersion;
		}

		/// <summary>
		/// マスターを読み込んだ後に呼び、現在のサーバー設定のバージョンを記録する
		/// </summary>
		public void CopyFromServerConfig()
		{
			audioVersion    = SyServerConfig.audioVersion;
			avatarVersion   = SyServerConfig.avatarVersion;
			interiorVersion = SyServerConfig.interiorVersion;
			shopVersion     = SyServerConfig.shopVersion;
			foodVersion     = SyServerConfig.foodVersion;
			featureVersion  = SyServerConfig.featureVersion;
		}

		// Nothing recorded yet means nothing has been loaded that could be out of date.
		private static bool IsChange(string loaded, string current)
		{
			// An exact string comparison, so any difference counts as a change, not only a higher
			// version.
			return loaded != null && loaded != current;
		}
	}
}
