using UnityEngine;

using App.Model.Floor.Events;

namespace App.Model.Floor
{
	/// <summary>
	/// フロア画面からリクエストをを受けた時のフロアに置ける時限イベントデータ
	/// </summary>
	public class FloorEvents : BaseFloorEvents
	{
		
	}
}
