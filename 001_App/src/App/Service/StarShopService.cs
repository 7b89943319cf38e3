/*
 * Loads a star-shop content list and buys one entry, exposing the list as contents and the
 * purchase outcome as purchaseResult. RequestList is generic, so the caller picks which
 * StarShopContent subtype the JSON list is parsed into. RequestIndex returns at once without a
 * request.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

using App.Model.StarShop;
using Util;

namespace App.Service
{
	/// <summary>
	/// JSに基づくスターショップサービス
	/// </summary>
	public class StarShopService : ServiceBase
	{
		/// <summary>
		/// 一覧表示情報
		/// </summary>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public class ResponseList<T> where T: StarShopContent
		{
			public List<T> list;
		}
		
		/// <summary>
		/// 購入処理情報
		/// </summary>
		public class ResponsePurchase
		{
			public bool result;
		}




		/// <summary>
		/// Typed as the non-generic IList so lists of any content subtype fit; items come back as
		/// object and need a cast to the type that was requested.
		/// </summary>
		public IList contents { get; private set; }
		public bool purchaseResult { get; private set; }

		public StarShopService()
		{
		}

		/// <summary>
		/// 情報を取得する
		/// </summary>
		public IEnumerator RequestIndex()
		{
			yield break;
		}

		/// <summary>
		/// 一覧を取得する
		/// </summary>
		/// <param name="starShopId">ショップID.</param>
		/// <param name="shopType">ショップ種別.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public IEnumerator RequestList<T>(int starShopId, string shopType) where T: StarShopContent
		{
			var url = string.Format("/starshop/list?star_shop_id={0}&shop_type={1}", starShopId, shopType);
			var client = new HttpClient();
			
			yield return client.Execute(url);
			
			var response = client.GetResult<ResponseList<T>>();
			if (response == null)
			{
				// On a null response the earlier contents stay.
				yield break;
			}
			
			contents = response.list;
		}

		/// <summary>
		/// 購入を行う
		/// </summary>
		/// <param name="starShopId">ショップID.</param>
		/// <param name="contentIndex">Index.</param>
		public IEnumerator RequestPurchase(int starShopId, int contentIndex)
		{
			// The token from StringHelper.GetToken goes with each purchase next to the shop id and
			// content index.
			var url = string.Format("/starshop/purchase?star_shop_id={0}&content_index={1}&token={2}", starShopId, contentIndex, StringHelper.GetToken());
			var client = new HttpClient();
			
			yield return client.Execute(url);

			var response = client.GetResult<ResponsePurchase>();

			if (response == null)
			{
				// エラー時は失敗とする
				purchaseResult = false;
				yield break;
			}
			
			// Only a parsed response can set true.
			purchaseResult = response.result;
		}
	}
}
