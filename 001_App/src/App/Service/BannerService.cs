/*
 * Fetches the banner list into bannerList, and sends reopen and close requests whose replies are
 * not read.
 */
using System.Collections;
using System.Collections.Generic;

using Sy;
using App.Model;
using App.Model.Myrstn;
using UnityEngine;


namespace App.Service
{
	public class BannerService : ServiceBase
	{
		private class ResponseList {
			public List<Banner> list;
		}
		
		public List<Banner> bannerList { get; private set; }
		
		public BannerService() : base() {
		}
		
		/// <summary>
		/// バナー情報を取得.
		/// </summary>
		public IEnumerator RequestList() {
			HttpClient client = new HttpClient ();
			string url = ServerConfig.bannerList;
			yield return client.Execute( url, null );
			var responce = client.GetResult<ResponseList> ();
			// On a null result bannerList keeps its earlier value, which is null before the first
			// success.
			if(responce == null){
				yield break;
			}
			// The result is parsed a second time here instead of reusing responce.
			bannerList = client.GetResult<ResponseList>().list;
		}

		/// <summary>
		/// 一度閉じたバナーを開ける。
		/// </summary>
		public IEnumerator RequestReopen(){
			// Reopen and close only call their URLs; neither changes bannerList, which changes
			// only through RequestList.
			HttpClient client = new HttpClient ();
			string url = ServerConfig.bannerReopen;
			yield return client.Execute( url, null );
		}

		/// <summary>
		/// 一時的に閉じる.
		/// </summary>
		public IEnumerator RequestClose(){
			HttpClient client = new HttpClient ();
			string url = ServerConfig.bannerClose;
			yield return client.Execute( url, null );
		}
	}
}
