#region --------------- Assembly, Namespace ---------------
using UnityEngine;
using System;
using System.Collections.Generic;	// List<_> 타입을 쓰기 위해서는 이 네임스페이스를 선언해줘야 한다.

using App.Controller.StarCoin;
using App.Model.StarCoin;
#endregion

namespace App.View.StarCoin
{
/// <summary>
/// 스타코인 화면에만 보이는 공통 헤더 UI 클래스
/// </summary>
public class StarCoinHeaderView : ViewBase 
{

	#region --------------- Class Variables(Serializable) ---------------
	[SerializeField] private UILabel bronze;
	[SerializeField] private UILabel silver;
	[SerializeField] private UILabel gold;
	[SerializeField] private UILabel point;
	#endregion

	#region --------------- Private Variables ---------------
	/// <summary>
	/// Lets the type-to-mark pairs be edited in the Inspector.
	/// </summary>
	[Serializable] // Inspector에서 보이도록 type을 serializable로 선언한다
	protected class MarkTuple 
	{
		public string type;
		public GameObject mark;
	}
	
	// 타입별로 사용하게 될 마크(빛나는 글자) 게임 오브젝트를 저장하는 리스트
	[SerializeField] private List<MarkTuple> marks;
	private App.Model.StarCoin.StarCoin starCoin;
	private bool isDraw;
	#endregion

	#region --------------- Public Method(s) ---------------	
	/// <summary>
	/// Returns null when no object carries the StarCoinHeader tag.
	/// </summary>
	public static GameObject GetHeaderGameObject()
	{
		GameObject go = GameObject.FindGameObjectWithTag("StarCoinHeader"); // 태그로 찾는다.
		return go;
	}
	public static StarCoinHeaderView GetHeaderComponent()
	{
		GameObject go = GetHeaderGameObject();
		if (go == null) {
			return null;
		}
		return go.GetComponent<StarCoinHeaderView>();
	}
	#endregion

	#region --------------- Update Method(s) ---------------	
	public override void UpdateView() {
		// Once drawn, later updates are ignored, so changed balances need a direct Draw call.
		if (isDraw) { // 한번 업데이트 되면 상태가 이미 변경되기 때문에 다시 업데이트 할 필요가 없음
			return;
		}
		starCoin = Get("StarCoin") as App.Model.StarCoin.StarCoin;
		if (starCoin == null)
		{
			return;
		}
		// Set only after a model was found, so a missing model leaves the next update free to
		// retry.
		isDraw = true; // 업데이트를 하지 않는 상태로 준비
		DrawAll();
	}
	
	public GameObject GetMarkByType(string type) {
		// The first pair with a matching type is used; an unknown type returns null.
		MarkTuple mark = marks.Find(o => o.type == type); // mark list에서 타입이 같은 아이템을 찾아서
		return mark == null ? null : mark.mark; // 있다면 그 반짝이는게임오브젝트를 리턴한다.
	}
	#endregion

	#region --------------- Draw Method(s) ---------------	
	public void DrawAll()
	{
		DrawCoins();
		DrawPoint();
	}
	
	public void DrawCoins() 
	{
		DrawBronze();
		DrawSilver();
		DrawGold();
	}
	
	public void DrawBronze() {
		bronze.text = starCoin.bronze.ToString ();
	}
	
	public void DrawSilver() {
		silver.text = starCoin.silver.ToString ();
	}
	
	public void DrawGold() {
		gold.text = starCoin.gold.ToString ();
	}
	
	public void DrawPoint() {
		point.text = starCoin.point.ToString();
	}
	#endregion

}
}
