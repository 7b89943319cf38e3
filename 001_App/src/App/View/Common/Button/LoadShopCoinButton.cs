/*
 * Opens the coin shop dialog when the button fires, but server config can first put a link dialog
 * in front of the shop or in its place. When SyAnalyticsManager.IsNotRakutenApp() returns false,
 * the warning flag opens the link dialog with a callback that opens the shop afterwards. The block
 * flag opens the link dialog alone, and the shop does not open. Otherwise the coin route gets a
 * default and the shop opens directly. Both prefabs are loaded from Resources on first use and
 * kept in static fields shared by every instance.
 */
using UnityEngine;
using Sy;

using App.Controller;


namespace App.View.Common.Button
{
    /// <summary>
    /// Dialogを表示するボタン
    /// </summary>
    public class LoadShopCoinButton : TriggerButton
    {

        #region Define

        /// <summary>
        /// Resources paths, given without an extension, for the shop dialog and for the link dialog
        /// used by both the warning and the block case.
        /// </summary>
        const string defaultPrefabPath = "Prefabs/Global/Dialog/ShopCoin";
        const string defaultRakutenBlockDialogPrefabPath = "Prefabs/Global/Dialog/WebPageRinkDialog";

        #endregion

        /// <summary>
        /// ダイアログのPrefab
        /// </summary>
        private static GameObject prefab;
        /// <summary>
        /// Static, so one load serves every button in every scene; it stays null if the path does
        /// not resolve to a GameObject, because the as cast yields null.
        /// </summary>
        private static GameObject rakutenBlockDialogPrefab;

        /// <summary>
        /// ダイアログを閉じたときに戻るか
        /// </summary>
        protected bool isBackDialog = true;


        /// <summary>
        /// Executes this instance.
        /// </summary>
        protected override void Execute()
        {
            // The two config branches below run only in this case, and each ends in return, so the
            // normal shop path is skipped. The warning branch needs the block flag off, so when
            // both flags are true the block branch wins.
            if (SyAnalyticsManager.IsNotRakutenApp() == false)
            {
                // ★ 楽天コイン警告
                if (SyServerConfig.RakutenCoinWarningDialog == true && SyServerConfig.RakutenCoinBlockDialog == false)
                {
                    // Loaded on first use; later presses reuse the cached prefab.
                    if (rakutenBlockDialogPrefab == null)
                    {
                        rakutenBlockDialogPrefab = Resources.Load(defaultRakutenBlockDialogPrefabPath) as GameObject;
                    }

                    // ダイアログコールバック
                    System.Action callback = () =>
                    {
                        // Runs only when the link dialog invokes the Callback entry. The lambda
                        // captures this, so isBackDialog is read when the callback runs, not when
                        // the button was pressed.
                        if (prefab == null)
                        {
                            prefab = Resources.Load(defaultPrefabPath) as GameObject;
                        }
                        ControllerRequest req = ControllerRequest.Create("IsBack", isBackDialog);
                        GameObject dialog = Global.SceneManager.InstantiateDialog(prefab, req);
                        dialog.transform.localPosition = Vector3.right * 1500;
                    };

                    ControllerRequest rakutenOnlyDialogRequest = ControllerRequest.Create(
                        "Message", SyServerConfig.RakutenCoinWarningDialogMessage,
                        "ButtonName", SyServerConfig.RakutenCoinWarningDialogButtonName,
                        "LinkUrl", SyServerConfig.RakutenCoinWarningDialogUrl,
                        "Callback", callback
                    );
                    // The link dialog is centered at the origin; returning here leaves opening the
                    // shop to the callback.
                    GameObject rakutenOnlyDialog = Global.SceneManager.InstantiateDialog(rakutenBlockDialogPrefab, rakutenOnlyDialogRequest);
                    rakutenOnlyDialog.transform.localPosition = Vector3.zero;
                    return;
                }

                // ★ 楽天コインブロック
                if (SyServerConfig.RakutenCoinBlockDialog == true)
                {
                    if (rakutenBlockDialogPrefab == null)
                    {
                        rakutenBlockDialogPrefab = Resources.Load(defaultRakutenBlockDialogPrefabPath) as GameObject;
                    }

                    // No Callback entry is sent, so nothing opens the shop after this dialog.
                    ControllerRequest rakutenOnlyDialogRequest = ControllerRequest.Create(
                        "Message", SyServerConfig.RakutenCoinBlockDialogMessage,
                        "ButtonName", SyServerConfig.RakutenCoinBlockDialogButtonName,
                        "LinkUrl", SyServerConfig.RakutenCoinBlockDialogUrl
                    );
                    GameObject rakutenOnlyDialog = Global.SceneManager.InstantiateDialog(rakutenBlockDialogPrefab, rakutenOnlyDialogRequest);
                    rakutenOnlyDialog.transform.localPosition = Vector3.zero;
                    return;
                }
            }

            // ★ 通常処理
            if (SyAnalyticsManager.GetCoinRoute() == string.Empty) {
                // Runs only when no coin route is recorded yet, so a route already set elsewhere
                // is kept.
                SyAnalyticsManager.SetCoinRoute("4kwidc");
            }

            if (prefab == null)
            {
                prefab = Resources.Load(defaultPrefabPath) as GameObject;
            }
            ControllerRequest request = ControllerRequest.Create("IsBack", isBackDialog);
            GameObject obj = Global.SceneManager.InstantiateDialog(prefab, request);
            // Shifted 1500 units to the right instead of centered, the same placement the warning
            // callback uses.
            obj.transform.localPosition = Vector3.right * 1500;
        }
        /// <summary>
        /// Public entry that runs the same flow as a button press.
        /// </summary>
        public void showDialog()
        {
            this.Execute();
        }

        /// <summary>
        /// Sets the is back dialog.
        /// </summary>
        /// <param name="isBack">If set to <c>true</c> is back.</param>
        public void SetIsBackDialog(bool isBack)
        {
            // Affects dialogs opened later; in the warning case it also applies if changed before
            // the link dialog's callback runs.
            this.isBackDialog = isBack;
        }
    }
}
