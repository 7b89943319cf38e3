/*
 * Runs two GET requests as coroutines and keeps each parsed reply in a property of this instance.
 * Each property is replaced on every run, so read it only after the coroutine finishes.
 */
using System.Collections;
using App.Model.ShortPeco;
using App.Service;

namespace App.View.Popup
{
	/// <summary>
	/// ペコ不足をダイヤで補うときの問い合わせ。失敗したときは結果が null のまま
	/// </summary>
	public class ShortPecoService : ServiceBase
	{
		public ShortPecoCheck ShortPecoCheck { get; protected set; }
		public ShortPecoApplyDiamond ShortPecoApplyDiamond { get; protected set; }

		/// <summary>
		/// 不足分に要るダイヤと、そのうち足りないダイヤ
		/// </summary>
		public IEnumerator RequestCheck(int shortPeco)
		{
			var url = ServerConfig.ServerApiUrl + "/shortpeco/check?peco=" + shortPeco;
			HttpClient client = new HttpClient();
			yield return client.Execute(url);
			ShortPecoCheck = client.GetResult<ShortPecoCheck>();
		}

		/// <summary>
		/// ダイヤを使って不足分のペコを補う。何のための不足かを applyType で伝える
		/// </summary>
		public IEnumerator RequestApplyDiamond(int shortPeco, ShortPecoApplyDiamond.ApplyType applyType)
		{
			// The type is sent as its enum member name through ToString, so shortPeco 30 yields a
			// query of peco=30&type= followed by that name.
			var url = ServerConfig.ServerApiUrl + "/shortpeco/apply_diamond?peco=" + shortPeco + "&type=" + applyType.ToString();
			HttpClient client = new HttpClient();
			yield return client.Execute(url);
			ShortPecoApplyDiamond = client.GetResult<ShortPecoApplyDiamond>();
		}
	}
}
