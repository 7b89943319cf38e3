/*
 * Shows one gacha collection item in detail, as either an avatar preview or a texture thumbnail.
 * OnLoad tests the item kind in the order avatar, recipe, food, then interior. It sets the
 * matching type caption and then either dresses a copy of the own avatar in the item or loads the
 * thumbnail by content id.
 */
using System.Collections;
using App.Model.Gacha;
using App.Util.Avatar;
using App.View.Common;

namespace App.Controller.Gacha
{
    public class GachaCollectionDetailDialogController : DialogController
    {
        [UnityEngine.SerializeField] private App.View.Common.Bind.BindZippedTextureView zippedView;
        [UnityEngine.SerializeField] private App.View.Common.TextView textView;
        [UnityEngine.SerializeField] private App.View.Common.TextView typeNameView;
        [UnityEngine.SerializeField] private App.View.Common.Bind.ClosetAvatarView reviewAvatar;

        public override IEnumerator Start()
        {
            // isBack is set before the base Start coroutine runs, and this override waits for that
            // coroutine to finish.
            this.isBack = true;
            yield return base.StartCoroutine(base.Start());
        }

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            // The request must carry a GachaCollection, because it is used without a null check.
            GachaCollection collection = request.Get<GachaCollection>("GachaCollection");
            this.reviewAvatar.gameObject.SetActive(collection.isAvatar());
            this.zippedView.gameObject.SetActive(!collection.isAvatar());

            if (collection.isAvatar())
            {
                this.typeNameView.text = Localization.Localize("Avatar");

                // Closetクラスのインスタンス作成(フィッティング用)
                App.Util.Avatar.Closet avatar = new App.Util.Avatar.Closet(Global.UserService.OwnUser.avatar);
                // The master record supplies the slot type and item id that Puton needs to fit the
                // item onto the copy of the own user's avatar.
                App.Model.Master.AvatarMaster avatarItem = Global.AvatarMasterService.getAvatarData(collection.contentId);
                avatar.Puton(avatarItem.type.ToString(), avatarItem.item_id.ToString());
                // GameObjectの取得
                this.dispatcher.Set("FittingAvatar", avatar.FittingAvatar);
                this.dispatcher.Notify();
            }
            else if (collection.isRecipe())
            {
                this.typeNameView.text = Localization.Localize("Status_Dialog_Label_Recipe");
                this.zippedView.UpdateView("Recipe_Thumb_512", collection.contentId.ToString());
            }
            else if (collection.isFood())
            {
                this.typeNameView.text = Localization.Localize("Food");
                // Food uses the same recipe thumbnail set, keyed by content id.
                this.zippedView.UpdateView("Recipe_Thumb_512", collection.contentId.ToString());
            }
            else
            {
                // Any kind not matched above is shown as interior.
                this.typeNameView.text = Localization.Localize("Interior");
                this.zippedView.UpdateView("Interior_Thumb_512", collection.contentId.ToString());
            }

            this.textView.text = collection.name;
            yield break;
        }
    }
}
