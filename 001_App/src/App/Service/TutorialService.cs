/*
 * Runs the tutorial's server calls as coroutines. Each call builds a URL, yields on
 * HttpClient.Execute, then reads either a typed result or an error. Results are left in public
 * fields and properties (validateResult, tutorialAvatar, tutorialProgress, tutorialGacha) for
 * callers to read once the coroutine ends. Save requests report failure only through an optional
 * OnError callback, and the steps after the request still run. Asset downloads first fetch a path
 * list into assetDefinitions, then poll AssetDownloader once per fixed update until nothing
 * remains. The static background download publishes its counts in static fields, which
 * IsTutorialDownloading and GetTutorialDownloadingRate read.
 */
using System.Collections;
using System.Collections.Generic;
using Sy;
using App.Model;
using App.Model.Interior;
using App.Prefs;
using System;
using App.Model.Tutorial;
using App.Controller.Common;
using UnityEngine;
using Sy.Util;

namespace App.Service {

    //******************************************************
    // チュートリアルAPIサービス
    //******************************************************
    public class TutorialService : ModelBase {

        //エラー値保持
        public ResponseValidation validateResult = null;

        //アバターデータ取得先
        public TutorialAvatar tutorialAvatar = null;

        /// <summary>
        /// Paths from /tutorial/filelist. RequestDownloadAssetBundleList writes them and
        /// LoadAssetBundleAll reads them; the value is null when no response arrived.
        /// </summary>
        private string[] assetDefinitions = null;
        /// <summary>
        /// Stays -1 until LoadAssetBundleAll starts a download; after that it holds the id used to
        /// poll the remaining count.
        /// </summary>
        public int DownloadId = -1;
        private App.Model.Interior.Room[] bundleRooms = null;
        /// <summary>
        /// Decremented by either callback of loadAssetBundle, once per load.
        /// </summary>
        protected int resourceCount = 0;

        //チュートリアル取得済みデータ
        public App.Model.Tutorial.TutorialProgress tutorialProgress { get; private set; }

        //チュートリアルガチャデータ取得済みデータ
		public App.Model.Tutorial.TutorialGacha tutorialGacha { get; private set; }

		/// <summary>
		/// Written only by DownloadBackgroundAssetFileList and read by the two static progress
		/// methods. Both counts go back to 0 when that loop ends, so a positive remaining count
		/// means a download is in progress.
		/// </summary>
		private static int bgDLFileTotalCount = 0, bgDLFileRemainCount = 0;

		public TutorialService () {}

		//------------------------------------------------------------------------------
		/// <summary>
		/// チュートリアル用ダウンロード中かどうか
		/// </summary>
		/// <returns>true / false</returns>
		//------------------------------------------------------------------------------
		public static bool IsTutorialDownloading() {
			return bgDLFileRemainCount > 0;
		}

		//------------------------------------------------------------------------------
		/// <summary>
		/// チュートリアル用ダウンロード中のダウンロード率取得
		/// </summary>
		/// <returns>100:100% | 47: 47%...</returns>
		//------------------------------------------------------------------------------
		public static int GetTutorialDownloadingRate() {
			
			// While idle, or when the total is zero, the rate is reported as 100, which also
			// avoids dividing by zero.
			if ( !IsTutorialDownloading() || bgDLFileRemainCount <= 0 || bgDLFileTotalCount <= 0) {
				return 100;
			} else {
				// Example: total 40 and remaining 21 give 19 done, and 19 / 40 * 100 = 47.5, which
				// floors to 47.
				int dlCount = ( bgDLFileTotalCount - bgDLFileRemainCount );
				return Mathf.FloorToInt( ( float )dlCount / ( float )bgDLFileTotalCount * 100 );
			}
			
		}

