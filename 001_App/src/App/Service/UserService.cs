/*
 * Loads and holds the player's own user, another user being visited, and a few side results
 * through HTTP request coroutines. RequestOwnUser does a full load on the first call, or whenever
 * ReloadOwnUser is true, then starts the recipe, interior, closet and consume requests and waits
 * on the shared API wait queue. Otherwise it only patches selected fields through
 * RequestSimplestatus, which needs the own user already loaded. The OwnUser setter keeps a single
 * User instance by copying new data into it, and it raises onUserUpdate. ScheduledUpdate repeats
 * RequestOwnUser on a timer until DisableScheduledUpdate is called, and it raises
 * onScheduledUpdated after each pass.
 */
using System;
using System.Collections;
using App.Model;
using UnityEngine;
using App.UnityWrap;
using App.Util;

namespace App.Service
{
    public class UserService
    {
        public const string RANDOM_FROM_ROOM = "room";
        public const string RANDOM_FROM_HELP = "help";
        public const string RANDOM_FROM_TUTORIAL = "tutorial";
        /// <summary>
        /// Starts true so the first RequestOwnUser does a full load; RequestSimplestatus
        /// dereferences ownUser, so it needs that load first.
        /// </summary>
        protected bool reloadOwnUser = true;
        protected User ownUser;
        protected User otherUser;
        protected int activeUid;

        /// <summary>
        /// Serves both as the running flag of ScheduledUpdate and as its stop signal.
        /// </summary>
        protected bool canScheduledUpdate = false;

		protected Model.Myrstn.LuckyBox luckyBox;

        public bool ReloadOwnUser
		{
			get { return reloadOwnUser; }
			set { reloadOwnUser = value; }
		}

        protected bool isErrorReloadOwnUser = false;
        public bool IsErrorReloadOwnUser { get { return isErrorReloadOwnUser; } set { isErrorReloadOwnUser = value; }}
        /// <summary>
        /// Backing delegate for onUserUpdate, invoked by the OwnUser setter after each assignment.
        /// </summary>
        private OnUserUpdate cuo;
        public event OnUserUpdate onUserUpdate
        {
            add { this.cuo += value; }
            remove { this.cuo -= value; }
        }

        public User OwnUser
        {
            get { return ownUser; }
            set
            {
                // The first assignment stores the object; later ones copy into it, so references
                // to OwnUser held elsewhere see the new values.
                if (ownUser == null)
                {
                    ownUser = value;
                }
                else
                {
                    // Stamina is set through its property before Copy runs.
                    ownUser.Stamina = value.stamina;
                    ownUser.Copy(value);
                }

                // Raised on every assignment, including the first.
                if (cuo != null) { cuo(); }
            }
        }

        public User OtherUser { get { return otherUser; } }

		public Model.Myrstn.LuckyBox LuckyBox { get { return luckyBox; } }

        public App.Model.LevelupResult LevelupResult { get; private set; }

        public int ActiveUid
        {
            get { return activeUid; }
        }

        /// <summary>
        /// Backing delegate for onScheduledUpdated, invoked after each timed reload.
        /// </summary>
        private OnScheduledUpdated cup;
        public event OnScheduledUpdated onScheduledUpdated
        {
            add { this.cup += value; }
            remove { this.cup -= value; }
        }

        public bool existClearQuest
        {
            get {
                // Read from the quest prefs on each access, not cached.
                return Prefs.Abstract<Prefs.Quest>.GetInstance().ExistClearQuest(); }
        }


        public int RandomVisitorUid { get; private set; }


        public DiamondCurrency DiamondCurrency { get; private set; }
		
