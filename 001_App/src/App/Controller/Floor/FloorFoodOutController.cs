using UnityEngine;
using System.Collections;

namespace App.Controller.Floor
{
	// 料理クエスト 料理屋台下げ確認ダイアログ
	public class FloorFoodOutController : DialogController {
		
        // Use this for initialization
		public override IEnumerator OnLoad(ControllerRequest request) {
			// The dialog needs no setup beyond its base class; yielding once only keeps OnLoad a
			// coroutine.
			yield return 0;
		}

	}
}
