/*
 * Shows a star shop's recipe list in pages of nine, turned by horizontal swipes. LoadItems fetches
 * the contents through the base service, then rebuilds one index point per page and the scroll
 * bar, fills the first page and fades it in. A swipe slides and fades the page out over a random
 * stamp background. An iTween completion callback then advances the page, updates the scroll bar
 * and index points, refills the nine views, and slides the page back in from the opposite side.
 * OnCooking finds a free stove, checks the player's currency and sends a single cook request.
 */
using System.Collections.Generic;
using System.Collections;
using App.Model;
using UnityEngine;

namespace App.Controller.StarShop {
    public class StarShopRecipeController : StarShopBaseController {

        /// <summary>
        /// Duration in seconds shared by the page fades and both legs of each slide.
        /// </summary>
        private const float SLIDE_TIME = 0.20f;

        [SerializeField]
        protected Recipe.RecipeDetailDialogController recipeDetailDialog;
        [SerializeField]
        protected Common.ShortPecoDialogController shortPecoDialog;

        /// <summary>
        /// Fixed slots for one page; LoadPage indexes 0 to 8, so at least nine views must be
        /// assigned.
        /// </summary>
        [SerializeField]
        private List<View.Recipe.RecipeItemView> recipeViews;
        [SerializeField]
        private UIPanel scrollPanel;
        [SerializeField]
        private UIScrollBar scrollBar;
        [SerializeField]
        private GameObject pageParent;
        [SerializeField]
        private UIGrid pageIndexPoints;
        [SerializeField]
        private GameObject pointSprite;
        [SerializeField]
        private View.Common.Bind.BindZippedTextureView zippedView;

        private Vector3 defaultPageParentPosition;
        private UITexture bgTexture;

        /// <summary>
        /// page is the zero-based current page, total the item count and lastPage the highest page
        /// index, all set by LoadItems.
        /// </summary>
        private int page;
        private int total;
        private int lastPage;
        /// <summary>
        /// Swipe state: where the current press began, and whether this press has already turned a
        /// page.
        /// </summary>
        private Vector3 lastPos = Vector3.zero;
        private bool moved;

        private Service.KitchenService kitchenService = new Service.KitchenService();
        /// <summary>
        /// 0 means no stove has been looked up yet and -1 means the lookup found none; OnCooking
        /// handles both values.
        /// </summary>
        private int stoveId;
        private bool isCooking;

        /// <summary>
        /// Asset keys passed to the zipped texture view; one is picked at random for each page
        /// turn.
        /// </summary>
        private readonly string[] stampArray = new[]{ "15", "20", "22", "30", "32" };

        public StarShopRecipeController ()
        {
        }

        protected override void Initialize()
        {
            // A zero-length tween makes the page transparent at once and shows the background
            // fully, so nothing is visible before the first load.
            TweenPageAlpha(1.0f, 0.0f, 0.0f);

            defaultPageParentPosition = pageParent.transform.localPosition;
            bgTexture = zippedView.GetComponent<UITexture>();
        }

        /// <summary>
        /// Coroutine; the list request must finish before service.contents is read.
        /// </summary>
        protected override IEnumerator LoadItems(int starShopId)
        {
            yield return StartCoroutine(service.RequestList<Model.StarShop.StarShopContentRecipe>(starShopId, "recipe"));

            page = 0;
            total = service.contents.Count;
            // Integer division gives nine items per page. For example, 9 items give lastPage 0 and
            // 10 items give 1. For 0 items, -1 / 9 truncates to 0, so one empty page and one index
            // point still exist.
            lastPage = (total - 1) / 9;

            // Clears the index points of an earlier load so the counts match the new list. Any
            // child sprites are destroyed, not only the point sprites.
            if(pageIndexPoints.transform.childCount > 0) {
                foreach(var obj in pageIndexPoints.GetComponentsInChildren<UISprite>())
                    Destroy(obj.gameObject);
            }

            InitializePagePointAndScrollBar();
            LoadPage(0);

            TweenPageAlpha(0.0f, 1.0f, SLIDE_TIME);

            // Repositioning waits until the end of the frame, after the new points have been
            // parented.
            yield return new WaitForEndOfFrame();
            pageIndexPoints.Reposition();

            // The first point is enlarged only when there is content; -1 tells ScaleIndexPoint
            // there is no previous point to shrink.
            if(total > 0)
                ScaleIndexPoint(0, -1);
        }

        private void InitializePagePointAndScrollBar()
        {
            // Each point is named after its page index. ScaleIndexPoint finds points by that name.
            for (var i=0; i<=lastPage; i++) {
                var inst = Instantiate(pointSprite) as GameObject;
                inst.name = i.ToString();

                inst.transform.parent = pageIndexPoints.transform;
                inst.transform.localScale = Vector3.one;
                inst.transform.localPosition = Vector3.zero;
            }

            var pos = pageIndexPoints.transform;
            // Sets the grid's x to -15 per extra page, plus 15. For example, lastPage 2 gives -30
            // + 15 = -15.
            pos.localPosition = new Vector3(lastPage * -15, pageIndexPoints.transform.localPosition.y, 0);
            pos.localPosition += Vector3.right * 15;

            scrollBar.value = 0.0f;
            // The bar's thumb covers one page's share of the track. For example, 3 pages give 1/3.
            scrollBar.barSize = 1.0f / (lastPage + 1);
        }

