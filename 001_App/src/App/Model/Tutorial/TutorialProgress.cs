/*
 * Gives each tutorial step name a fixed order number and a token string, and lets callers compare
 * two steps by that order. The public scene, done_step and room_id fields hold one progress
 * record, while the static tables and methods work on step names alone. Page is the lookup that
 * IsPageProgress builds on, and it maps any name outside the table to the last step's number.
 */
using System.Collections.Generic;
using App.UnityWrap;

namespace App.Model.Tutorial
{	
	/// <summary>
	/// tutorial_progress.xmlに対応
	/// チュートリアルの進捗を記録
	/// </summary>
	public class TutorialProgress : ModelBase
    {
        public const string INITIALIZE  = "initialize";
        public const string MOVIE       = "movie";
        public const string TERM        = "term";
        public const string ASSETBUNDLE = "assetbundle";
        public const string LOAD        = "load";
        public const string INPUT      = "input";
        public const string INTERIOR    = "interior";
        public const string AVATAR      = "avatar";
        public const string GUIDE       = "guide";
        public const string COOK        = "cook";
        public const string SERVE       = "serve";
        public const string RECIPE      = "recipe";
        public const string LOAD2       = "load2";
        public const string QB_MY_1     = "qb_my_1";
        public const string QB_COOK     = "qb_cook";
        public const string QB_MY_2     = "qb_my_2";

        //scene属性 KEY
        public string scene;
        //done_step属性 KEY
        public string done_step;
        //room_id属性 KEY
        public int room_id;

        public TutorialProgress()
        {
            
        }

        /// <summary>
        /// スキップ時チュートリアルの進捗状態を表す文字列
        /// QA_397　＞　チュートリアルスキップのプログレスログのString値
        /// </summary>
        private static readonly Dictionary<string, string> convertAdjustKey = new Dictionary<string, string>()
        {
            { INITIALIZE , "ADJUST_EVENT_TOKEN_INITIALIZE" }, 
            { MOVIE, "ADJUST_EVENT_TOKEN_MOVIE" }, 
            { TERM, "ADJUST_EVENT_TOKEN_TERM" }, 
            { ASSETBUNDLE, "ADJUST_EVENT_TOKEN_ASSETBUNDLE" }, 
            { LOAD, "ADJUST_EVENT_TOKEN_LOAD" }, 
            { INPUT , string.Empty }, //権限設定に移行済み 標準ログで送信される（ログ文言はタグクエリで対応）
            { INTERIOR, "ADJUST_EVENT_TOKEN_INTERIOR" }, 
            { AVATAR, "ADJUST_EVENT_TOKEN_AVATAR" }, 
            { GUIDE, "ADJUST_EVENT_TOKEN_GUIDE" }, 
            { COOK, "ADJUST_EVENT_TOKEN_COOK" }, 
            { SERVE, "ADJUST_EVENT_TOKEN_SERVE" }, 
            { RECIPE, "ADJUST_EVENT_TOKEN_RECIPE" }, 
            { LOAD2, "ADJUST_EVENT_TOKEN_LOAD2" }, 
            { QB_MY_1, "ADJUST_EVENT_TOKEN_QB_MY_1" }, 
            { QB_COOK, "ADJUST_EVENT_TOKEN_QB_COOK" }, 
            { QB_MY_2, "ADJUST_EVENT_TOKEN_QB_MY_2" }
        };

        /// <summary>
        /// Order numbers run 0 to 15 in the order the step constants are declared, and IsValidStep
        /// accepts exactly these keys.
        /// </summary>
        private static readonly Dictionary<string, int> pages = new Dictionary<string, int>()
        {
            { INITIALIZE , 0 }, 
            { MOVIE, 1 }, 
            { TERM, 2 }, 
            { ASSETBUNDLE, 3 }, 
            { LOAD, 4 }, 
            { INPUT,       5 }, 
            { INTERIOR,    6 }, 
            { AVATAR,      7 }, 
            { GUIDE,       8 }, 
            { COOK,        9 }, 
            { SERVE,      10 }, 
            { RECIPE,     11 }, 
            { LOAD2,      12 }, 
            { QB_MY_1,    13 }, 
            { QB_COOK,    14 }, 
            { QB_MY_2,    15 }
        };

        public static string GetAdjustKey (string type)
        {
            // A null type makes ContainsKey throw ArgumentNullException instead of reaching the
            // fallback; the same holds for IsValidStep and Page.
            if (convertAdjustKey.ContainsKey (type)) {
                return convertAdjustKey[type];
            } else {
                // 通常はありえない
                return "ADJUST_EVENT_TOKEN_UNKNOWN";
            }
        }

        public static bool IsPageProgress(string current, string next)
        {
            // True only when next lies strictly later: current "cook" (9) and next "serve" (10)
            // give true, while equal steps give false. Because unknown names map to 15, an unknown
            // current never reports progress, and an unknown next reports progress from any step
            // except qb_my_2.
            return Page(current) < Page(next);
        }

        public static bool IsValidStep(string step)
        {
            return pages.ContainsKey(step);
        }
        public static int Page(string step)
        {
            if (IsValidStep(step))
            {
                return pages[step];
            }
            else
            {
                // 通常はありえない
                Debug.LogWarning("undefined step : " + step);
                // Falls back to the highest order number, 15, so after the warning is logged an
                // unknown step ranks as the final one.
                return pages[QB_MY_2];
            }
        }
	}
}
