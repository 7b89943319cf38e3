/*
 * Runs the gacha scene. It loads the gacha home data and binds the title, user, navigator avatar
 * and line, and the gacha list, then opens the gacha top dialog for a chosen gacha. A request with
 * GachaId opens that gacha once the load animation completes. When the fever timer finishes, its
 * callback hides the fever views registered through SetGachaItemOnFever and shows the mixer
 * button. The scroll buttons snap the scroll bar between stops spaced evenly by gacha count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App;
using App.Model;
using App.Model.Gacha;
using App.Model.Master;
using App.Service;
using App.Util;
using App.Util.Avatar;
using App.View;
using App.View.Common;
using App.View.Common.Bind;
using App.View.Fever;
using App.View.Gacha;

namespace App.Controller.Gacha
{

    public class GachaController : SceneController
    {
        protected GachaService gachaService = null;
        private GachaDetail gachaDetail = null;

        [SerializeField]
        public App.View.Common.Button.LoadShopCoinButton coinButton;
        [SerializeField]
        protected GameObject scrollBar;
        [SerializeField]
        public GachaTopController gachaTopController;
        [SerializeField]
        private GachaCollectionDetailDialogController collectionDetailDialog;

        [SerializeField]
        protected FeverRemainTimer feverRemainTimer;
        [SerializeField]
        protected GameObject buttonMixser;
        public List<GameObject> gachaFeverListViews;

        /// <summary>
        /// The new service replaces the current one only when home data arrived, so a failed reload
        /// keeps the list already shown.
        /// </summary>
        public IEnumerator ReloadList()
        {
            GachaService service = new GachaService();
            yield return StartCoroutine(service.RequestHome());
            if (service.GachaHome == null)
            {
                yield break;
            }
            this.gachaService = service;
            this.dispatcher.Set("GachaList", this.gachaService.GachaHome.list.ToArray());
            this.dispatcher.Notify();
        }

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            gachaFeverListViews = new List<GameObject>();
            gachaService = new GachaService();
            if (this.gachaTopController.gameObject.activeSelf)
            {
                this.gachaTopController.gameObject.SetActive(false);
            }
            yield return StartCoroutine(gachaService.RequestHome());
            // Without home data the scene stays unbound and no hooks are set.
            if (this.gachaService.GachaHome == null)
            {
                yield break;
            }

            string gachaId = request.Get<string>("GachaId");
            if (!string.IsNullOrEmpty(gachaId))
            {
                this.loadAnimationCompleted = this.OnLoadAnimationCompleted;
                // If no gacha matches the id, gachaDetail is null and OnClickGachaIcon returns at
                // once.
                gachaDetail = this.gachaService.GachaHome.list.Find((GachaDetail o) => o.id.ToString() == gachaId);
            }

            dispatcher.Set("Title", "ガチャ");
            dispatcher.Set("User", Global.UserService.OwnUser);
            dispatcher.Set("NaviAvatar", gachaService.GachaHome.naviAvatar);
            dispatcher.Set("NaviAvatarWord", this.gachaService.GachaHome.GetLine());
            dispatcher.Set("GachaList", this.gachaService.GachaHome.list.ToArray());
            dispatcher.Notify();

            if (feverRemainTimer != null){
                feverRemainTimer.finishCallback = () =>
                {
                    dispatcher.Set("NaviAvatarWord",this.gachaService.GachaHome.GetLine());
                    dispatcher.Notify();
                    foreach(GameObject g in gachaFeverListViews){
                        if(g != null){
                            g.SetActive(false);
                        }
                    }
                    buttonMixser.SetActive(true);
                };
            }
            // The mixer button starts visible only when there is no fever timer or the timer is
            // inactive; otherwise it waits for the finish callback.
            buttonMixser.SetActive(feverRemainTimer == null || !feverRemainTimer.gameObject.activeSelf);
        }

        protected IEnumerator OnLoadAnimationCompleted()
        {
            this.StartCoroutine(OnClickGachaIcon(this.gachaDetail));
            yield break;
        }

        public override IEnumerator OnUnload()
        {
            // The open top dialog finishes its own parent-unload step before it is closed.
            if (this.gachaTopController.gameObject.activeSelf)
            {
                yield return StartCoroutine(this.gachaTopController.OnUnLoadParentScene());
                Global.SceneManager.CloseDialog(this.gachaTopController);
            }
        }

        public IEnumerator ShowGachaCollectionDetailDialog(App.Model.Gacha.GachaCollection collection)
        {
            ControllerRequest request = ControllerRequest.Create(
                "GachaCollection", collection
            );
            yield return StartCoroutine(
                Global.SceneManager.InstantiateDialogModal(
                    collectionDetailDialog.gameObject,
                    request,
                    null,
                    null)
            );
        }

        public IEnumerator OnClickGachaIcon(GachaDetail selectGacha)
        {

            if (selectGacha == null)
            {
                yield break;
            }
            ControllerRequest req = ControllerRequest.Create(
                "Gacha", selectGacha);
            // Waits for the top dialog coroutine, then may open the coin dialog, and refreshes the
            // bound user, navigator line and list afterwards.
            yield return StartCoroutine(Global.SceneManager.LoadDialogModel(
                    this.gachaTopController, req));

            if (this.gachaTopController.IsRequestCoinSupply())
            {
                ShowCoinDialog();
            }
            dispatcher.Set("User", Global.UserService.OwnUser);
            dispatcher.Set("NaviAvatarWord", this.gachaService.GachaHome.GetLine());
            dispatcher.Set("GachaList", this.gachaService.GachaHome.list.ToArray());
            dispatcher.Notify();

        }

        public void ShowCoinDialog()
        {
            this.coinButton.showDialog();
        }

        /// <summary>
        /// スクロールボタンが押されたとき
        /// </summary>
        /// <param name="direction">Direction.</param>
        public void OnClickScrollButton(string direction)
        {
            int gachaIconCount = this.gachaService.GachaHome.list.Count;
            // With two or fewer icons there is nothing to scroll, and the divisor count minus two
            // would be zero or negative.
            if (gachaIconCount <= 2)
                return;

            // Each step is 1/(count-2) of the bar. For example, 6 icons give 0.25; starting at
            // 0.3, the nearest stop is 0.25 and the buffer is 0.0625. Neither snap test holds, so
            // right goes to 0 and left goes to 0.5.
            float sliceVal = 1f / (gachaIconCount - 2);
            float preVal = this.scrollBar.GetComponent<UIScrollBar>().value;

            float fixedVal = this.getFixedScrollValue();

            float setValue = 0;
            float buffer = sliceVal / 4f;

            // If the bar sits more than a quarter step short of the nearest stop in the pressed
            // direction, it only snaps to that stop; otherwise it moves a full step past it. Right
            // lowers the value and left raises it.
            if ((preVal + buffer < fixedVal && direction == "right") ||
                (preVal - buffer > fixedVal && direction == "left"))
            {
                setValue = fixedVal;
            }
            else
            {
                setValue = (direction == "right") ? fixedVal - sliceVal : fixedVal + sliceVal;
            }

            this.moveScroll(setValue);
        }

        public void SetGachaItemOnFever(GameObject view){
            // Destroyed views are dropped before adding, so the fever callback sees only live
            // views.
            gachaFeverListViews.RemoveAll(x => x == null);
            if(view != null){
                gachaFeverListViews.Add(view);
            }
        }

        private float getFixedScrollValue()
        {
            int gachaIconCount = this.gachaService.GachaHome.list.Count;

            // 現在地を取得
            float preVal = this.scrollBar.GetComponent<UIScrollBar>().value;
            float sliceVal = 1f / (gachaIconCount - 2);
            // True when the position lies in the lower half of its step, which decides between
            // rounding down and rounding up.
            bool isCenter = ((preVal % sliceVal) < (sliceVal / 2f));

            float fixedVal = 0f;
            float nextVal = 0f;
            // Walks the stops 0, s, 2s and so on until the next stop passes the position, then
            // keeps the lower stop or takes the upper one. For example, with s 0.25, a position of
            // 0.4 is in the upper half, so 0.5 is returned. The count bound caps the walk at
            // count+1 steps.
            for (int i = 0; i <= gachaIconCount; i++)
            {
                nextVal = fixedVal + sliceVal;
                if (preVal < nextVal)
                {
                    if (!isCenter)
                    {
                        fixedVal = nextVal;
                    }
                    break;
                }
                else
                {
                    fixedVal += sliceVal;
                }
            }

            return fixedVal;
        }

        private void moveScroll(float movedVal)
        {
            UIScrollBar scrollBar = this.scrollBar.GetComponent<UIScrollBar>();
            scrollBar.value = movedVal;
        }
    }
}
