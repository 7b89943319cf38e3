/*
 * Base for small popups that destroy their own GameObject on unload. DisableButton greys out and
 * deactivates the button. isRequesting is left for subclasses to guard against repeated taps while
 * a request is in progress.
 */
using UnityEngine;
using System.Collections;

namespace App.Controller
{

    public class PopupDialogController : DialogController
    {
        #region monobehaviour_field

        [SerializeField]
        BoxCollider buttonCollider;

        [SerializeField]
        UISprite buttonBackground;

        #endregion monobehaviour_field

        /// <summary>
        /// ボタン連打防止用通信中フラグ
        /// </summary>
        protected bool isRequesting = false;

        /// <summary>
        /// ダイアログ消去
        /// </summary>
        public override IEnumerator OnUnload()
        {
            // Destroys the object instead of running the base unload.
            Destroy(this.gameObject);
            yield return 0;
        }

        /// <summary>
        /// ボタン無効化
        /// </summary>
        protected void DisableButton()
        {
            // Acts only when both the collider and the sprite are assigned; the sprite is switched
            // to "btn_gray".
            if (buttonCollider != null && buttonBackground != null)
            {
                buttonCollider.enabled = false;
                buttonBackground.spriteName = "btn_gray";
            }
        }
    }

}
