/*
 * Caches the login bonus data and throttles refetches. RequestMaster skips the request until
 * checkSpan seconds have passed since the last successful load. IsShowCall and IsShowCallFixed are
 * one-shot checks: each returns true once, then clears its flag on the cached model, so a notice
 * fires only once per loaded model.
 */
using UnityEngine;
using System.Collections;
using Sy;
using System.Collections.Generic;

using App.Model;
using App.Model.Myrstn;

using App.UnityWrap;
using App.Model.Feature;
using App.Model.Kitchen;

namespace App.Service
{
    public class LoginBonusService : ServiceBase
    {
        //チェックする時間
        public System.DateTime updateDateTime { get; set; }

        //デイリーボーナスモデル
        public LoginBonusModel loginBonusModel { get; set; }

        public LoginBonusService()
            : base()
        {

        }

        //loginBonus情報更新
        public IEnumerator RequestMaster()
        {
            // Leaves the cached model untouched while the check span has not elapsed.
            if (CanUpdate() == false)
                yield break;

            HttpClient client = new HttpClient();
            yield return client.Execute(ServerConfig.loginBonusUrl);
            var response = client.GetResult<LoginBonusModel>();
            loginBonusModel = response;
            if (response == null)
            {
                yield break;
            }
            // Marks the fixed bonus as obtained when imageUrl is not empty; IsShowCallFixed later
            // consumes and clears this flag.
            if(loginBonusModel.fixedBonus != null)
                loginBonusModel.fixedBonus.isGet = (loginBonusModel.fixedBonus.imageUrl != string.Empty);

            // Set only on success. A null response leaves loginBonusModel null, so CanUpdate
            // returns true and the next call requests again.
            updateDateTime = System.DateTime.Now;
        }

        //チェック時間
        public bool CanUpdate()
        {
            if (loginBonusModel == null)
                return true;

            // For example, with checkSpan 300 and a last update 310 seconds ago, this returns
            // true.
            return (System.DateTime.Now - updateDateTime).TotalSeconds > loginBonusModel.checkSpan;
        }

        //デイリーボーナス告知
        public bool IsShowCall()
        {
            if (IsCanDailyBonusShow() == false)
                return false;

            if (loginBonusModel.isChangeDay == true)
            {
                // Clears the flag before returning true, so the next call returns false until a
                // reload sets it again.
                loginBonusModel.isChangeDay = false;
                return true;
            }

            return false;
        }

        //初回ボーナス告知
        public bool IsShowCallFixed()
        {
            if (IsCanFixedBonusShow() == false)
                return false;

            if (loginBonusModel.fixedBonus.isGet == true)
            {
                // Consumes the flag the same way the daily check does.
                loginBonusModel.fixedBonus.isGet = false;
                return true;
            }

            return false;
        }

        //デイリーボーナス表示するか
        public bool IsCanDailyBonusShow()
        {
            if (loginBonusModel == null)
                return false;

            return (!(loginBonusModel.dailyBonus == null));
        }

        //初回ボーナス表示するか
        public bool IsCanFixedBonusShow()
        {
            if (loginBonusModel == null)
                return false;
            return (!(loginBonusModel.fixedBonus == null));
        }
    }
}
