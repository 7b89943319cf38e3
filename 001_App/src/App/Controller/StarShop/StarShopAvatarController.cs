/*
 * Star shop page for avatar items, letting the user try an item on a copy of their avatar before
 * buying. The closet starts from the user's own avatar and exposes a FittingAvatar that is bound
 * to the view. Select puts an item on, and selecting the same item again takes it off and clears
 * the choice. After a successful purchase, the fitting avatar is saved and loaded back, stored as
 * the user's avatar, and the closet is rebuilt from it.
 */
namespace App.Controller.StarShop {

    using System.Collections;

    using UnityEngine;

    using App.Model.StarShop;
    using App.Service;
    using App.View.Common;
    using App.View.Common.Bind;

    public class StarShopAvatarController : StarShopItemController {

        [SerializeField]
        private ClosetAvatarView fittingAvatar;

        private AvatarService avatarService = new AvatarService();
        /// <summary>
        /// Built in Initialize, which the base OnLoad calls before any item is loaded.
        /// </summary>
        private Util.Avatar.Closet closet;

        protected override void Initialize() {
            base.Initialize();
            closet = new Util.Avatar.Closet(Global.UserService.OwnUser.avatar);
            Dispatcher.Set("FittingAvatar", closet.FittingAvatar);
        }


        protected override IEnumerator LoadItems(int starShopId) {
            yield return StartCoroutine(service.RequestList<StarShopContentAvatar>(starShopId, "avatar"));
        }

        protected override void FilterByCategory(string category) {
            ChangeTabFocus(selectedTab.gameObject);
            // Category "0" shows every loaded avatar item. Any other value keeps only the items
            // whose category matches exactly.
            if (category == "0") {
                Filter<StarShopContentAvatar>(content => true);
            } else {
                Filter<StarShopContentAvatar>(content => content.item.category == category);
            }
        }
        /// <summary>
        /// Left empty, so type tabs do not filter avatar items.
        /// </summary>
        protected override void FilterByType(string type) {
        }

        /// <summary>
        /// Saves the fitting avatar, with the bought item still on, then loads the avatar back and
        /// stores it as the user's avatar. Reset and Notify run whether or not the purchase
        /// succeeded.
        /// </summary>
        protected override IEnumerator PurchaseRoutine(StarShopContent content) {
            yield return StartCoroutine(base.PurchaseRoutine(content));
            if (service.purchaseResult) {
                yield return StartCoroutine(avatarService.RequestSave(closet.FittingAvatar));
                yield return StartCoroutine(avatarService.RequestLoad(null));

                Global.UserService.OwnUser.avatar = avatarService.Avatar;

                closet.Init(Global.UserService.OwnUser.avatar);
                Dispatcher.Set("FittingAvatar", closet.FittingAvatar);
            }
            Reset();
            Dispatcher.Notify();
        }

        /// <summary>
        /// Example: choosing hat A puts it on and enables the purchase button. Choosing A again
        /// takes off A's type and, since the ids match, calls base.Reset, which clears the choice
        /// and disables the button. Choosing shirt B after A takes off the hat type and puts on B.
        /// base.Reset is called so the item type is not taken off twice.
        /// </summary>
        protected override void Select(StarShopContent content) {
            var avatarContent = content as StarShopContentAvatar;
            priceTag.UpdateTag(avatarContent.item.comment, avatarContent);

            // Takes off the earlier try-on for its own type before putting anything on.
            if (selectedContent != null) {
                closet.Reset((selectedContent as StarShopContentAvatar).item.type);
            }

            if (selectedContent == null || selectedContent.item_id != avatarContent.item_id) {
                selectedContent = avatarContent;
                closet.Puton(avatarContent.item.type, avatarContent.item_id.ToString());
                purchaseButton.Enable();
            } else {
                base.Reset();
            }
            fittingAvatar.UpdateView();
        }

        /// <summary>
        /// Takes off the tried-on item before base.Reset sets selectedContent to null. After that
        /// its type could no longer be found.
        /// </summary>
        protected override void Reset() {
            if (selectedContent != null) {
                closet.Reset((selectedContent as StarShopContentAvatar).item.type);
            }
            base.Reset();
        }

        /// <summary>
        /// Each click flips which way the fitting avatar faces.
        /// </summary>
        public void OnClickMyAvatar() {
            if (fittingAvatar.isTurnLeft()) {
                fittingAvatar.TurnRight();
            } else {
                fittingAvatar.TurnLeft();
            }
        }
    }
}
