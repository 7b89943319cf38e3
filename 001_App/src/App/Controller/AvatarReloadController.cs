/*
 * Runs the avatar texture recovery prompt: StartReloadSequence opens the serialized selectDialog
 * through Global.SceneManager with a localized confirmation text, then gives its two buttons
 * RetryDownload and InitDefaultAvatar. Both actions call the serialized view without a null check,
 * so it must be assigned before a button is pressed.
 */
using UnityEngine;
using App.View.Common.Bind;

namespace App.Controller
{
    public class AvatarReloadController : MonoBehaviour
    {

        [SerializeField]
        AvatarViewBase view;

        [SerializeField]
        GameObject selectDialog;

        public bool inTransition = false;

        public AvatarReloadController()
        {
        }

        // アバター背景ではないノーマル画面用のコントローラー
        public void StartReloadSequence()
        {
            ControllerRequest req = new ControllerRequest();
            req.Set("Text", Localization.instance.Get("Common_Avatar_ReloadConfirm"));
            GameObject selectDialogObj = Global.SceneManager.InstantiateDialog(selectDialog, req, null, null);
            ConfirmDialogController controller = selectDialogObj.GetComponent<ConfirmDialogController>();
            // The action order matches the button text order on the next line: the first button
            // retries the download, the second resets to a default texture.
            controller.InitializeActionDelegate(RetryDownload, InitDefaultAvatar);
            controller.InitializeButtonText(Localization.instance.Get("Common_Avatar_RetryLoadTexture"), Localization.instance.Get("Common_Avatar_InitializeDefaultAvatar"));
        }

        private void RetryDownload()
        {
            view.RetryDownloadAvatarTexture();
        }

        /// <summary>
        /// Only an exact, case-sensitive "male" picks the _m texture; any other gender value,
        /// including null, gets the _w one.
        /// </summary>
        private void InitDefaultAvatar()
        {
            // とりあえずテクスチャとして縛っている。
            if (Global.UserService.OwnUser.gender == "male")
            {
                view.InitializeAvatarTextureWithDefault(Resources.Load<Texture>("Images/Default_texture_m"));
            }
            else
            {
                view.InitializeAvatarTextureWithDefault(Resources.Load<Texture>("Images/Default_texture_w"));
            }
        }
    }
}
