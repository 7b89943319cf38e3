/*
 * Collects the parameters of a "push::open" action log when a notification is opened. A fixed set
 * of keys with default values is overwritten by matching keys from the notification payload. The
 * result is then copied into the inherited parameters and written to the console.
 */
using App.Model;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.Util.ActionLog
{
    /// <summary>
    /// 通知が送られてきて、クリックされた時に発火するログを設定します。
    /// </summary>
    public class Push : Abstract
    {
        /// <summary>
        /// The defaults are built per instance when it is created, so guid is read from the bridge
        /// session at that moment.
        /// </summary>
        protected Dictionary<string, string> pushOpenLogParams = new Dictionary<string, string>() { 
            { "guid",                   Global.bridgeSession.Guid }, 
            { "push_type",              string.Empty }, 
            { "push_name",              string.Empty }, 
            { "master_push_id",         string.Empty }, 
            { "ab_test_code",           string.Empty }, 
            { "push_id",                string.Empty }, 
            { "sender_uid",             "0" }, 
            { "ticker_title",           string.Empty }, 
            { "ticker_detail",          string.Empty }, 
            { "send_device_type",       "client" },
        
        };

        public Push() : base() { }

        protected override string getLogName()
        {
            return "push::open";
        }

        /// <summary>
        ///  FM側で補足時に設定させるパラメータを格納する
        /// </summary>
        /// <param name="payload"></param>
        public void SetParams(Hashtable payload)
        {
            // 指定されたパラメータを置換
            if (payload != null && payload.Count > 0)
            {
	            foreach (DictionaryEntry set in payload) {
	                string key = set.Key.ToString ();
	                // Payload keys not among the defaults are ignored, and values are stored as
	                // their ToString text.
	                if (pushOpenLogParams.ContainsKey (key)) {
	                    pushOpenLogParams[key] = set.Value.ToString();
	                }
	            }
            }


            // ログを登録
            foreach (var set in pushOpenLogParams) {
                // Every default key is sent, including those the payload did not override.
                parameters.Add (set.Key, set.Value);
            }

            // FOR LOG
            foreach (var set in parameters) {
                Debug.Log(string.Format("{0}:{1}", set.Key, set.Value));
            }
        }
    }
}
