/*
 * Holds server-side settings fetched over HTTP and turns them into typed values. InitializeRoutine
 * requests the sync index for the device platform and stores the response Hashtable in config.
 * Every property then reads through Get, which returns the value's ToString or null. Before a
 * fetch, or after one that produced no config, Get yields null. String properties pass that null
 * on, a few replace it with defaults, and the bool.Parse and int.Parse properties throw.
 */
using System.Collections;
using App.Service;
using UnityEngine;


namespace Sy
{
    using App.Prefs;


    public class SyServerConfig
    {
        /// <summary>
        ///     config.
        /// </summary>
        public static Hashtable config = null;

        /// <summary>
        /// Set only by InitializeRoutine. It becomes true once a fetch produces a non-null config
        /// and is reset to false at the start of each new fetch.
        /// </summary>
        public static bool IsInitialized { get; protected set; }

        public static string ImageRevision
        {
            // Falls back to "0" when the key is missing or empty, so callers always get a string.
            get { return !string.IsNullOrEmpty(Get("assetbundle_version")) ? Get("assetbundle_version") : "0"; }
        }

        public static bool IsLatestVersion
        {
            get
            {
                // Debug builds compare the versions as integers with the dots removed: "1.2.10"
                // becomes 1210 and "1.2.9" becomes 129. Any current version at or above the
                // server's counts as latest.
                if (Debug.isDebugBuild)
                {
                    //DebugAPKのみAppVersionを5桁で見てる
                    int serverVersion = int.Parse(ServerAppVersion.Replace(".", string.Empty));
                    int currentVersion = int.Parse(CurrentAppVersion.Replace(".", string.Empty));
                    return currentVersion >= serverVersion;
                }
                else
                {
                    // Release builds require the two strings to compare equal, so a current
                    // version newer than the server's also counts as not latest.
                    int diff = string.Compare(ServerAppVersion, CurrentAppVersion);
                    var result = diff == 0;
                    return result;
                }
            }
        }

        /// <summary>
        /// Compares versions as m.m.nn by weighting the parts 10000, 100 and 1. Current "1.2.10"
        /// gives 10000 + 200 + 10 = 10210, which is not lower than server "1.2.9" at 10209. A
        /// version with more than three parts runs past UnitList and throws, and a null version
        /// string throws before parsing.
        /// </summary>
        public static bool IsLowVersion
        {
            get
            {
                // m.m.nn
                var serverVersionString = ServerAppVersion.Split(new char[] {'.'});
                var currentVersionString = CurrentAppVersion.Split(new char[] {'.'});
                var serverVersion = 0;
                var currentVersion = 0;
                var UnitList = new int[] {10000, 100, 1};

                // Missing trailing parts add nothing, so "1.2" gives 10200.
                for (int i = 0; i < serverVersionString.Length; i++)
                {
                    var unit = UnitList[i];
                    serverVersion += int.Parse(serverVersionString[i]) * unit;
                }
                for (int i = 0; i < currentVersionString.Length; i++)
                {
                    var unit = UnitList[i];
                    currentVersion += int.Parse(currentVersionString[i]) * unit;
                }
                
                // m.m.nn < m.m.nn
                return (currentVersion < serverVersion);
            }
        }

        public static string DownLoadUrl
        {
            get { return Get("download_url"); }
        }

        public static int RequiredCapacity
        {
            // Defaults to 200 when the key is missing or empty; a non-numeric value throws
            // FormatException.
            get { return !string.IsNullOrEmpty(Get("requiredcapacity")) ? int.Parse(Get("requiredcapacity")) : 200; }
        }


        //--------------------------------------------
        #region << バージョン管理 >>
        public static string CurrentAppVersion
        {
            // The running app's version comes from the local SyConfig, not from the server
            // response.
            get { return SyConfig.Get("AndroidVersion"); }
        }

        private static string ServerAppVersion
        {
            get { return Get("app_version"); }
        }

        //--------------------------------------------

        public static bool IsNeedAssetReload()
        {
            // True when the stored AssetReload preference does not report the same version as
            // assetReloadDate.
            return !App.Prefs.Abstract<App.Prefs.AssetReload>.GetInstance().IsSameVersion(assetReloadDate);
        }

        public static string assetReloadDate
        {
            get
            {
                string date = Get("asset_reload_date");
                // Maps a missing key to an empty string, so IsNeedAssetReload never passes null.
                return string.IsNullOrEmpty(date) ? string.Empty : date;
            }
        }

