/*
 * Debug panel for checking header effects: a debug-build-only OnGUI offers one button that drops
 * peco, experience and diamond pickups at a target and plays them, and another that raises the
 * header stamina by 10.
 */
using App.View.Common;
using System.Collections;
using UnityEngine;

namespace App.Controller.DebugTool
{
	/// <summary>
	/// デバッグ用のヘッダ演出確認コントローラ
	/// </summary>
	public class HeaderDebugController : PanelController
	{
		public HeaderCurveAnimationManager pecoAnime;
		public HeaderCurveAnimationManager expAnime;
		public HeaderCurveAnimationManager diamondAnime;

		public GameObject target;

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			yield return 0;
		}

		IEnumerator OnPlayTest()
		{
			// Counts 2, 30 and 4 are passed as DropRand's second argument; the returned managers
			// are played later.
			HeaderCurveAnimationManager manager1 = pecoAnime.DropRand(target, 2);
			HeaderCurveAnimationManager manager2 = expAnime.DropRand(target, 30);
			HeaderCurveAnimationManager manager3 = diamondAnime.DropRand(target, 4);

			// Waits 1.5 seconds between dropping and playing.
			yield return new WaitForSeconds(1.5f);
			
			manager1.PlayPeco();
			manager2.PlayExp();
			manager3.PlayDiamond();
		}
		
		void OnStaminaTest() {
			App.View.Navi.HeaderNavi.GetInstance().IncreaseStamina(10);
		}

		void OnGUI()
		{
			if(UnityEngine.Debug.isDebugBuild) {
				if (GUI.Button(new Rect(0, 0, 100, 40), "PlayGain"))
					StartCoroutine(OnPlayTest());
				
				if (GUI.Button(new Rect(0, 50, 100, 40), "PlayStamina+")) 
					OnStaminaTest();
			}
		}
	}
} // end namespace