        //チュートリアル進捗状況
        public IEnumerator RequestProgress() {
            string url = "/tutorial/progress";

            var client = new HttpClient();
            yield return client.Execute(url, null);
            var response = client.GetResult<ResponseProgress>();
            // If there is no response, tutorialProgress keeps its previous value, which is null if
            // it was never loaded.
            if (response != null) {
                tutorialProgress = response.progress;
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// ニックネーム、招待コード入力チェック
        /// result : bool true : 成功 / false : nickname or code is invalid 
        /// error_type : TutorialErrorType NICKNAME_INVALID : ニックネームエラー / CODE_INVALID : 招待コードが無い
        /// </summary>
        //------------------------------------------------------------------------------
        public IEnumerator RequestCheckInput( TutorialInput input ) {
            // EscapeDataString keeps characters such as spaces or '&' in the nickname from
            // splitting the query. The code parameter is added only when an invite code was
            // entered.
            string url = ServerConfig.tutorialCheckInputUrl + "?nickname=" + System.Uri.EscapeDataString(input.nickname);
			if ( input.inviteCode != null && input.inviteCode.Length > 0 ) {
				url += "&code=" + System.Uri.EscapeDataString( input.inviteCode );
            }

            var client = new HttpClient();
            yield return client.Execute(url, null);
            var response = client.GetResult<ResponseValidation>();
            // The result is stored even when it is null, replacing any earlier result, so callers
            // must check it for null.
            validateResult = response;
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// アバターデータ取得
        /// </summary>
        //------------------------------------------------------------------------------
        public IEnumerator RequestLoadAvatar() {
            string url = ServerConfig.tutorialLoadAvatar;

            var client = new HttpClient();
            yield return client.Execute(url, null);

            var avatarData = client.GetResult<ResponseTutorialAvatar>();
            // A missing response yields a new empty TutorialAvatar rather than null. A response
            // without avatars still leaves the field null.
            tutorialAvatar = ( avatarData == null ? new TutorialAvatar() : avatarData.avatars );
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// ニックネーム・招待コードの情報登録
        /// </summary>
        //------------------------------------------------------------------------------
        public IEnumerator RequestSaveInput( TutorialInput input, System.Action OnError = null ) {
            string url = ServerConfig.tutorialSaveInputUrl + "?nickname=" + System.Uri.EscapeDataString(input.nickname.ToString());
            if ( !string.IsNullOrEmpty( input.inviteCode ) && input.inviteCode.Length > 0 ) {
                url += "&code=" + System.Uri.EscapeDataString(input.inviteCode);
            }

            var client = new HttpClient();
            yield return client.Execute(url, null);
            // An error is reported only through OnError. Without a callback, a failure ends the
            // coroutine silently.
            SyApiError err = client.GetError();
            
            if( err != null && OnError != null ) {
                OnError();
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// アバター決定リクエスト
        /// </summary>
        //------------------------------------------------------------------------------
        public IEnumerator RequestSaveAvatar( TutorialInput input, System.Action OnError = null ) {
            // The ids in TutorialInput are zero-based, and the server receives them one-based. For
            // example, avatarId 0 is sent as face_id=1.
            // The saved avatar is the user's: the next user request reads it back.
            Global.UserService.ReloadOwnUser = true;
            string url = ServerConfig.tutorialSaveAvatarUrl +
			     "?face_id=" + (input.avatarId + 1) +
                 "&hair_id=" + (input.hairId + 1) +
                 "&dress_id=" + (input.cordeId + 1) +
                 "&gender=" + input.gender.ToString();

            var client = new HttpClient();
            yield return client.Execute(url, null);
            SyApiError err = client.GetError();
            if( err != null && OnError != null ) {
                OnError();
            }

			// The local step is recorded even after a failed request, because OnError does not
			// stop the coroutine.
			SaveLocalStep( "avatar" );
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// 自室インテリア選択リクエスト
        /// </summary>
        //------------------------------------------------------------------------------
        public IEnumerator RequestSaveInterior( TutorialInput input, System.Action OnError = null ) {
			// The server takes one-based ids; for example, a roomId of 2 is sent as room_id=3.
			int roomId = ( input.roomId + 1 );

			string url = ServerConfig.tutorialSaveInteriorUrl + "?room_id=" + roomId;

            var client = new HttpClient();
            yield return client.Execute(url, null);
            SyApiError err = client.GetError();
            if( err != null && OnError != null ) {
                OnError();
            }

			// The preference stores the same one-based id that was sent, whatever the request's
			// outcome.
			App.Prefs.Tutorial.GetInstance().roomId = roomId;

			SaveLocalStep( "interior" );
        }

		//------------------------------------------------------------------------------
		/// <summary>
		/// 1回ガチャを回す
		/// </summary>
		//------------------------------------------------------------------------------
		public IEnumerator RequestGacha() {
			var client = new HttpClient();
			yield return client.Execute( "/tutorial/gacha", null );
			var response = client.GetResult<ResponseGacha>();
			// If there is no response, tutorialGacha keeps its previous value.
			if ( response != null ) {
				tutorialGacha = response.gacha;
			}
		}

        //------------------------------------------------------------------------------
        //ステップ到達を記録・報酬配布
        //string step : 進行ステップ
        //------------------------------------------------------------------------------
		public IEnumerator RequestStepDone( string step ) {
			// Runs the two-argument overload with no error callback and waits on it through
			// SyGlobal.BeginCoroutine.
			yield return SyGlobal.BeginCoroutine(RequestStepDone( step, null ), false);
		}

		//------------------------------------------------------------------------------
        //ステップ到達を記録・報酬配布
        //string step : 進行ステップ
        //------------------------------------------------------------------------------
		public IEnumerator RequestStepDone( string step, System.Action OnError ) {
			// An unknown step is rejected before anything is stored locally or sent; only OnError
			// is called.
			if ( !TutorialProgress.IsValidStep( step ) ) {
				App.UnityWrap.Debug.LogError( "Invaid step : " + step );
				if ( OnError != null )
					OnError();
				yield break;
			}

			// The step is written to the cached user before the request, so it shows the new step
			// even if the server call then fails.
			if ( !SaveLocalStep( step ) ) {
				yield break;
			}

			// The server may grant rewards for the step, so the own user is marked to be reloaded.
			Global.UserService.ReloadOwnUser = true;
            // For example, the step "avatar" produces the query ?tutorial=avatar.
            string url = ServerConfig.tutorialStepDoneUrl + string.Format( "?tutorial={0}", step );

            var client = new HttpClient();
            yield return client.Execute(url, null);
            SyApiError err = client.GetError();
            
            if( err != null && OnError != null ) {
                OnError();
            }
		}

        //------------------------------------------------------------------------------
        /// <summary>
        /// チュートリアル完了・機能解放
        /// </summary>
        //------------------------------------------------------------------------------
        public IEnumerator RequestOpen( Action OnError = null ) {
            string url = ServerConfig.tutorialOpenUrl;
            // The open user's status comes with the next user request.
            Global.UserService.ReloadOwnUser = true;

            var client = new HttpClient();
            yield return client.Execute(url, null);
            SyApiError err = client.GetError();
            // With an error but no callback, control falls into the else branch: the completion
            // event is sent and the result is read anyway.
            if (err != null && OnError != null)
            {
                OnError();
            }
            else
            {
                SyAnalyticsManager.SendEventTutorialCompleted();

                var response = client.GetResult<ResponseOpen>();
                // Copies the currencies, level, experience, tables and friend limit onto the
                // cached user. This is skipped when there is no response or no cached user.
                if (response != null && Global.UserService.OwnUser != null)
                {
                    Global.UserService.OwnUser.peco        = response.peco;
                    Global.UserService.OwnUser.diamond     = response.diamond;
                    Global.UserService.OwnUser.level       = response.level;
                    Global.UserService.OwnUser.exp         = response.exp;
                    Global.UserService.OwnUser.tables      = response.tables;
                    Global.UserService.OwnUser.max_friend_num      = response.max_friend_num;
                }
            }
        }

        /// <summary>
        /// The response shape shared by both file list endpoints: a flat array of asset paths.
        /// </summary>
        public class ResponseAssetBundleParams
        {
            public string[] list;
        }

        public IEnumerator LoadAssetBundleAll( LoadingBarController loadingController) {

			// The path list has to be loaded first, because everything below reads
			// assetDefinitions.
			yield return SyGlobal.BeginCoroutine(RequestDownloadAssetBundleList(), false);
			
			// A null or empty list means there is nothing to download; the loading bar is then
			// never touched.
			if ( assetDefinitions == null || ( assetDefinitions != null && assetDefinitions.Length <= 0) ) {
				yield break;
			}

			// Works on a copy, so assetDefinitions itself keeps its Interior entries.
			List<string> definitions = new List<string>( assetDefinitions );
			// Walking from the end keeps the remaining indexes valid while entries are removed.
			for( var i = definitions.Count - 1; i >= 0; i-- ) {
				string s = definitions[ i ];
				// A case-sensitive substring test: any path containing "Interior" anywhere is left
				// out of this download.
				if ( s.Contains( "Interior" ) ) {
					definitions.Remove( s );
				}
			}

            DownloadId = AssetDownloader.Instance.Download(definitions);
			var downloadCount = AssetDownloader.Instance.GetRemainingDownloadCount( DownloadId );
            if( loadingController != null ) {
                // CalcStep receives the starting count of files left; OnForward then receives each
                // new count until it reaches zero.
                loadingController.CalcStep( downloadCount );
            }
			while ( downloadCount > 0 ) {
				// Polls once per physics step rather than blocking.
				yield return new WaitForFixedUpdate();
				downloadCount = AssetDownloader.Instance.GetRemainingDownloadCount( DownloadId );

                if( loadingController != null ) {
                    loadingController.OnForward( downloadCount );
                }
			}
        }

        public IEnumerator loadAssetBundle(string path, string bundle_name, Type type ) {

            // Both callbacks decrement resourceCount, so a load counts as finished whichever
            // callback fires.
            yield return SyGlobal.BeginCoroutine(SyResources.Instance.Load((GameObject)null, path, bundle_name, type,
				(UnityEngine.Object obj) => { resourceCount--; return; },
				(UnityEngine.Object obj) => { resourceCount--; return; }
            ), false);
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// assetbundleファイルリストの取得
        /// </summary>
        //------------------------------------------------------------------------------
        public IEnumerator RequestDownloadAssetBundleList()
        {
            string url = ServerConfig.ServerApiUrl + "/tutorial/filelist";

            var client = new HttpClient();
            yield return client.Execute(url, null);

            var Responce = client.GetResult<ResponseAssetBundleParams>();
            // A missing response leaves assetDefinitions null, which makes LoadAssetBundleAll
            // return early.
            assetDefinitions = (Responce == null ? null : Responce.list);
        }

		//------------------------------------------------------------------------------
        /// <summary>
        /// ヘッダー除くアセットバンドルのバックグラウンドDL必須ファイルDL
        /// </summary>
        //------------------------------------------------------------------------------
        public static IEnumerator RequestBackgroundFileList() {
            string url = ServerConfig.ServerApiUrl + "/tutorial/backgroundfilelist";
            
            var client = new HttpClient();
            yield return client.Execute(url, null);
            
            var Responce = client.GetResult<ResponseAssetBundleParams>();
            // Downloads only when the list has entries. This method leaves the static progress
            // counters unchanged.
            if ( Responce != null && Responce.list != null && Responce.list.Length > 0 ) {
                
                List<string> definitions = new List<string>( Responce.list );
                // A local id; this static method has no access to the instance field DownloadId.
                int DownloadId = AssetDownloader.Instance.Download(definitions);
                var downloadCount = AssetDownloader.Instance.GetRemainingDownloadCount( DownloadId );

                while ( downloadCount > 0 ) {
                    yield return new WaitForFixedUpdate();
                    downloadCount = AssetDownloader.Instance.GetRemainingDownloadCount( DownloadId );
                }
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// すべてのアセットバンドルのバックグラウンドDLを試みる
		/// ダウンロード終わらなかったら次回起動時にダウンロード
        /// </summary>
        //------------------------------------------------------------------------------
        public static IEnumerator DownloadBackgroundAssetFileList() {
			// OwnUser must already be loaded. Users for whom IsOpen() is true skip the whole
			// download.
			if ( !Global.UserService.OwnUser.IsOpen() ) {
				List<string> definitions = new List<string>();
				foreach ( var def in AssetDownloader.Instance.AssetDefinitions.Values ) {
		            // Only zip, raw and audio assets are queued, minus the ones IsTopDownloadList
		            // already names.
		            if( def.AssetType == AssetType.Zip || def.AssetType == AssetType.Raw || def.AssetType == AssetType.Audio ) {
						if ( !IsTopDownloadList( def ) ) {
							definitions.Add(def.Path);
						}
		            }
		        }

				int DownloadId = AssetDownloader.Instance.Download(definitions);
				// Total and remaining start at the same count, so the rate starts at 0, or at 100
				// when nothing is queued.
				bgDLFileRemainCount = bgDLFileTotalCount = AssetDownloader.Instance.GetRemainingDownloadCount( DownloadId );
				while ( bgDLFileRemainCount > 0 ) {
					yield return new WaitForFixedUpdate();
					bgDLFileRemainCount = AssetDownloader.Instance.GetRemainingDownloadCount( DownloadId );
					
					App.UnityWrap.Debug.Log( string.Format( "DownloadBackgroundAssetFileList Remain {0} : Total {1} | Rate {2}", bgDLFileRemainCount, bgDLFileTotalCount, GetTutorialDownloadingRate() ) );
				}
				
				// Resetting both counts makes IsTutorialDownloading false and the rate 100.
				bgDLFileRemainCount = bgDLFileTotalCount = 0;
			}
		}

		//------------------------------------------------------------------------------
        /// <summary>
        /// 今から始めるDLリストにあるかを判定
		/// チュートリアル前・ヘッダーのNowLoadDisplay用
        /// </summary>
        //------------------------------------------------------------------------------
        public static bool IsTopDownLoadListItem( AssetDefinition def ) {
			// Other asset types always return false. Zip, raw and audio assets return true for
			// every asset once the user is open; before that, only for the ones IsTopDownloadList
			// names.
			if( def.AssetType == AssetType.Zip || def.AssetType == AssetType.Raw || def.AssetType == AssetType.Audio ) {
				if ( Global.UserService.OwnUser.IsOpen() ) {
					return true;
				} else {
					if ( IsTopDownloadList( def ) ) {
						return true;
					}
				}
            }
			return false;
		}

		public static bool IsTopDownloadList( AssetDefinition def ) {
			// Matching is by substring of the URL. For example, ".../Avatar_Front_14.zip" matches
			// its own entry but not "Avatar_Front_1.zip", because the text "1.zip" does not occur
			// in "14.zip".
			if( 
				//ローディング用
				def.Url.Contains( "assetbundle/common/Avatar/Avatar_Front_0.zip" ) ||		//No.0:basic00         Avatar - Front_0.zip'
				def.Url.Contains( "assetbundle/common/Avatar/Avatar_Front_1.zip" ) ||		//No.1:Regular cloth   Avatar - Front_1.zip'
				def.Url.Contains( "assetbundle/common/Avatar/Avatar_Front_4.zip" ) ||		//No.4:WEDDING CLOTH 1 Avatar - Front_4.zip'
				def.Url.Contains( "assetbundle/common/Avatar/Avatar_Front_5.zip" ) ||		//No.5:WEDDING CLOTH 2 Avatar - Front_5.zip'
				def.Url.Contains( "assetbundle/common/Avatar/Avatar_Front_14.zip" ) ||		//No.14:Nurse_A        Avatar - Front_14.zip'
				def.Url.Contains( "assetbundle/common/Avatar/NPC_Front.zip" ) ||			//NPC head							 NPC - Front.zip'
				def.Url.Contains( "assetbundle/common/Recipe_Thumb_256_0.zip" ) ||			//Recipe_Thumb_256_0.zip'		 
				def.Url.Contains( "assetbundle/common/Recipe_Thumb_256_3.zip" ) ||			//Recipe_Thumb_256_3.zip'		 
				def.Url.Contains( "assetbundle/common/Recipe_Thumb_512_3.zip" ) ||			//Recipe_Thumb_512_3.zip'		 

				//常に必要
				def.Url.Contains( "CueSheet_TOP.awb" ) ||									//AWB   | TOP             (Header) | "assetbundle/other_files/CueSheet_TOP.awb"
				def.Url.Contains( "CueSheet_BGM.awb" ) ||									//AWB   | BGM             (Header) | "assetbundle/other_files/CueSheet_BGM.awb"
				def.Url.Contains( "CueSheet_SE.acb" ) ||									//ACB   | SE              (Header) | "assetbundle/other_files/CueSheet_SE.acb"
				def.Url.Contains( "CueSheet_CV.acb" ) ) {									//ACB   | CV              (Header) | "assetbundle/other_files/CueSheet_CV.acb"	
				return true;
			}
			
			return false;
		}

        //チュートリアルのリセット
        public IEnumerator RequestReset()
        {
            // Calls the debug reset endpoint and ignores the response.
            string url = ServerConfig.ServerApiUrl + "/debug/resettutorial";

            var client = new HttpClient();
            yield return client.Execute(url, null);
        }

		//------------------------------------------------------------------------------
        /// <summary>
        /// ステップ進行時にローカルにステップ到達を記録
        /// </summary>
        //------------------------------------------------------------------------------
		private bool SaveLocalStep( string step ) {
			// Without a cached user nothing is stored; the method returns true on both paths.
			if ( Global.UserService.OwnUser == null ) {
				return true;
			}
			Global.UserService.OwnUser.tutorial_step = step;
			return true;
		}

        public class ResponseTutorialAvatar
        {
            public TutorialAvatar avatars;
        }

        public class ResponseValidation
        {
            public bool result;
            /// <summary>
            /// Starts as NICKNAME_INVALID, so it keeps that value unless the response sets
            /// error_type.
            /// </summary>
            public TutorialErrorType error_type = TutorialErrorType.NICKNAME_INVALID;
        }

        protected class ResponseProgress
        {
            public App.Model.Tutorial.TutorialProgress progress;
        }

        protected class ResponseGacha
        {
            public App.Model.Tutorial.TutorialGacha gacha;
        }

        protected class ResponseOpen
        {
            public int peco;
            public int diamond;
            public int level;
            public int exp;
            public App.Model.Floor.Table[] tables;
            public int max_friend_num;
        }
    }
}
