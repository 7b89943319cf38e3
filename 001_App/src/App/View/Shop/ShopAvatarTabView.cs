/*
 * Tab button for one avatar genre. On Start, and only when the app is authorized, it hands
 * ShopAvatarController.CheckHasItem a callback that disables the collider and tints the child
 * sprite half-transparent black. Pressing it runs the controller's tab coroutine with the genre
 * and the tab's world position.
 */
using UnityEngine;
using App.Controller.Shop;
using App.View.Common.Button;

namespace App.View.Shop {
	public class ShopAvatarTabView : TriggerButton {
		public string AvatarGenre;
		protected ShopAvatarController shopAvatarController;
		public override void Start ()
		{
			base.Start ();
			HasItem();
		}
		void HasItem()
		{
			if (shopAvatarController == null) 
			{
				shopAvatarController = this.GetController() as ShopAvatarController;
			}
			if (!AppInitialize.authorized)
				return;
			
			StartCoroutine(shopAvatarController.CheckHasItem(AvatarGenre, () => {
				collider.enabled = false;
				GetComponentInChildren<UISprite>().color = new Color32(0,0,0,128); 
			}));
		}
		protected override void Execute() {
			if (shopAvatarController == null) 
			{
				shopAvatarController = this.GetController() as ShopAvatarController;
			}
			StartCoroutine(shopAvatarController.OnClickTabIcon(AvatarGenre, gameObject.transform.position));
		}
	}
}
