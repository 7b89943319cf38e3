/*
 * Requests the star-coin exchange index, performs an exchange and fetches the star-coin object,
 * storing each parsed result in a read-only property for callers to read after the coroutine.
 * RequestGet skips the network when a cached starCoin exists and reports no change, and it clears
 * the change flag after each fetch.
 */
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

using App.Model.StarCoin;
using Util;

namespace App.Service
{
	/// <summary>
	/// JSに基づくスターコインサービス
	/// </summary>
	public class StarCoinService : ServiceBase
	{
		// データ送信用オリジナルレスポンス
		protected class ResponseIndex
		{
			public App.Model.StarCoin.StarCoinIndex result;
		}
		
		protected class ResponseExchange
		{
			public bool result;
		}
		
		protected class ResponseGet
		{
			public App.Model.StarCoin.StarCoin star_coin;
		}



		

		public StarCoinIndex starCoinIndex { get; private set; }
		public bool exchangeResult { get; private set; }
		public App.Model.StarCoin.StarCoin starCoin{ get; private set; }
		
		public StarCoinService()
		{
		}

		/// <summary>
		/// 交換情報を取得する
		/// </summary>
		public IEnumerator RequestIndex()
		{
			var client = new HttpClient();

			var url = "/starcoin/index";

			yield return client.Execute(url);

			var response = client.GetResult<ResponseIndex>();
			if (response == null)
			{
				yield break;
			}

			// A null response keeps the previous starCoinIndex.
			starCoinIndex = response.result;
		}

		/// <summary>
		/// 交換を行う
		/// </summary>
		/// <param name="exchangeId">交換ID.</param>
		public IEnumerator RequestExchange(int exchangeId)
		{
			var client = new HttpClient();

			// StringHelper.GetToken supplies the token query parameter sent with each exchange.
			var url = string.Format("/starcoin/exchange?id={0}&token={1}", exchangeId, StringHelper.GetToken());

			yield return client.Execute(url);	

			var response = client.GetResult<ResponseExchange>();	
			if (response == null)
			{
				// A missing response counts as a failed exchange.
				exchangeResult = false;
				yield break;
			}

			exchangeResult = response.result;
		}

		/// <summary>
		/// スターコインを取得する
		/// </summary>
		/// <returns>なし</returns>
		public IEnumerator RequestGet()
		{
			// 誤送信防止のため、スターコインデータが変更を検知しなかった場合は送信しない
			if (starCoin != null && !starCoin.IsChanged())
			{
				// 何もしない
				yield break;
			}

			HttpClient client = new HttpClient();			
			string url = "/starcoin/get";		
			yield return client.Execute(url);
			ResponseGet response = client.GetResult<ResponseGet>();
			if (response == null)
			{
				yield break;
			}
			// starCoin starts null, which lets the first call through. SetChanged(false) then
			// marks the fresh copy unchanged, so later calls are skipped until something sets the
			// flag again.
			starCoin = response.star_coin;
			// 変更フラグを解除
			starCoin.SetChanged(false);
		}


	}
}
