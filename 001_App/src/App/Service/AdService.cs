/*
 * Fetches an ad list from the ad master URL and keeps it for AdList. It also calls the receive URL
 * without reading the reply.
 */
using System.Collections;
using System.Collections.Generic;

using App.Model;
using UnityEngine;

namespace App.Service
{
	public class AdService : ServiceBase
	{
		protected List<AdData>   addata;
		protected class ResponseList {
			public List<AdData> list;
		}
		public List<AdData> AdList { get { return this.addata; }  }

		public AdService() : base() {
		}
		
		
		/// <summary>
		/// 広告情報を取得
		/// </summary>
		/// <param name="uid">Uu identifier.</param>
		public IEnumerator RequestLoad( string uid = null) {
			string url = ServerConfig.adMasterUrl;
			if (uid != null) {
				// The uid is appended to the query as given, without escaping.
				url += "?uid=" + uid;
			}
			HttpClient client = new HttpClient ();
			yield return client.Execute( url, null );
			var res = client.GetResult<ResponseList>();
			// On a null result AdList keeps its earlier value, which is null before the first
			// success.
			if( res == null) {
				yield break;
			} else {
				this.addata = res.list;
			}
		}


		public IEnumerator OnReserve(string uid = null) {
			// Only the request is sent; the reply is not read and nothing is stored.
			string url = ServerConfig.adReceiveUrl;
			if (uid != null) {
				url += "?uid=" + uid;
			}
			HttpClient client = new HttpClient ();
			Debug.Log ("通った");
			yield return client.Execute( url, null );
		}
	}
}