        public static string interiorVersion
        {
            get { return Get("interior_version"); }
        }

        public static string avatarVersion
        {
            get { return Get("avatar_version"); }
        }

        public static string shopVersion
        {
            get { return Get("shop_version"); }
        }

        public static string foodVersion
        {
            get { return Get("food_version"); }
        }

        public static string featureVersion
        {
            get { return Get("feature_version"); }
        }

        public static string audioVersion
        {
            get { return Get("audio_version"); }
        }

        //--------------------------------------------

        #endregion

        public static UnityEngine.YieldInstruction Initialize()
        {
            // Hands InitializeRoutine to SyGlobal.BeginCoroutine, since this static class is not a
            // MonoBehaviour that could start it. Yielding on the returned instruction waits for
            // the fetch.
            return SyGlobal.BeginCoroutine(InitializeRoutine(), false);
        }

        public static IEnumerator InitializeRoutine()
        {
            // Cleared first, so code watching the flag cannot see a stale true from an earlier
            // fetch while this one runs.
            IsInitialized = false;

            var client = new App.Service.HttpClient();
            yield return client.Execute("/sync/index?platform=" + Sy.SyDevice.GetPlatform(), null);
            // config is replaced even when GetResult yields null. A fetch without a result
            // therefore drops the earlier settings, and every Get afterwards returns null.
            config = client.GetResult<Hashtable>();

            if (config != null)
            {
                IsInitialized = true;
            }
        }

        /// <summary>
        ///     値の取得
        /// </summary>
        public static string Get(string name)
        {
            // The null check lets Get be called before any fetch; it then reports every key as
            // absent.
            if (config != null && config.Contains(name))
            {
                // Values come back as the ToString of whatever the response held, so numbers and
                // booleans reach the parsing properties as text.
                return config[name].ToString();
            }

            return null;
        }

        /// <summary>
        ///     業界の審査モードかどうか
        /// </summary>
        public static bool IsExamination
        {
            // Only a value of exactly 1 means examination mode; a missing key throws because
            // int.Parse receives null.
            get { return int.Parse(SyServerConfig.Get("is_examination")) == 1; }
        }

        public static bool isBlockRoomSelectMenu
        {
            // bool.Parse accepts "true" or "false" in any case, with surrounding whitespace
            // ignored. A missing key throws ArgumentNullException, and any other text throws
            // FormatException.
            get { return bool.Parse(Get("block_room_selectmenu")); }
        }

        public static bool isBlockRoomExpansion
        {
            get { return bool.Parse(Get("block_room_expansion")); }
        }

        public static int assetOldPathDeleteTryCount
        {
            // These try counts have no default, so the key must be present and numeric.
            get { return int.Parse(Get("asset_old_path_delete_try_count")); }
        }

        public static int thumbnailOldUserIDPathDeleteTryCount
        {
            get { return int.Parse(Get("thumbnail_olduseridpath_delete_trycount")); }
        }

        public static int thumbnailGetTryCount
        {
            get { return int.Parse(Get("thumbnail_get_trycount")); }
        }

        public static int listNumRoomSelect
        {
            get { return int.Parse(Get("listnum_roomselect")); }
        }

        ////////////////////////////////////////////////
        //ローカルプッシュ通知
        ////////////////////////////////////////////////

        /// <summary>
        ///     callbackAPI用の更新時間
        /// </summary>
        public static int LocalPushCallbackUpdateSecond
        {
            get
            {
                // Only an absent key falls back to 0. A present but empty or non-numeric value
                // still throws FormatException from int.Parse.
                return Get("local_push_callback_update_second") != null
                    ? int.Parse(Get("local_push_callback_update_second"))
                    : 0;
            }
        }

        /// <summary>
        ///     初心者向 | プレイ制限レベル
        /// </summary>
        public static int LocalPushCallbackBeginnerLimitLv
        {
            get
            {
                return Get("local_push_callback_beginner_limit_lv") != null
                    ? int.Parse(Get("local_push_callback_beginner_limit_lv"))
                    : 0;
            }
        }

        /// <summary>
        ///     初心者向 | 通知遅延時間
        /// </summary>
        public static int LocalPushCallbackBeginnerSecond
        {
            get
            {
                return Get("local_push_callback_beginner_second") != null
                    ? int.Parse(Get("local_push_callback_beginner_second"))
                    : 0;
            }
        }

