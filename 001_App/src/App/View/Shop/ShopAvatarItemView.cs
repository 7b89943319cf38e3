/*
 * Binds one avatar ShopItem into a recycled list cell: prices, new and limited badges, and a
 * locked, expired or normal overlay. UpdateWidget resets the overlays and price alpha on every
 * rebind, picks the state, then calls UpdateSelect. UpdateSelect shows a selection frame when the
 * item id is in the "SelectedItemIds" list fetched through Get. That frame is built from a prefab
 * the first time it is needed and reused afterwards. Taps on unlocked items go to
 * ShopAvatarController, and Update calls its ForcePutoff when the item's session ends while the
 * frame is still shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using App.Controller.Shop;
using App.Model.Shop;
using Sy.Util;
using App.Model;
using App.View.Common.Bind;
using App.View.Common;

namespace App.View.Shop {
	public class ShopAvatarItemView : App.View.ListViewBase {
		/// <summary>
		/// Prefab directory handed to the zipped texture view together with the item id when the
		/// thumbnail is repainted.
		/// </summary>
		private const string PREFAB_DIR = "Avatar_Thumb_128";
		protected ShopAvatarController shopAvatarController;

		/// <summary>
		/// Size and local offset given to the selection frame when UpdateSelect first instantiates
		/// it; static, so every cell shares them.
		/// </summary>
		protected static int mSelectedFrameWidth = 144;
		protected static int mSelectedFrameHeight = 144;
		protected static Vector3 mSelectedFramePos = new Vector3(1f,3f,-5f);
		
		/// <summary>
		/// Last selection result; left unchanged when the bound "SelectedItemIds" value is not a
		/// List&lt;int&gt;.
		/// </summary>
		protected bool isSelected;
		
		public delegate void QueueDoneDelegate();
		public QueueDoneDelegate _queueDone;

		protected ShopItem shopItem;
		/// <summary>
		/// Resolves the controller on first use and caches it, so OnClick and the per-frame Update
		/// do not look it up again.
		/// </summary>
		protected ShopAvatarController ShopAvatarController {
			get {
				if (shopAvatarController == null) 
				{
					shopAvatarController = this.GetController() as ShopAvatarController;
				}
				return shopAvatarController;
			}
		}

		public ShopItem ShopItem {
			get {
				return shopItem;
			}
		}

		/// <summary>
		/// Created only the first time this cell is selected; stays null for cells that never were.
		/// </summary>
		protected UISprite selectFrame;
		
		[SerializeField]
		protected GameObject _pfSelectFrame;
		[SerializeField]
		protected GameObject iconNew;
		[SerializeField]
		protected GameObject iconLimited;
		[SerializeField]
		public TextView textPriceCoin;
		[SerializeField]
		public TextView textPricePeco;
		[SerializeField]
		protected GameObject expired;

		private bool _isDestroyed;
		private string _abKey;
		private GameObject _go;
		[SerializeField]
		private BindZippedTextureView zippedView;
		public GameObject viewCoin;
		public GameObject viewPeco;
		public GameObject locked;
		public SingleText unlockedLevelText;
		
		public override void Awake(){
			base.Awake();
			_go = gameObject;
		}
		/// <summary>
		/// Marks the cell destroyed and drops the callback before the base teardown; bundle cleanup
		/// runs only when a key was recorded.
		/// </summary>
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

			// The field is read after base.UpdateWidget has run; when it is null the method
			// returns and earlier widget values stay on screen.
			if(this.model == null){
				return;
			}
			shopItem = model as ShopItem;
			textPriceCoin.text = shopItem.diamond.ToString();
			// Picks the peco font size by digit count: 99999 (5 digits) gets Medium, 123456 (6)
			// gets Small, 1234567 (7 or more) gets ExtraSmall.
			if(shopItem.peco.ToString().Length >= 6){
				if(shopItem.peco.ToString().Length >= 7){
					textPricePeco.fontSize = TextView.FontSize.ExtraSmall;
				}
				else{
					textPricePeco.fontSize = TextView.FontSize.Small;
				}
			}
			else{
				textPricePeco.fontSize = TextView.FontSize.Medium;
			}
			textPricePeco.text = shopItem.peco.ToString();
			viewCoin.SetActive(shopItem.isBuyDiamond());
			viewPeco.SetActive(shopItem.isBuyPeco());
			iconNew.SetActive(shopItem.isNew && !shopItem.isLimited);
			iconLimited.SetActive(shopItem.isLimited);
			locked.SetActive(false);
			expired.SetActive(false);
			// The true argument includes inactive children, so every widget in both price groups
			// gets full alpha back before the state is chosen.
			foreach(UIWidget widget in viewPeco.GetComponentsInChildren<UIWidget>(true)){
				widget.alpha = 1f;
			}
			foreach(UIWidget widget in viewCoin.GetComponentsInChildren<UIWidget>(true)){
				widget.alpha = 1f;
			}
			// Expiry wins over locking: an out-of-session item shows only the expired overlay,
			// even if it is also locked.
			if (!shopItem.IsInSession())
			{
				Expired ();
			}
			else if (!shopItem.isUnlocked)
			{
				locked.SetActive(true);
				unlockedLevelText.SetText(shopItem.unlockLevel.ToString());
				// Locked items dim both price groups to 30% alpha, which is reset at the start of
				// each rebind.
				foreach(UIWidget widget in viewPeco.GetComponentsInChildren<UIWidget>()){
					widget.alpha = 0.3f;
				}
				foreach(UIWidget widget in viewCoin.GetComponentsInChildren<UIWidget>()){
					widget.alpha = 0.3f;
				}
			}
			UpdateSelect();
		}

		public override void UpdateView() {
			if(shopItem == null)return;

			UpdateSelect();
		}

		/// <summary>
		/// Creates the frame on first selection and toggles it, then re-applies Expired, so an
		/// out-of-session item never keeps a visible frame.
		/// </summary>
		protected void UpdateSelect()
		{
			List<int> itemIds = Get("SelectedItemIds") as List<int>;
			if(itemIds != null)
			isSelected = itemIds.Contains(shopItem.itemId);

			if(selectFrame == null && isSelected)
			{
				selectFrame = NGUITools.AddChild(gameObject, _pfSelectFrame).GetComponent<UISprite>();
				
				selectFrame.width = mSelectedFrameWidth;
				selectFrame.height = mSelectedFrameHeight;
				selectFrame.cachedTransform.localPosition = mSelectedFramePos;
			}
			
			if(selectFrame != null){
				selectFrame.gameObject.SetActive(isSelected);
			}
			if (!shopItem.IsInSession())
			{
				Expired ();
			}
		}
		
		/// <summary>
		/// Assumes shopItem is already bound, since the thumbnail name is taken from its item id.
		/// </summary>
		public override void Repaint(BindPaginatorView view) {
			zippedView.UpdateView(PREFAB_DIR,shopItem.itemId.ToString());
			HideLoadingIcon ();
		}
		
		/// <summary>
		/// Unbound or locked cells ignore taps.
		/// </summary>
		private void OnClick() {
			if(shopItem == null || !shopItem.isUnlocked){
				return;
			}
			ShopAvatarController.OnClickAvatarIcon(shopItem);
		}

		/// <summary>
		/// Hides the frame and the lock overlay and shows the expired overlay.
		/// </summary>
		public void Expired()
		{
			if (selectFrame != null){
				selectFrame.gameObject.SetActive(false);
			}
			locked.SetActive(false);
			expired.SetActive(true);
		}
		/// <summary>
		/// Runs every frame; it keeps calling ForcePutoff on each frame for which the item is out
		/// of session and the frame is still active.
		/// </summary>
		private void Update()
		{
			if (shopItem != null)
			{
				if (!shopItem.IsInSession())
				{
					if(selectFrame != null && selectFrame.gameObject.activeSelf){
						ShopAvatarController.ForcePutoff(shopItem);
					}
				}
			}
		}
		public bool IsDestroyed(){
			return _isDestroyed;
		}
	}
}
