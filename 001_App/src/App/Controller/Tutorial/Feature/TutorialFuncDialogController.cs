/*
 * Dialog that shows a tutorial image fetched from a URL under localized title and description
 * texts. OnLoad sets the texts, subscribes to the image-loaded event, passes the request's Url
 * value to the web image view and repaints it. It then waits frame by frame until the callback
 * marks the image loaded, so the dialog's load ends only after the image arrives. The texture is
 * released once the unload animation completes.
 */
using UnityEngine;
using System.Collections;
using App.Model.Tutorial;
using App.View.Common;

namespace App.Controller.Tutorial.Feature
{
    /// <summary>
    /// チュートリアル用画像表示ダイアログ
    /// </summary>
    public class TutorialFuncDialogController : DialogController
    {
        #region フィールド

        [SerializeField]
        private UILabel title;

        [SerializeField]
        private UILabel comment;

        [SerializeField]
        private WebImageView image;

        private TutorialFuncIntro intro = null;

        private bool isLoaded = false;

        #endregion

        #region 初期化

        /// <summary>
        /// ロード処理。
        /// </summary>
        /// <param name="request">Request.</param>
        public override IEnumerator OnLoad(ControllerRequest request)
        {
            title.text = Localization.instance.Get("Tutorial_LetterTitle");
            comment.text = Localization.instance.Get("Tutorial_LetterDesc");
            image._onWebImageLoaded += OnWebImageLoaded;
            image.ImageUrl = request.Get<string>("Url");
            image.Repaint();

            // Each pass yields one frame until OnWebImageLoaded sets isLoaded.
            while(!isLoaded) {
                yield return null;
            }
        }

        // テスト用
        private void TestLoad()
        {
            intro = new TutorialFuncIntro()
            {
                id = 1,
                title = "New Feature!!",
                comment = "How to use.",
                image_url = "http://cdn.example/images/campaign/share/1.png"
            };
        }

        #endregion

        #region ダイアログアニメーション

        protected override IEnumerator OnUnloadAnimationCompleted()
        {
            image.ReleaseTextureResource();
            return base.OnUnloadAnimationCompleted();
        }

        #endregion

        #region メソッド

        private void AdjustCollider(UIWidget widget)
        {
            NGUITools.UpdateWidgetCollider(widget.GetComponent<BoxCollider>(), false);
        }

        #endregion

        #region コールバック

        // イメージの取得コールバック
        private void OnWebImageLoaded(App.View.Common.WebImageView src)
        {
            // Sizes the widget to its texture first, so the BoxCollider fitted next matches the
            // shown image.
            image.MakePixelPerfect();
            AdjustCollider(image);
            isLoaded = true;
        }

        #endregion
    }

}
