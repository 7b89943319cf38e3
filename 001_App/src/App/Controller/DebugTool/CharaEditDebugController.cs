/*
 * Debug editor that dresses a chosen character in avatar items from a paged, category-filtered
 * item list and hands the result to a save dialog. The panel reports the chosen character and
 * scale through OnChangeChara and OnChangeScale. A Closet built from the character holds the
 * outfit, and SelectItem and OnReset redraw closetAvatar from its FittingAvatar through Dressup.
 * Item pages come from CharacterDebugServices through LoadPaginator, which OnLoad registers with
 * the paginator view.
 */
using App.Service;
using App.Util.Avatar;
using App.View.Closet;
using App.View.Common.Bind;
using System;
using System.Collections;
using UnityEngine;

namespace App.Controller.DebugTool
{
	public class CharaEditDebugController : SceneController
	{
        [SerializeField] protected CharaSaveDebugController saveDialog;
        [SerializeField] protected AvatarViewBase closetAvatar;
        [SerializeField] protected BindPaginatorView paginatorView;
        [SerializeField] protected GameObject tabFocus;
        protected CharacterDebugServices service;
        protected App.Util.Avatar.Closet closet;
        protected Model.DebugCharacterAvatar selectChara;
        protected string selectedTab;
		
		public override IEnumerator OnLoad(ControllerRequest request)
        {
			selectedTab = null;
			// Registered before Init so that later page requests from the paginator go through
			// LoadPaginator.
			paginatorView.onLoadList = LoadPaginator;
			yield return StartCoroutine(Init());
			dispatcher.Notify();
        }

        public void OnChangeChara(Model.DebugCharacterAvatar chara)
        {
        	// The closet is created for the first character and reinitialised for each later one.
        	if (closet == null) {
        		closet = new App.Util.Avatar.Closet(chara);
        	} else {
	        	closet.Init(chara);
        	}
        	selectChara = chara;
        	Dressup();
        }

        public void OnChangeScale(float scale)
        {
        	closetAvatar.gameObject.transform.localScale = new Vector3(scale, scale);
        }

		public IEnumerator OnTabClick(MenuTabButtonView view)
		{
			// Tab type "0" becomes a null category, which is passed on as the filter of the item
			// request.
			string category = view.type.Equals("0") ? null : view.type;
			// Clicking the current tab again does nothing; a new tab moves the focus marker and
			// reloads from page 1.
			if (category != selectedTab) {
				tabFocus.transform.localPosition = view.gameObject.transform.localPosition;
				selectedTab = category;
				yield return StartCoroutine(Init());
				dispatcher.Notify();
			}
		}

        public void OnReset()
        {
        	// Does nothing until a character has been chosen and the closet exists; SelectItem and
        	// OnSaveConfirm guard the same way.
        	if (closet == null) {
        		return;
        	}
        	closet.Reset();
        	Dressup();
        }

        public void OnSaveConfirm()
        {
			if (closet == null) {
	        	return;
			}
       		// Scale is read back from the avatar's x scale, which OnChangeScale keeps equal to y;
       		// the keys Avatar, Scale and Chara match those CharaSaveDebugController.OnLoad reads.
       		Global.SceneManager.LoadDialog(saveDialog, ControllerRequest.Create("Avatar", closet.FittingAvatar, "Scale", closetAvatar.gameObject.transform.localScale.x, "Chara", selectChara));
        }

		public void SelectItem(ClosetItemView view)
		{
			if (closet == null) {
				return;
			}
        	closet.Puton(view.Itembox.type, view.Itembox.item_id);
        	Dressup();
		}

		protected void Dressup()
		{
			closetAvatar.DressupAvatar(closet.FittingAvatar);
		}

		/// <summary>
		/// Fetches one page of items for selectedTab, publishes it as AvatarItems, then calls
		/// onComplete.
		/// </summary>
		public IEnumerator LoadPaginator(int page, int perpage, Action onComplete)
		{
			yield return StartCoroutine(service.RequestAvatarMasterPaginator(page, perpage, selectedTab));
			dispatcher.Set("AvatarItems", service.Paginator.items);
			onComplete.Invoke();
		}

		protected IEnumerator Init()
		{
			// Each Init creates a fresh service. It loads page 1 with as many items as the
			// paginator shows, then publishes the total count under the paginator's own path.
			service = new CharacterDebugServices();
			yield return StartCoroutine(LoadPaginator(1, paginatorView.maxListNum, () => {}));
			dispatcher.Set(paginatorView.pathOfTotalCount, service.Paginator.total);
		}
	}
}
