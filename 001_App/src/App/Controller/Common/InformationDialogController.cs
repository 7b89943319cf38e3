/*
 * Dialog that shows an optional title, text and web image from the request, and whose OnLoad ends
 * only once the image has loaded or there is no image. OnLoad sets the labels, waits one frame,
 * fits the label's collider, then starts the image load and polls isLoaded on every fixed update.
 * OnWebImageLoaded resizes the image and its collider and then sets the flag that ends that wait.
 */
using System.Collections;
using UnityEngine;
using App.View.Common;

namespace App.Controller.Common
{

    public class InformationDialogController : DialogController
    {
        #region monobehaviour_field

        [SerializeField]
        TextView title;

        [SerializeField]
        TextView label;

        [SerializeField]
        protected WebImageView image;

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
            // Reset so that a dialog loaded again waits for its new image.
            isLoaded = false;
            // Stored into the base class's isBack field.
            isBack = request.Get<bool>("IsBack");
            string title = request.Get<string>("Title");
            string text = request.Get<string>("Text");
            string imageUrl = request.Get<string>("ImageUrl");

            // The null checks let the prefab leave out a title or label and let the request leave
            // out a value, in which case the existing text stays.
            if (this.title != null && title != null)
            {
                this.title.text = title;
            }

            if (label != null && text != null)
            {
                label.text = text;
            }
            
            // The one-frame yield sits between setting the text and AdjustCollider, so the
            // collider is sized a frame after the label text changed.
            yield return 0;

            //Labelは一行しか無いのでサイズがかわる事はない
            AdjustCollider(label);

            if (image != null && !string.IsNullOrEmpty(imageUrl))
            {
                image._onWebImageLoaded = OnWebImageLoaded;
                image.ImageUrl = imageUrl;
                image.gameObject.SetActive(true);
                image.Repaint();
            }
            else
            {
                // Without a URL the image is hidden and isLoaded is set at once, so the wait loop
                // below exits immediately.
                image.gameObject.SetActive(false);
                isLoaded = true;
            }

            // If the image never loads, the callback never fires and OnLoad never finishes.
            while(!isLoaded)
            {
                yield return new WaitForFixedUpdate();
            }
            yield break;
        }

        /// <summary>
        /// Collider更新
        /// </summary>
        private void AdjustCollider(UIWidget widget)
        {
            // Expects the widget's GameObject to carry a BoxCollider.
            NGUITools.UpdateWidgetCollider(widget.GetComponent<UnityEngine.BoxCollider>());
        }

        /// <summary>
        /// 画像ロード完了
        /// </summary>
        private void OnWebImageLoaded(WebImageView src)
        {
            image.MakePixelPerfect();
            AdjustCollider(image);

            this.isLoaded = true;
        }
    }
}
