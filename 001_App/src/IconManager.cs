/*
 * Holds one icon's data and drives its behavior. Clicks open a quest dialog for story or daily
 * icons, and MoveFrom and MoveTo tween the icon in from, or out toward, a position. The dialog is
 * instantiated once from its prefab, kept hidden under this object's parent, and reused on later
 * clicks. Each click sends a request carrying the icon's quest parameter and type.
 */
using UnityEngine;
using System;

using Holoville.HOTween;
using Holoville.HOTween.Core;

using App.Model;
using App.Controller;

using static App.Global;
using App.Model.Quest;

/// <summary>
/// Icon のマネージャ。このクラスを通じてデータと見た目とのやり取りを行い、Iconの機能はここを通じて機能させる。
/// </summary>
public class IconManager : MonoBehaviour {
	//自身の持つデータ
	private MyIcon iconData;
	//ダイアログコントローラのキャッシュ
	private DialogController dialog;
	//Iconをクリックしたときに表示する、説明ダイアログ
	public GameObject questDialogPrefab;
	//Iconの下に付ける、Questクリア状況をあらわす名前ラベル
	public GameObject questIconLabelPrefab;
	//Iconの下に付ける、Dailyの出現回数をあらわす名前ラベル
	public GameObject	dailyIconLabelPrefab;
	//説明ダイアログのインスタンス(非表示状態のもの)
	[HideInInspector]public GameObject DialogInstance;
	

	//データをくっつけてアップデートする
	public void UpdateWidget(MyIcon icon = null) {
		// A null argument keeps the earlier data, so iconData must come from this call or an
		// earlier one before its type is read.
		if(icon != null) iconData = icon;
		if(iconData.type != 2 && iconData.type != 4) {
		}
	}
	
		//ListViewのUpdateViewから各自呼ばれる
	public void SetupIcon(MyIcon icon, GameObject obj, IconListView parent) {
		UpdateWidget(icon);
	}
	public void SetupIcon(MyIcon icon) {
		UpdateWidget(icon);
	}
	
	#region Setup and Setting Icons
	
	//DialogManagerから呼ばれる
	//pos : ポップアップアニメーション初期位置オブジェクトのトランスフォーム
	//callback : アニメーション終了時処理
	public void MoveFrom(Vector3 pos, Action callback = null) {
		gameObject.SetActive(true);
		
		// From plays from the given values back to the current ones: the icon starts at the
		// negated position with near-zero scale and grows back over half a second.
		HOTween.From(transform, 0.5f, new TweenParms()
		                             .Prop("localPosition", Vector3.zero - pos, false)
		                             .Prop("localScale", new Vector3(0.001f, 0.001f, 1), false)
		                             .Ease(EaseType.EaseOutExpo)
		                             .OnComplete(() => { if(callback != null) callback();}));
	}
	
	public void MoveTo(Vector3 pos, Action callback = null) {
		// Position and scale are restored after the shrink, once the object is hidden, so a later
		// MoveFrom starts from the resting state.
		Vector3 oldPos = transform.localPosition;
		Vector3 oldScale = transform.localScale;
		HOTween.To(transform, 0.5f, new TweenParms()
		                             .Prop("localPosition", Vector3.zero - pos, false)
		                             .Prop("localScale", new Vector3(0.001f, 0.001f, 1), false)
		                             .Ease(EaseType.EaseOutExpo)
		                             .OnComplete(() => { gameObject.SetActive(false); transform.localPosition = oldPos; transform.localScale = oldScale; if(callback != null) callback(); }));
	}
	
	
	#endregion
	
	//Iconがクリックされたときの総合処理
	public void IconClick() {
		//自身(this=iconData)の持つデータを元にして、各種アクションを開始する
		if(iconData == null) return;
		// Type 0 opens the story dialog and type 1 the daily dialog; other types do nothing on
		// click.
		switch(iconData.type) {
		case 0 : CallQuestDialog("story"); break;
		case 1 : CallQuestDialog("daily"); break;
		
		default: break;
		}
	}
	
		//クエストダイアログを開く
	public void CallQuestDialog(string type) {
		ControllerRequest req = ControllerRequest.Create(new object[]{
			"Quest", iconData.param,
		});
		req.Set("Type", type);
		//ダイアログのインスタンスがない場合、Prefabからインスタンス作成してパラメタを要求
		if(DialogInstance == null) {
			// Created hidden and reparented under this icon's parent. The scale is saved and
			// written back because setting transform.parent keeps the world scale, which changes
			// the local one.
			DialogInstance = Instantiate(questDialogPrefab) as GameObject;
			DialogInstance.SetActive(false);
			Vector3 oldScale = DialogInstance.transform.localScale;
			DialogInstance.transform.parent = this.transform.parent;
			DialogInstance.transform.position = new Vector3(0,0,-40);
			DialogInstance.transform.localScale = oldScale;
		}
		SceneManager.LoadDialog(DialogInstance.GetComponent<DialogController>(), req);
		
		//次のアップデートループ前にダイアログを開こうとすると、画面ロックがかかる、それを解除する。
		App.Controller.My.MyController.setIsShowDialogTrue();
	}
}
