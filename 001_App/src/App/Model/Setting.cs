/*
 * Holds a user's profile text and push-notification flags, storing each flag as an int where 1
 * means on. GetNoticeSetting turns those flags into toggle rows: it loads a JSON array of columns
 * from a Unity Resources text asset, builds one NoticeSetting per column, and flags the final row
 * with isLast. Each row reads its on/off value and its NoticeType from the push_ field of this
 * Setting that matches the column's type string. getCurrentTimeZone separately maps the local
 * clock hour to one of the four time-zone notice types.
 */
using System.Collections.Generic;
using System.Linq;
using JsonFx;
using UnityEngine;
using System;

namespace App.Model{
	/// <summary>
	/// 設定情報.
	/// </summary>
	public class Setting : ModelBase{
		/// <summary>
		/// Resources path to the notice column definitions, given without a file extension as
		/// Resources.Load expects.
		/// </summary>
		const string NOTICE_SETTING_PATH	= "Config/SettingNotice";
		
		// Notice
		public string nickname;
		public string gender;
		public string profile;
		/// <summary>
		/// SetNoticeParams treats a push_ flag as on only when it equals 1; any other value reads
		/// as off.
		/// </summary>
		public int push_bbs;
		public int push_freq;
		public int push_present;
    public int push_raid_help;
	  public int push_cook_help;
    public int push_castle_request_team;
    public int push_castle_bbs_write;
    public int push_cook_finish;
    public int push_cook_finish_all;
    public int push_stamina_full;
    public int push_info;
    public int push_tz_morning;
		public int push_tz_daytime;
		public int push_tz_night;
		public int push_tz_midnight;
		
		/// <summary>
		/// 現在のタイムゾーンのプッシュ通知タイプを取得する.
		/// </summary>
		public static NoticeType getCurrentTimeZone(){
			// Local hour from 0 to 23: for example, 14 falls in 12–17 and gives Tz_Daytime, while
			// 3 matches no range and drops to Tz_Midnight, which covers 0–5.
			int hour = System.DateTime.Now.Hour;
			if(6 <= hour && hour <= 11){
				return NoticeType.Tz_Morning;
			}else
			if(12 <= hour && hour <= 17){
				return NoticeType.Tz_Daytime;
			}else
			if(18 <= hour && hour <= 23){
				return NoticeType.Tz_Night;
			}else{
				return NoticeType.Tz_Midnight;
			}
		}
		/// <summary>
		/// One toggle row built from a column definition, with its value copied from the parent
		/// Setting when it is constructed.
		/// </summary>
		public class NoticeSetting : ModelBase{
			public string				columTypeString;
			public string				columName;
			public bool					val;
			private Setting			parent;
			private bool 				isInitialize;
			public NoticeType		type;
			public bool					isLast;
			
			/// <summary>
			/// コンストラクタ.
			/// </summary>
			public NoticeSetting(NoticeColumn notice, Setting parent){
				// Initialize runs before anything else because SetNoticeParams reads the parent
				// reference that it stores.
				Initialize(notice.type, parent);
				this.columTypeString= notice.type;
				this.columName			= notice.label;
			}
			private void Initialize(string type, Setting parent){
				this.parent = parent;
				isInitialize = true;
				SetNoticeParams (type);
			}
			
			public static int GetValueToInt (bool val)
			{
				// Inverse of the == 1 reading in SetNoticeParams: true becomes 1, false becomes 0.
				return (val == false) ? 0: 1;
			}
			