        /// <summary>
        ///     初心者向 | 通知メッセージ
        /// </summary>
        public static string LocalPushCallbackBeginnerMessage
        {
            // An absent message becomes an empty string rather than null.
            get { return Get("local_push_callback_beginner_message") != null ? Get("local_push_callback_beginner_message") : string.Empty; }
        }

        /// <summary>
        ///     最終ログイン | 通知時間
        /// </summary>
        public static int LocalPushCallbackLastloginSecond
        {
            get
            {
                return Get("local_push_callback_lastlogin_second") != null
                    ? int.Parse(Get("local_push_callback_lastlogin_second"))
                    : 0;
            }
        }

        /// <summary>
        ///     最終ログイン | 通知メッセージ
        /// </summary>
        public static string LocalPushCallbackLastloginMessage
        {
            get { return Get("local_push_callback_lastlogin_message") != null ? Get("local_push_callback_lastlogin_message") : string.Empty; }
        }

        ////////////////////////////////////////////////
        // 楽天コインダイアログ
        ////////////////////////////////////////////////

        /// <summary>
        ///     楽天コイン・返金ダイアログ表示
        /// </summary>
        public static bool RakutenCoinRefundDialog
        {
            // Like the other flags, this needs the key to be present with a true or false value.
            get { return bool.Parse(Get("rakuten_coin_refund_dialog")); }
        }
        
        /// <summary>
        ///     楽天コイン・返金ダイアログ | 表示テキスト
        /// </summary>
        public static string RakutenCoinRefundDialogMessage
        {
            // The dialog text, button name and URL are passed on as null when absent, unlike the
            // push messages above.
            get { return Get("rakuten_coin_refund_dialog_message"); }
        }
        
        /// <summary>
        ///     楽天コイン・返金ダイアログ | ボタン名
        /// </summary>
        public static string RakutenCoinRefundDialogButtonName
        {
            get { return Get("rakuten_coin_refund_dialog_button_name"); }
        }
        
        /// <summary>
        ///     楽天コイン・返金ダイアログ | URL
        /// </summary>
        public static string RakutenCoinRefundDialogUrl
        {
            get { return Get("rakuten_coin_refund_dialog_url"); }
        }

        /// <summary>
        ///     楽天コイン・警告ダイアログ表示
        /// </summary>
        public static bool RakutenCoinWarningDialog
        {
            get { return bool.Parse(Get("rakuten_coin_warning_dialog")); }
        }
        
        /// <summary>
        ///     楽天コイン・警告ダイアログ | 表示テキスト
        /// </summary>
        public static string RakutenCoinWarningDialogMessage
        {
            get { return Get("rakuten_coin_warning_dialog_message"); }
        }

        /// <summary>
        ///     楽天コイン・警告ダイアログ | ボタン名
        /// </summary>
        public static string RakutenCoinWarningDialogButtonName
        {
            get { return Get("rakuten_coin_warning_dialog_button_name"); }
        }
        
        /// <summary>
        ///     楽天コイン・警告ダイアログ | URL
        /// </summary>
        public static string RakutenCoinWarningDialogUrl
        {
            get { return Get("rakuten_coin_warning_dialog_url"); }
        }

        
        /// <summary>
        ///     楽天コイン・強制終了ダイアログ表示
        /// </summary>
        public static bool RakutenCoinBlockDialog
        {
            get { return bool.Parse(Get("rakuten_coin_block_dialog")); }
        }
        
        /// <summary>
        ///     楽天コイン・強制終了ダイアログ | 表示テキスト
        /// </summary>
        public static string RakutenCoinBlockDialogMessage
        {
            get { return Get("rakuten_coin_block_dialog_message"); }
        }

        /// <summary>
        ///     楽天コイン・強制終了ダイアログ | ボタン名
        /// </summary>
        public static string RakutenCoinBlockDialogButtonName
        {
            get { return Get("rakuten_coin_block_dialog_button_name"); }
        }
        
        /// <summary>
        ///     楽天コイン・強制終了ダイアログ | URL
        /// </summary>
        public static string RakutenCoinBlockDialogUrl
        {
            // Returns null when the key is absent, as the other dialog URLs do.
            get { return Get("rakuten_coin_block_dialog_url"); }
        }
        

    }
}
