/*
 * Holds notification on/off settings fetched from the server and answers whether a given notice
 * may be sent. Initialize runs Load, then LoadToServer, then RequestLoad through
 * SyGlobal.BeginCoroutine, which fills setting and noticeList. Every query method loops over
 * noticeList, so it is null until that load has finished. RequestSaveNotices updates matching
 * local entries, raises the per-type change events, then posts the values.
 */
using UnityEngine;
using System.Collections;
using App.Model;
using System.Collections.Generic;

namespace App.Service
{
	/// <summary>
	/// 通知サービス
	/// </summary>
	public class SettingNoticeService : ServiceBase
	{

		public Setting setting;

		/// <summary>
		/// 通知設定リスト
		/// </summary>
		public List<Setting.NoticeSetting> noticeList;

		/// <summary>
		/// 体力全快データの通知OON/OFF
		/// </summary>
		public event System.Action<bool> OnChangeStaminaFull;
		/// <summary>
		/// 一個料理クック完成の通知ON/OFF
		/// </summary>
		public event System.Action<bool> OnChangeCookFinish;
		/// <summary>
		/// すべての料理クック完成の通知ON/OFF
		/// </summary>
		public event System.Action<bool> OnChangeCookFinishAll;

		public SettingNoticeService() : base()
		{

		}

		/// <summary>
		/// 通知設定を取得する
		/// </summary>
		/// <param name="type">Type.</param>
		public bool GetNoticeSetting(NoticeType type){
		
			// The first entry with the matching type wins, and a type absent from the list reads
			// as off.
			foreach (Setting.NoticeSetting set in noticeList) {
				
				if (set.type == type) {
					
					return set.val;
				
				}
			
			}
			
			return false;
		
		}

		public IEnumerator Initialize()
		{
			yield return SyGlobal.BeginCoroutine(Load(), false);
		}

		private IEnumerator Load()
		{
			setting = new Setting();
			//サーバからロードする
			yield return SyGlobal.BeginCoroutine(LoadToServer(), false);
		}

		private IEnumerator LoadToServer(){
		
			yield return SyGlobal.BeginCoroutine(RequestLoad(), false);
		
		}

		public class ResponseSetting{

			public Setting setting;
		
		}

		public IEnumerator RequestLoad()
		{
			string url = ServerConfig.settingLoadUrl;
			
			HttpClient client = new HttpClient();
			
			yield return client.Execute(url, null);
			
			ResponseSetting response = client.GetResult<ResponseSetting>();

			// If GetResult returns null, a new Setting is used, so noticeList is still built from
			// GetNoticeSetting.
			this.setting = response == null ? new Setting() : response.setting;
			noticeList = setting.GetNoticeSetting();
		}

		/// <summary>
		/// 通知設定一括保存
		/// </summary>
		/// <param name="list">List.</param>
		public IEnumerator RequestSaveNotices(List<Setting.NoticeSetting> list){
		
			Dictionary<string, int> postDict = new Dictionary<string, int> ();

			foreach (Setting.NoticeSetting set in list) {
			
				// Keys are each entry's columTypeString, so Dictionary.Add throws if two entries
				// in list share one.
				postDict.Add (set.columTypeString, Setting.NoticeSetting.GetValueToInt (set.val));

				foreach (Setting.NoticeSetting curSet in noticeList) {
				
					// Entries are matched by columName, not type, and an event fires only when the
					// value actually changes. Local state is updated before the request is sent,
					// whatever its outcome.
					if(set.columName == curSet.columName && curSet.val != set.val){
					
						curSet.val = set.val;
						OnChange(curSet);
					
					}
				
				}
			
			}
			
			string json = JsonFx.JsonWriter.Serialize(postDict);

			Dictionary<string, string> postParam = new Dictionary<string, string>();
			// The whole map travels as one JSON string under the "settings" key.
			postParam.Add("settings", json);
			
			HttpClient client = new HttpClient();
			
			yield return client.Execute(ServerConfig.settingSaveNoticesUrl, postParam);
		
		}

		/// <summary>
		/// 設定の変更チェック
		/// </summary>
		/// <param name="setting">Setting.</param>
		private void OnChange(Setting.NoticeSetting setting)
		{
			if (setting == null)
			{
				return;
			}

			// Each event fires only for its own type, so other types change noticeList without
			// notifying anyone.
			if (setting.type == NoticeType.Stamina_full && OnChangeStaminaFull != null)
			{
				OnChangeStaminaFull(setting.val);
			}

			if (setting.type == NoticeType.Cook_finish && OnChangeCookFinish != null)
			{
				OnChangeCookFinish(setting.val);
			}

			if (setting.type == NoticeType.Cook_finish_all && OnChangeCookFinishAll != null)
			{
				OnChangeCookFinishAll(setting.val);
			}
		}

		/// <summary>
		/// 通知をしても良いか判定。機能設定と時間帯設定
		/// </summary>
		/// <returns><c>true</c>, if send was caned, <c>false</c> otherwise.</returns>
		public bool CanSend(NoticeType type){
		
			//時間帯が不正ならskip
			if (!CanSendTimeZone ()) {
			
				return false;
			
			}
			// After the time-band check, the type's own flag decides, and unlike GetNoticeSetting
			// an unlisted type is allowed.
			foreach (Setting.NoticeSetting set in noticeList) {
			
				if(set.type == type){
				
					return set.val;
				
				}
			
			}
			
			return true;
		
		}

		/// <summary>
		/// 時間帯設定で通知を良いか判定
		/// </summary>
		/// <returns><c>true</c>, if send time zone was caned, <c>false</c> otherwise.</returns>
		public bool CanSendTimeZone(){
		
			// The current time band is itself looked up as a NoticeType entry, and a missing entry
			// blocks sending.
			NoticeType current = Setting.getCurrentTimeZone ();
			
			foreach (Setting.NoticeSetting set in noticeList) {
			
				if(set.type == current){
				
					return set.val;
				
				}
			
			}
			
			return false;
		
		}
	}
}