			private void SetNoticeParams(string type){
				// Any type string not listed here reaches default, which reads push_bbs and
				// reports Bbs.
				switch(type){
				case "push_bbs"				: val = (parent.push_bbs == 1); 			this.type = NoticeType.Bbs;				break;
				case "push_freq"			: val = (parent.push_freq == 1); 			this.type = NoticeType.Freq;			break;
				case "push_present"			: val = (parent.push_present == 1); 		this.type = NoticeType.Present;			break;
 				case "push_cook_help"		: val = (parent.push_cook_help == 1); 		this.type = NoticeType.Cook_help;		break;
				case "push_castle_request_team" : val = (parent.push_castle_request_team == 1);  this.type = NoticeType.Castle_Request_Team;  break;
        case "push_castle_bbs_write" : val = (parent.push_castle_bbs_write == 1);  this.type = NoticeType.Castle_Bbs_Write;  break;
        case "push_cook_finish" : val = (parent.push_cook_finish == 1);  this.type = NoticeType.Cook_finish;  break;
        case "push_cook_finish_all" : val = (parent.push_cook_finish_all == 1);  this.type = NoticeType.Cook_finish_all;  break;
        case "push_stamina_full" : val = (parent.push_stamina_full == 1); this.type = NoticeType.Stamina_full; break;
        case "push_info" : val = (parent.push_info == 1); this.type = NoticeType.Info; break;
				case "push_tz_morning"		: val = (parent.push_tz_morning == 1); 		this.type = NoticeType.Tz_Morning;		break;
				case "push_tz_daytime"		: val = (parent.push_tz_daytime == 1); 		this.type = NoticeType.Tz_Daytime;		break;
				case "push_tz_night"		: val = (parent.push_tz_night == 1); 		this.type = NoticeType.Tz_Night;		break;
				case "push_tz_midnight"		: val = (parent.push_tz_midnight == 1); 	this.type = NoticeType.Tz_Midnight;		break;
				default						: val = (parent.push_bbs == 1); 			this.type = NoticeType.Bbs;				break;
				}
			}
			/// <summary>
			/// 初期化が行われているかを返す.
			/// </summary>
			/// <returns><c>true</c>, if initialize was ised, <c>false</c> otherwise.</returns>
			public bool IsInitialize(){
				return isInitialize;
			}
			/// <summary>
			/// セーブ用のシャローコピーを返す
			/// </summary>
			public NoticeSetting SimpleCopy(){
				// MemberwiseClone makes a shallow copy, so val and type are copied but the parent
				// Setting stays shared; changing the copy's val leaves the original row and the
				// parent's flags as they were.
				return MemberwiseClone() as NoticeSetting;
			}
			/// <summary>
			/// 選択した項目が時間帯による通知かどうかを判断する
			/// </summary>
			/// <returns><c>true</c>, if time zone was ised, <c>false</c> otherwise.</returns>
			public bool IsTimeZone(){
				// Matches the prefix anywhere in the string, so "push_tz_night" returns true and
				// "push_bbs" returns false.
				return columTypeString.IndexOf("push_tz_") >= 0;
			}
		}
		
		/// <summary>
		/// 保存されている通知設定から構築したリストを返す
		/// </summary>
		public List<NoticeSetting> GetNoticeSetting(){
			// Each call reloads the resource and builds new rows; an empty column array makes
			// Last() throw InvalidOperationException.
			var list = new List<NoticeSetting>(getNoticeColomn());
			list.Last().isLast = true;
			return list;
		}
		
		/// <summary>
		/// SettingNoticeからNoticeのリストを取得する.
		/// </summary>
		IEnumerable<NoticeSetting> getNoticeColomn(){
			NoticeColumn[] list = LoadNoticeSettingColums();
			foreach(NoticeColumn columns in list){
				// Each row is built when the iterator is enumerated, so it reflects the push_
				// fields as they stand at that moment.
				yield return new NoticeSetting(columns, this);
			}
		}
		
		/// <summary>
		///　NoticeSettingColumを展開して返す.
		/// </summary>
		public static NoticeColumn[] LoadNoticeSettingColums(){
			// The as cast yields null if the asset is missing or is not a TextAsset, and reading
			// .text in the parse step then throws.
			TextAsset resource = UnityEngine.Resources.Load(NOTICE_SETTING_PATH) as TextAsset;
			return ParseNoticeSettingRoutine(resource);
		}
		
		protected static NoticeColumn[] ParseNoticeSettingRoutine(TextAsset textAssset){
			return JsonReader.Deserialize<NoticeColumn[]>(textAssset.text);
		}
	}
}
