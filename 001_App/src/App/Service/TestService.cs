/*
 * Calls server test endpoints for floors, raids, SNS SDK checks, push, stamina refill and
 * cooking-time shortening. Nested classes group the endpoints by area and are reached through the
 * static Floor, Raid and Sdk instances, while the stamina and cooking requests are instance
 * methods. Only DebugRequest reads a response.
 */
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

using App.Model;
using App.Model.Raid;

namespace App.Service
{
	/// <summary>
	/// JSに基づくテスト用サービス
	/// </summary>
	public class TestService : ServiceBase
	{

		// 床関連
		public class TestFloorService
		{
			// リクエスト結果文字列
			public string			_strResult;

			/// <summary>
			/// action is appended to the path as given, so "reset" requests .../test/floor/reset.
			/// </summary>
			public IEnumerator Request(string action)
			{
				var client = new HttpClient();
				var url = ServerConfig.ServerApiUrl + "/test/floor/" + action;

				yield return client.Execute(url);
			}

			public IEnumerator DebugRequest(string action)
			{
				var client = new HttpClient();
				var url = ServerConfig.ServerApiUrl + "/test/floor/" + action;

				yield return client.Execute(url);

				// Parses the response as a string dictionary and keeps its result entry in
				// _strResult; a null dictionary or missing key throws here.
				Dictionary<string, string> dic = client.GetResult<Dictionary<string, string> >();
				_strResult				= dic["result"];
			}
		}
		/// <summary>
		/// Static, so every TestService shares one floor helper.
		/// </summary>
		public static TestFloorService	Floor	= new TestFloorService();

		public class TestRaidService
		{
			public IEnumerator Request(string action)
			{
				var client = new HttpClient();
				var url = ServerConfig.ServerApiUrl + "/test/raid/" + action;

				yield return client.Execute(url);
			}
		}
		/// <summary>
		/// Static and shared, like Floor.
		/// </summary>
		public static TestRaidService	Raid	= new TestRaidService();

		/// <summary>
		/// SNS SDK用テストサービス.
		/// </summary>
		public class TestSDKService
		{					
			/// <summary>
			/// SNSに登録されているか判定
			/// </summary>
			public IEnumerator RequestSns()
			{
				HttpClient client = new HttpClient();				
				string url = ServerConfig.ServerApiUrl + "/test/sdksns";				
				yield return client.Execute(url);				
			}	
			/// <summary>
			/// SNSの友人が存在してるか判定
			/// </summary>
			public IEnumerator RequestSnsFriend()
			{
				HttpClient client = new HttpClient();				
				string url = ServerConfig.ServerApiUrl + "/test/sdkfriend";				
				yield return client.Execute(url);				
			}
			/// <summary>
			/// SNSの連携を解除してるか判定
			/// </summary>
			public IEnumerator RequestSnsDisconnect()
			{
				HttpClient client = new HttpClient();				
				string url = ServerConfig.ServerApiUrl + "/test/sdksnsdisconnect";				
				yield return client.Execute(url);				
			}
			/// <summary>
			/// Push判定
			/// </summary>
			public IEnumerator RequestPushRms()
			{
				HttpClient client = new HttpClient();				
				string url = ServerConfig.ServerApiUrl + "/test/pushrms";				
				yield return client.Execute(url);				
			}			
		}
		/// <summary>
		/// Static and shared, like Floor.
		/// </summary>
		public static TestSDKService	Sdk	= new TestSDKService();

		public TestService()
		{
		}
		
		/// <summary>
		/// スタミナを全快にする
		/// </summary>
		public IEnumerator RequestStaminaFull()
		{
			var client = new HttpClient();
			var url = ServerConfig.ServerApiUrl + "/test/staminafull";
			yield return client.Execute(url);
		}


		/// <summary>
		/// かまど調理時間を短縮する
		/// </summary>
		/// <returns>なし</returns>
		/// <param name="stove_id">かまどID.</param>
		/// <param name="time">短縮する時間.</param>
		public IEnumerator RequestShortenCooktime(int stove_id, int time)
		{
			var client = new HttpClient();
			// For example, stove_id 3 and time 60 give
			// .../test/shortencooktime?stove_id=3&time=60.
			var url = ServerConfig.ServerApiUrl + "/test/shortencooktime?stove_id=" + stove_id + "&time=" + time;
			yield return client.Execute(url);
		}
	}
}
