/*
 * A popup for expanding or upgrading a stove or table by paying peco. OnLoad pushes the unlock's
 * cost, time, level and availability to the view, or placeholder values with IsMax when no unlock
 * is given. Each handler first runs CheckPecoEnough, which may open a modal dialog offering to
 * cover the shortfall, then sends one kitchen or floor request. PostUpdate then stores the
 * returned peco balance, calls the callback and closes the dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using App.Model;
using App.Model.Common;
using App.Model.ShortPeco;
using App.Service;
using App.View.Navi;

using App.Controller.Common;

namespace App.Controller
{
	public class UnlockPopupDialogController : PopupDialogController
	{
		[SerializeField] protected ShortPecoDialogController shortPecoDialog;
		
		private KitchenService 	kitchenService = new KitchenService();
		private FloorService	floorService = new FloorService();
		
		private Unlock			unlock;
		private System.Action<ModelBase>	callback;
		
		public override IEnumerator OnLoad(App.Controller.ControllerRequest request)
		{
			unlock		= request.Get<Unlock> ("Unlock");
			callback	= request.Get<System.Action<ModelBase>> ("Callback");
			
			// A null unlock is shown as the maximum level; the handlers read unlock.peco and
			// unlock.id, so they expect a non-null unlock.
			if(unlock != null) {
				dispatcher.Set("Peco", unlock.peco);
				dispatcher.Set("UnlockTime", unlock.TimeToString());
				dispatcher.Set("UnlockLevel", unlock.level);
				dispatcher.Set("CanUnlock", unlock.CanUnlock());
				dispatcher.Set("IsMax", false);
			} else {
				dispatcher.Set("Peco", "---");
				dispatcher.Set("UnlockTime", "---");
				dispatcher.Set("IsMax", true);
			}
			
			dispatcher.Notify();
			
			yield return 0;
		}
		
		public IEnumerator OnStoveExpand()
		{
			bool isEnough = false;

			// PECOチェック
			yield return StartCoroutine(CheckPecoEnough(ShortPecoApplyDiamond.ApplyType.add_stove, (bool r) =>{
					isEnough = r;
				}));
			
			// ペコが足りなければはじく
			if(!isEnough) {
				yield break;
			}
			
			// isRequesting is set but never cleared in this class, so each dialog instance sends
			// at most one request.
			if(!isRequesting) {
				isRequesting = true;
				
				yield return StartCoroutine(kitchenService.RequestAddstove());
				
				// A null result means the request failed, so the dialog stays open and no balance
				// is changed.
				if(kitchenService.expandResult == null) {
					// IEnumerator 中では例外 catch できない。catchと nullチェックはせざる得ず...
					// 例外は　API 側で吐いている
					yield break;
				}
				
				PostUpdate(kitchenService.expandResult.stove, kitchenService.expandResult.peco);
			}
		}
		
		public IEnumerator OnStoveLevelup()
		{
			bool isEnough = false;
			
			// PECOチェック
			yield return StartCoroutine(CheckPecoEnough(ShortPecoApplyDiamond.ApplyType.upgrade_stove, (bool r) =>{
					isEnough = r;
				}));
			
			// ペコが足りなければはじく
			if(!isEnough) {
				yield break;
			}
			
			if(!isRequesting) {
				isRequesting = true;
				
				yield return StartCoroutine(kitchenService.RequestUpgrade(unlock.id));
				
				if(kitchenService.levelupResult == null) {
					// IEnumerator 中では例外 catch できない。catchと nullチェックはせざる得ず...
					// 例外は　API 側で吐いている
					yield break;
				}
				
				PostUpdate(kitchenService.levelupResult.stove, kitchenService.levelupResult.peco);
			}
			
		}
		
		public IEnumerator OnTableExpand()
		{
			bool isEnough = false;

			// PECOチェック
			yield return StartCoroutine(CheckPecoEnough(ShortPecoApplyDiamond.ApplyType.add_table, (bool r) =>{
					isEnough = r;
				}));
			
			// ペコが足りなければ追加しない
			if(!isEnough) {
				yield break;
			}

			if(!isRequesting) {
				isRequesting = true;
				
				yield return StartCoroutine(floorService.RequestAddtable());
				
				if(floorService.ExpandResult == null) {
					// IEnumerator 中では例外 catch できない。catchと nullチェックはせざる得ず...
					// 例外は　API 側で吐いている
					yield break;
				}

				PostUpdate(floorService.ExpandResult.table, floorService.ExpandResult.peco);
			}
		}
		
		public IEnumerator OnTableLevelup()
		{
			bool isEnough = false;
			
			// PECOチェック
			yield return StartCoroutine(CheckPecoEnough(ShortPecoApplyDiamond.ApplyType.upgrade_table, (bool r) =>{
					isEnough = r;
				}));
			
			// ペコが足りなければ追加しない
			if(!isEnough) {
				yield break;
			}
			
			if(!isRequesting) {
				isRequesting = true;
				
				yield return StartCoroutine(floorService.RequestUpgrade(unlock.id));
				
				if(floorService.LevelupResult == null) {
					// IEnumerator 中では例外 catch できない。catchと nullチェックはせざる得ず...
					// 例外は　API 側で吐いている
					yield break;
				}
				
				PostUpdate(floorService.LevelupResult.table, floorService.LevelupResult.peco);
			}
		}
		
		protected IEnumerator CheckPecoEnough(ShortPecoApplyDiamond.ApplyType applyType, System.Action<bool> onComplete)
		{
			// Starts true so a user who already has enough peco passes without a dialog; only the
			// modal's callback can turn it false.
			bool isApplied = true;
			if(unlock.peco > Global.UserService.OwnUser.peco) {
				// The modal is asked for the shortfall only; a cost of 500 against a balance of
				// 320 asks for 180.
				ControllerRequest req = ControllerRequest.Create("Peco", unlock.peco - Global.UserService.OwnUser.peco,
				                                                 "ApplyType", applyType);
				
				System.Action<DialogController> callback = (controller) => {
					ShortPecoDialogController target = controller as ShortPecoDialogController;
					if(target != null) {
						isApplied = target.isApplied();
					}
				};
				
				yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(shortPecoDialog.gameObject, req, null, callback));
			}
			
			// Buttons are disabled only when the action will go ahead, which prevents a second tap
			// during the request.
			if(isApplied) {
				DisableButton();
			}
			
			if(onComplete != null) {
				onComplete(isApplied);
			}
			
			yield return null;
		}
		
		protected void PostUpdate(ModelBase model, int peco)
		{
			// The server's peco balance overwrites the local one instead of subtracting the cost,
			// and callback is called without a null check, so the request must carry one.
			Global.UserService.OwnUser.peco = peco;
			HeaderNavi.GetInstance().UpdatePeco(peco);
			callback(model);
			Global.SceneManager.CloseDialog(this);
		}
	}
}
