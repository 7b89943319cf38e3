/*
 * Filter tab for one interior type. On Start it hands ShopInteriorController.CheckHasItem a
 * callback that disables the collider and tints the child sprite half-transparent black; unlike
 * the avatar tab, this check runs without an authorization test. Pressing it runs the controller's
 * filter coroutine with the type and the tab's world position.
 */
using UnityEngine;
using App.Controller.Shop;
using App.View.Common;
using App.View.Common.Button;

namespace App.View.Shop{
	public class ShopInteriorTabFilterView : TriggerButton {
		public string InteriorType;
		protected ShopInteriorController shopInteriorController;
		public override void Start()
		{
			base.Start();
			HasItem();
		}
		
		void HasItem()
		{
			if (shopInteriorController == null) 
			{
				shopInteriorController = this.GetController() as ShopInteriorController;
			}
			StartCoroutine(shopInteriorController.CheckHasItem(InteriorType, () => {
				collider.enabled = false;
				GetComponentInChildren<UISprite>().color = new Color32(0,0,0,128); 
			}));
		}
		
		protected override void Execute() {
			if (shopInteriorController == null) 
			{
				shopInteriorController = this.GetController() as ShopInteriorController;
			}
			string argument = InteriorType;
			StartCoroutine(shopInteriorController.OnClickTabIconToFilterType(argument, gameObject.transform.position));
		}
	}
}
