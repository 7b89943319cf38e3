/*
 * Binds one interior ShopItem into a recycled list cell in the same way as the avatar cell: price
 * font sized by digit count, new and limited badges, and a locked, expired or normal overlay reset
 * on every rebind. Selection is a single item: the cell compares its id with the "SelectItem"
 * value from Get and toggles frameChecked in both UpdateWidget and UpdateView. Repaint requests
 * the thumbnail and then passes the cell to ShopInteriorController.TrySetDefaultTexture. Update
 * watches for the session to end, calls the controller's ForceRemove if this cell is checked, and
 * switches to the expired state.
 */
using UnityEngine;
using App.Controller.Shop;
using App.Model.Shop;
using Sy.Util;
using App.Model;
using App.View.Common.Bind;
using App.View.Common;
using App.View.Common.Button;

namespace App.View.Shop {
	public class ShopInteriorItemView : App.View.ListViewBase {
		private const string PREFAB_DIR = "Interior_Thumb_128";
		
		protected ShopItem shopItem;
		
		protected ShopInteriorController shopInteriorController;
		
		public delegate void QueueDoneDelegate();
		public QueueDoneDelegate _queueDone;
		
		/// <summary>
		/// Resolves the controller on first use and caches it for the click, repaint and per-frame
		/// paths.
		/// </summary>
		protected ShopInteriorController ShopInteriorController {
			get {
				if (shopInteriorController == null) 
				{
					shopInteriorController = this.GetController() as ShopInteriorController;
				}
				return shopInteriorController;
			}
		}
		
		public ShopItem ShopItem {
			get {
				return shopItem;
			}
		}

		public GameObject viewCoin;
		public GameObject viewPeco;

		private bool _isDestroyed;
		private string _abKey;
		private GameObject _go;
		[SerializeField]
		protected GameObject iconNew;
		[SerializeField]
		protected GameObject iconLimited;
		public GameObject frameChecked;
		[SerializeField]
		public TextView nameLabel;
		[SerializeField]
		public TextView priceTextCoin;
		[SerializeField]
		public TextView priceTextPeco;
		[SerializeField]
		protected GameObject expired;
		[SerializeField]
		private BindZippedTextureView zippedView;
		public GameObject locked;
		public SingleText unlockedLevelText;
		
		public override void Awake(){
			base.Awake();
			_go = gameObject;
		}
		public override void OnDestroy(){
			_isDestroyed = true;
			_queueDone = null;
			if (_abKey != null) {
				SyResources.Instance.Clear(_go, _abKey, true);
			}
			base.OnDestroy();
		}
	
		public override void UpdateWidget(ModelBase model) {
			base.UpdateWidget(model);
			
			if(this.model == null){
				return;
			}
			shopItem = model as ShopItem;
			nameLabel.text = shopItem.item.name;
			priceTextCoin.text = shopItem.diamond.ToString();
			// Same thresholds as the avatar cell: 7 or more digits ExtraSmall, 6 Small, fewer
			// Medium.
			if(shopItem.peco.ToString().Length >= 6){
				if(shopItem.peco.ToString().Length >= 7){
					priceTextPeco.fontSize = TextView.FontSize.ExtraSmall;
				}
				else{
					priceTextPeco.fontSize = TextView.FontSize.Small;
				}
			}
			else{
				priceTextPeco.fontSize = TextView.FontSize.Medium;
			}
			priceTextPeco.text = shopItem.peco.ToString();
			viewCoin.SetActive(shopItem.isBuyDiamond());
			viewPeco.SetActive(shopItem.isBuyPeco());
			iconNew.SetActive(shopItem.isNew && !shopItem.isLimited);
			iconLimited.SetActive(shopItem.isLimited);
			
			// A null or different selection unchecks the cell, so a recycled cell never keeps a
			// previous item's frame.
			ShopItem item = Get("SelectItem") as ShopItem;
			bool isChecked = item != null &&
								item.itemId == shopItem.itemId;
			switchChecked(isChecked);
			
			// Clear the state left by a previous binding of this recycled cell.
			locked.SetActive(false);
			expired.SetActive(false);
			foreach(UIWidget widget in viewPeco.GetComponentsInChildren<UIWidget>(true)){
				widget.alpha = 1f;
			}
			foreach(UIWidget widget in viewCoin.GetComponentsInChildren<UIWidget>(true)){
				widget.alpha = 1f;
			}
			// Expiry wins over locking, so an out-of-session item shows only the expired overlay.
			if (!shopItem.IsInSession())
			{
				Expired ();
			}else if(!shopItem.isUnlocked){
				locked.SetActive(true);
				unlockedLevelText.SetText(shopItem.unlockLevel.ToString());
				// Locked items have their prices dimmed to 30% alpha, which is reset at the
				// start of each rebind.
				foreach(UIWidget widget in viewPeco.GetComponentsInChildren<UIWidget>()){
					widget.alpha = 0.3f;
				}
				foreach(UIWidget widget in viewCoin.GetComponentsInChildren<UIWidget>()){
					widget.alpha = 0.3f;
				}
			}
		}
		
		/// <summary>
		/// The thumbnail request comes first, and the controller then receives this cell through
		/// TrySetDefaultTexture.
		/// </summary>
		public override void Repaint(BindPaginatorView view) {
			zippedView.UpdateView(PREFAB_DIR,shopItem.itemId.ToString());
			HideLoadingIcon ();
			ShopInteriorController.TrySetDefaultTexture(this);
		}
		
		/// <summary>
		/// Unbound or locked cells ignore taps.
		/// </summary>
		public void OnClick() {
			if(shopItem == null || !shopItem.isUnlocked){
				return;
			}
			ShopInteriorController.OnClickInteriorIcon(this, shopItem);
		}
		
		/// <summary>
		/// Refreshes only the checked frame; does nothing when no frame is assigned or no item is
		/// bound.
		/// </summary>
		public override void UpdateView() {
			if(frameChecked == null || shopItem == null)return;
			
			ShopItem item = Get("SelectItem") as ShopItem;
			bool isChecked = item != null &&
								item.itemId == shopItem.itemId;
			switchChecked(isChecked);
		}
		
		public void switchChecked(bool isCheck)
		{
			frameChecked.SetActive(isCheck);
		}

		/// <summary>
		/// Returns the main texture of the inherited _dynamicImage.
		/// </summary>
		public Texture getInteriorTexture()
		{
			return _dynamicImage.mainTexture;
		}
		
		/// <summary>
		/// Also unchecks the cell, so an expired item cannot stay selected.
		/// </summary>
		public void Expired()
		{
			switchChecked(false);
			locked.SetActive(false);
			expired.SetActive(true);
		}
		
		/// <summary>
		/// ForceRemove fires only while the frame is active, and Expired then turns the frame off,
		/// so it runs once per expiry unless the cell is checked again.
		/// </summary>
		private void Update()
		{
			if (shopItem != null)
			{
				if (!shopItem.IsInSession())
				{
					if(frameChecked != null && frameChecked.activeSelf){
						ShopInteriorController.ForceRemove();
					}
					Expired ();
				}
			}
		}
		public bool IsDestroyed(){
			return _isDestroyed;
		}
	}
}
