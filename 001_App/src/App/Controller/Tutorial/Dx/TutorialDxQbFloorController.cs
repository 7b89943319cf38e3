/*
 * Floor step for the Qb flow: a serving table of 4 items of food 348 for steps up to 4, NPC 15
 * instead of the default, and no tutorial name.
 */
using UnityEngine;
using App.Model.Floor;

namespace App.Controller.Tutorial.Dx
{
	public class TutorialDxQbFloorController : TutorialFloorController
	{
		#region 初期化
		protected override Table GetInitTable()
		{
			Table table = null;
			
			if(TutorialStepController.index <= 4) {
				table = new Table(){
					level = 1,
					num = 4,
					food_id = 348,
					rating = 4,
					status = "serve",
					consume_num = 2,
				};
			
				// At step 4 the table starts with 4 - 2 = 2 left.
				if(TutorialStepController.index == 4){
					table.num -= table.consume_num;
				}
			}
			
			return table;
		}
		
		protected override int GetNpcId(){
			return 15;
		}
		#endregion
		
		#region 抽象メソッド実装
		protected override string GetTutorial ()
		{
			return string.Empty;
		}
		#endregion	
	}
}
