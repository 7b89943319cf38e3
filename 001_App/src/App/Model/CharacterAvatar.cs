using System.Collections.Generic;

namespace App.Model
{
	/// <summary>
	/// ナビなどに出るキャラクターのアバター
	/// </summary>
	public class CharacterAvatar : ModelBase
	{
		public int id;
		public string name;
		// 向き（"front" / "reverse"）ごとの、番号 → 画像URL
		public Dictionary<string, Dictionary<string, string>> image_url;
	}
}