		/// <summary>
		/// オーナーユーザーを読み込む
		/// </summary>
		public IEnumerator RequestOwnUser()
        {
			// シンプルステータスを取得
			if (!ReloadOwnUser) {
				// When no full reload is requested, only the light status is fetched and the rest
				// of this method is skipped, including the follow-up service requests.
				yield return SyGlobal.BeginCoroutine (RequestSimplestatus (), false);
				yield break;
			}
		
			string url = "/user/get";
			
			HttpClient client = new HttpClient ();
			yield return client.Execute (url);   

			ResponseUser response = client.GetResult<ResponseUser> ();
			if (response != null) {
				if (ownUser != null) {
					if( ownUser.level < response.user.level) {
					}

					if(ownUser.friend_num != response.user.friend_num) {
					}

				}
				
				// Goes through the setter, so onUserUpdate fires and the existing User object is
				// reused.
				OwnUser = response.user;
			} 
			else {
				
				// With no response the code below is skipped, whether or not a user was loaded before.
				yield break;
			}

            // While stamina is below full, auto recovery restarts with the server's remaining
            // time; when stamina is full, recovery is stopped.
            if (!OwnUser.IsStaminaFull()) SySingleton<Util.AppStaminaAutoRecovery>.GetInstance().ForcePlay(OwnUser.next_stamina_recover_remain_time); // MEMO スタミナ回復の自動実行
            else                          SySingleton<Util.AppStaminaAutoRecovery>.GetInstance().Stop();

			// Later calls, including those from ScheduledUpdate, fetch only the simple status
			// until something sets ReloadOwnUser back to true.
			ReloadOwnUser = false;

			// stoveの基準時間を設定する
			float baseTime = UnityEngine.Time.realtimeSinceStartup;
			foreach (var s in OwnUser.stoves) {
				s.SetCurrentStateCheckTime(baseTime);
			}
			
			// Emptied before the follow-up requests start, so entries left from earlier calls
			// cannot hold up the loop below; RequestUserRecipe adds one entry and removes it after
			// its call.
			AppInitialize.apiWaitQueue.Clear ();
			// 他のサービスも呼んで置きたいので別に呼んじゃう(その際APIの完了を待たない)

			SyGlobal.BeginCoroutine (Global.UserRecipeService.RequestUserRecipe(), false);
			SyGlobal.BeginCoroutine (Global.InteriorItemService.GetUserInterior(OwnUser.uid), false);
			SyGlobal.BeginCoroutine (Global.UserClosetService.RequestUserCloset(), false);
			SyGlobal.BeginCoroutine (Global.UserConsumeService.RequestUserConsume(), false);

			// Polls at each frame end until the queue is empty; the follow-up requests are not
			// awaited one by one.
			while (AppInitialize.apiWaitQueue.Count != 0) {
				yield return new WaitForEndOfFrame ();
			}
			
			// Cleared only after a full load has completed.
			IsErrorReloadOwnUser = false;
		}
		
		public IEnumerator RequestValidGuid(string guid, Action<bool, int> OnFinish)
		{
			// The guid goes into the query string as given.
			string url = "/user/validguid?guid=" + guid;

			HttpClient client = new HttpClient ();
			yield return client.Execute (url);
			
			ResponseValidUser result = client.GetResult<ResponseValidUser> ();
			// On a failed call the callback still runs, with false and uid 0, so callers always
			// get an answer.
			if (result != null) {
				OnFinish (result.valid, result.uid);
			} else {
				OnFinish (false, 0);
			}
		}
		
		public IEnumerator RequestOtherUser(string uid, bool isLuckyBoxforceAppear = false)
		{
			// Example: uid "42" with isLuckyBoxforceAppear true builds
			// "/user/get?uid=42&luckybox_force_appear=1".
			string url = "/user/get?uid=" + uid;
			if(isLuckyBoxforceAppear){
                url += "&luckybox_force_appear=1";
            }

			HttpClient client = new HttpClient ();
			yield return client.Execute (url);   
			
			ResponseUser response = client.GetResult<ResponseUser> ();
			if (response == null) {
				
				// On failure, otherUser and luckyBox keep their previous values.
				yield break;
			}

			// The lucky box comes from the same response as the visited user, so both are replaced
			// together.
			otherUser = response.user;
			luckyBox = response.lucky_box;

			// stoveの基準時間を設定する
			float baseTime = UnityEngine.Time.realtimeSinceStartup;
			foreach (var s in otherUser.stoves) {
				s.SetCurrentStateCheckTime(baseTime);
			}
		}

        /// <summary>
        /// レベルアップリザルトを取得する
        /// </summary>
        /// <returns></returns>
        public IEnumerator RequestLevelupResult()
        {
            string url = ServerConfig.ServerApiUrl + "/user/levelupResult";

            HttpClient client = new HttpClient();
            yield return client.Execute(url);

            var response = client.GetResult<ResponseLevelupResult>();
            if (response != null)
            {
                // A failed call leaves the last LevelupResult in place.
                LevelupResult = response.result;
            }
        }

		// ランダムなユーザーIDを取得
		public IEnumerator RequestRandomVisitor(int current_uid, bool includeNpc = false, string randomFrom = RANDOM_FROM_ROOM)
		{
			// Example: current_uid 123, includeNpc true and randomFrom "help" give
			// "/user/randomvisitor?current_uid=123&from=help&is_include_npc=1".
			string url = "/user/randomvisitor?current_uid=" + current_uid.ToString() +
                    	 "&from=" + randomFrom;
			if (includeNpc) {
				url += "&is_include_npc=1";
			}
			HttpClient client = new HttpClient ();
			yield return client.Execute (url);   
			
			ResponseRandomVisitor response = client.GetResult<ResponseRandomVisitor> ();
			if (response != null) {
				
				RandomVisitorUid = response.random_visitor_uid;
			} else {
				// 404の場合はNPCを指定する。
				RandomVisitorUid = 1;
			}
		}

