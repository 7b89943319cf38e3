/*
 * Dialog that shows an image taken from a URL in the request. OnLoad hooks the image's loaded
 * callback, sets the URL, repaints and then runs the base load. When the image arrives, the
 * callback sizes it to its pixel size, fits the collider to the new size and sets isLoaded.
 */
using System.Collections;
using App.View.Common;

namespace App.Controller.Common
{

    public class ImageURLDialogController : DialogController
    {
        #region monobehaviour_field

        [UnityEngine.SerializeField]
        WebImageView image = null;

        [UnityEngine.SerializeField]
        UnityEngine.BoxCollider imageBoxCollider = null;

        #endregion monobehaviour_field

        /// <summary>
        /// 画像のロード完了かどうか
        /// </summary>
        private bool isLoaded = false;

        /// <summary>
        /// ロード
        /// </summary>
        public override IEnumerator OnLoad(ControllerRequest request)
        {
            // The callback is assigned before the URL and the repaint, so the load started by
            // Repaint reports back here.
            image._onWebImageLoaded = OnWebImageLoaded;
            image.ImageUrl = request.Get<string>("ImageUrl");
            image.Repaint();

            yield return StartCoroutine(base.OnLoad(request));
            yield break;
        }

        /// <summary>
        /// 画像ロード完了
        /// </summary>
        private void OnWebImageLoaded(WebImageView src)
        {
            image.MakePixelPerfect();
            // The collider is refitted after MakePixelPerfect has changed the widget's size.
            NGUITools.UpdateWidgetCollider(imageBoxCollider);

            this.isLoaded = true;
        }
    }
}