        private void LoadPage(int page)
        {
            // Slot i shows item page * 9 + i. For example, page 1 with 12 items shows items 9 to
            // 11 in slots 0 to 2 and hides slots 3 to 8.
            var index = page * 9;
            for(var i=0; i<9; ++i) {
                if(index + i < total) {
                    if(!recipeViews[i].gameObject.activeSelf)
                        recipeViews[i].gameObject.SetActive(true);

                    var content = service.contents[index + i] as Model.StarShop.StarShopContentRecipe;
                    recipeViews[i].UpdateWidget(content.GetRecipe());

                } else {
                    recipeViews[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// iTween calls this by name on each update. The list panel and the background texture
        /// cross-fade, so their alphas always sum to 1.
        /// </summary>
        private void UpdatePageAlpha(float val)
        {
            scrollPanel.alpha = val;
            scrollPanel.transform.localPosition += Vector3.zero;

            bgTexture.alpha = 1 - val;
            bgTexture.transform.localScale += Vector3.zero;
        }

        /// <summary>
        /// Either index may be -1 to skip that side. The old point shrinks from 1.4 to 1 and the
        /// new one grows from 1 to 1.4. Each point needs a TweenScale component.
        /// </summary>
        private void ScaleIndexPoint(int newIndex, int lastIndex)
        {
            if(lastIndex != -1) {
                var lastWidget = pageIndexPoints.transform.FindChild(lastIndex.ToString()).gameObject;
                var lastScale = lastWidget.GetComponent<TweenScale>();
                lastScale.from = Vector3.one * 1.4f;
                lastScale.to = Vector3.one;
                lastScale.Reset();
                lastScale.Play();
            }

            if(newIndex != -1) {
                var newPoint = pageIndexPoints.transform.FindChild(newIndex.ToString()).gameObject;
                var newScale = newPoint.GetComponent<TweenScale>();
                newScale.from = Vector3.one;
                newScale.to = Vector3.one * 1.4f;
                newScale.Reset();
                newScale.Play();
            }
        }

        /// <summary>
        /// Drives UpdatePageAlpha by its method name, so renaming that method breaks the fade.
        /// </summary>
        private void TweenPageAlpha(float start, float last, float time)
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", start, "to", last, "time", time, "easetype", iTween.EaseType.easeInOutQuad, "onupdate", "UpdatePageAlpha", "onupdatetarget", gameObject));
        }

        private void ShowBGTexture() {
            zippedView.UpdateView("Stamp", stampArray[Random.Range(0, stampArray.Length)]);
        }

        /// <summary>
        /// Opens the detail dialog modally with the current stove id and waits for it to close. If
        /// the recipe is learned at that point, the visible page is reloaded so the views show its
        /// new state.
        /// </summary>
        private IEnumerator OnLoadDetailDialog(Model.Recipe.Recipes recipe)
        {
            yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
                recipeDetailDialog.gameObject,
                ControllerRequest.Create(
                    "StoveId", stoveId,
                    "Recipe", recipe)));

            if(recipe.is_learned) {
                LoadPage(page);
            }
        }

        private IEnumerator OnCooking(Model.Recipe.Recipes recipe)
        {
            // A stove is requested only while stoveId is still 0. The result, possibly -1, is
            // stored, so later calls skip the request.
            if(stoveId == 0 && stoveId != -1) {
                yield return StartCoroutine(kitchenService.RequestGetFreeStove());
                stoveId = kitchenService.FreeStoveId;
            }

            if(stoveId == -1) {
                ShowAlert(Localization.instance.Get("RecipeAlertDialog_Label_NotFreeStove"));
                yield break;
            }

            // When the recipe can't be cooked, the dialog receives the shortfall. For example, a
            // cost of 500 with 300 owned passes 200.
            if(!recipe.CanCooking()) {
                Global.SceneManager.InstantiateDialog(
                    shortPecoDialog.gameObject,
                    ControllerRequest.Create(
                        "Peco", recipe.cost - Global.UserService.OwnUser.peco,
                        "IsBack", true,
                        "ApplyType", Model.ShortPeco.ShortPecoApplyDiamond.ApplyType.none));
                yield break;
            }

            // Checked after the stove and cost checks. Once set, further calls return here instead
            // of sending another cook request.
            if(isCooking) {
                yield break;
            }

            isCooking = true;
            yield return StartCoroutine(kitchenService.RequsetCook(stoveId, recipe.food_id));

            // A null result reloads the current history entry. Otherwise the header's currency is
            // updated from the result before the Kitchen scene loads.
            if(kitchenService.cookResult == null) {
                Global.History.Reload();
                yield break;
            } else {
                View.Navi.HeaderNavi.GetInstance().UpdatePeco(kitchenService.cookResult.peco);
                Global.SceneManager.LoadScene("Kitchen");
            }
        }

        /// <summary>
        /// Polls the mouse each frame. The press position is recorded on the down frame. While the
        /// button is held, a horizontal drag past 50 pixels turns one page: left goes to the next
        /// page and right to the previous one. moved blocks further turns until release.
        /// </summary>
        void Update()
        {
            if(Input.GetMouseButtonDown(0)) {
                lastPos = Input.mousePosition;
                return;
            }

            if(!moved) {
                if(Input.GetMouseButton(0)) {
                    var diff = Input.mousePosition - lastPos;
                    if(diff.x < -50) {
                        StartMoveNextPage();
                        moved = true;

                    } else if(diff.x > 50) {
                        StartMovePrevPage();
                        moved = true;
                    }
                }

            } else {
                if(Input.GetMouseButtonUp(0))
                    moved = false;
            }
        }

        /// <summary>
        /// Does nothing on the first page. Otherwise it fades out, picks a background stamp and
        /// slides the page 600 units right; MovePrevPage runs when the slide completes.
        /// </summary>
        private void StartMovePrevPage()
        {
            if(page == 0)
                return;

            TweenPageAlpha(1.0f, 0.0f, SLIDE_TIME);
            ShowBGTexture();

            iTween.MoveTo(pageParent, iTween.Hash(
                "islocal", true,
                "position", defaultPageParentPosition + Vector3.right * 600,
                "time", SLIDE_TIME,
                "easetype", iTween.EaseType.easeOutCirc,
                "oncomplete", "MovePrevPage",
                "oncompletetarget", gameObject));
        }

        private void MovePrevPage()
        {
            // Clamped at 0. The index point of the page just left, page + 1, shrinks.
            page = Mathf.Max(0, page - 1);
            MoveScrollBarSequence();

            ScaleIndexPoint(page, page + 1);
            LoadPage(page);
            ReturnFromLeft();
        }

        /// <summary>
        /// The page jumps to 600 units left while transparent, then after 0.1 s slides back to its
        /// default position as it fades in. It therefore enters from the side opposite its exit.
        /// </summary>
        private void ReturnFromLeft()
        {
            TweenPageAlpha(0.0f, 1.0f, SLIDE_TIME);
            pageParent.transform.localPosition = defaultPageParentPosition + Vector3.left * 600;

            iTween.MoveTo(pageParent, iTween.Hash(
                "delay", 0.1f,
                "islocal", true,
                "position", defaultPageParentPosition,
                "time", SLIDE_TIME,
                "easetype", iTween.EaseType.easeOutCirc));
        }

        /// <summary>
        /// Mirror of StartMovePrevPage. It stops on the last page and slides left before
        /// MoveNextPage.
        /// </summary>
        private void StartMoveNextPage()
        {
            if(page == lastPage)
                return;

            TweenPageAlpha(1.0f, 0.0f, SLIDE_TIME);
            ShowBGTexture();

            iTween.MoveTo(pageParent, iTween.Hash(
                "islocal", true,
                "position", defaultPageParentPosition + Vector3.left * 600,
                "time", SLIDE_TIME,
                "easetype", iTween.EaseType.easeOutCirc,
                "oncomplete", "MoveNextPage",
                "oncompletetarget", gameObject));
        }

        private void MoveNextPage()
        {
            // Clamped at lastPage. The previous page's point, page - 1, shrinks.
            page = Mathf.Min(lastPage, page + 1);
            MoveScrollBarSequence();

            ScaleIndexPoint(page, page - 1);
            LoadPage(page);
            ReturnFromRight();
        }

        /// <summary>
        /// Mirror of ReturnFromLeft: the page starts 600 units right and slides back left.
        /// </summary>
        private void ReturnFromRight()
        {
            TweenPageAlpha(0.0f, 1.0f, SLIDE_TIME);
            pageParent.transform.localPosition = defaultPageParentPosition + Vector3.right * 600;

            iTween.MoveTo(pageParent, iTween.Hash(
                "delay", 0.1f,
                "islocal", true,
                "position", defaultPageParentPosition,
                "time", SLIDE_TIME,
                "easetype", iTween.EaseType.easeOutCirc));
        }

        /// <summary>
        /// Maps the page to 0..1 across the track. For example, lastPage 3 and page 2 give 0.667.
        /// Only the completion callbacks of a page turn call this, and the swipe guards start a
        /// turn only when lastPage is at least 1.
        /// </summary>
        private void MoveScrollBarSequence()
        {
            var nextVal = (1.0f / lastPage) * page;
            iTween.ValueTo(
                gameObject,
                iTween.Hash(
                    "from", scrollBar.value,
                    "to", nextVal,
                    "time", 0.3f,
                    "onupdate", "UpdateScrollBarValue",
                    "onupdatetarget", gameObject));
        }

        /// <summary>
        /// The onupdate target of the 0.3 s scroll bar tween.
        /// </summary>
        private void UpdateScrollBarValue(float val)
        {
            scrollBar.value = val;
        }
    }
}