        /// <summary>
        /// ダイヤ通貨情報をリクエストする
        /// </summary>
        /// <returns>The diamond currency.</returns>
        public IEnumerator RequestDiamondCurrency()
        {

            string url = "/user/getDiamondCurrencies";

            HttpClient client = new HttpClient();
            yield return client.Execute(url);

            var response = client.GetResult<ResponseDiamondCurrencies>();
            if (response != null)
            {
                // A failed call leaves DiamondCurrency unchanged.
                DiamondCurrency = response.result;
            }
        }
		
		/// <summary>
		/// Request the simplestatus.
		/// </summary>
		/// <returns>The simplestatus.</returns>
		public IEnumerator RequestSimplestatus()
		{
			string url = "/user/simplestatus";
			HttpClient client = new HttpClient ();
			yield return client.Execute (url);
			
			ResponseSimplestatus response = client.GetResult<ResponseSimplestatus>();
			if (response != null)
			{
				// Fields are written straight onto ownUser without the OwnUser setter, so
				// onUserUpdate is not raised and stamina bypasses the Stamina property.
				ownUser.exp = response.exp;
				ownUser.diamond = response.diamond;
				ownUser.peco = response.peco;
				ownUser.stamina = response.stamina;
				// Stoves and tables are replaced by the server's arrays, so the check time below
				// is set on the new stove objects.
				ownUser.stoves = response.stoves;
                ownUser.tables = response.tables;
				
				// stoveの基準時間を設定する
				float baseTime = UnityEngine.Time.realtimeSinceStartup;
				foreach (var s in OwnUser.stoves) {
					s.SetCurrentStateCheckTime(baseTime);
				}
			}
		}

        /// <summary>
        /// ユーザーをリセットする
        /// </summary>
        /// <returns>The user.</returns>
        public IEnumerator ResetUser()
        {
            string url = "/user/reset";
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
        }

        /// <summary>
        /// Shared by RequestOwnUser and RequestOtherUser; lucky_box is only read for other users.
        /// </summary>
        protected class ResponseUser
        {
            public User user;
            public Model.Myrstn.LuckyBox lucky_box;
		}


        protected class ResponseLevelupResult
        {
            public App.Model.LevelupResult result;
        }

		protected class ResponseRandomVisitor
		{
			public int random_visitor_uid;
		}

		protected class ResponseValidUser {
			public bool valid;
			public int uid;
		}

        protected class ResponseDiamondCurrencies
        {

            public DiamondCurrency result;
        }
		
		/// <summary>
		/// The subset of user fields that RequestSimplestatus copies onto the loaded own user.
		/// </summary>
		protected class ResponseSimplestatus
		{
			public int exp;
			public int diamond;
			public int peco;
			public int stamina;
			public System.Collections.Generic.List<Model.Kitchen.Stove> stoves;
			public Model.Floor.Table []tables;				// テーブルの数だけはサーバー様から貰いたいので…(テーブルはフロアに依存しないのでここに置く)
		}
        /// <summary>
        /// 定期的なユーザーデータ更新を行う
        /// </summary>
        /// <returns>The scheduled update.</returns>
        public IEnumerator ScheduledUpdate(float seconds = 60)
        {
            // A second call while a loop is running returns at once, so only one timer loop runs.
            if (canScheduledUpdate) { yield break; }
            canScheduledUpdate = true;

            while (canScheduledUpdate)
            {
                // Example: with the default 60, a reload happens about every 60 seconds plus the
                // time the request takes, since each wait starts only after the previous reload.
                yield return new WaitForSeconds(seconds);

                // Checked again after the wait, so a stop requested during it skips the reload.
                if (canScheduledUpdate)
                {
                    yield return SyGlobal.BeginCoroutine(RequestOwnUser(), false);
                    // Raised after RequestOwnUser finishes, whether it made a full or a light
                    // load.
                    if (cup != null) { cup(); }
                }
            }
        }

        public void SetClearQuest(bool isClear, Prefs.Quest.QuestType type)
        {
            Prefs.Quest.GetInstance().SetClearFlag(isClear, type);
        }

        public void DisableScheduledUpdate()
        {
            // Takes effect at the loop's next check; the current wait still runs out.
            canScheduledUpdate = false;
        }

        public delegate void OnUserUpdate();
        public delegate void OnScheduledUpdated();
    }
}
