/*
 * Starting table for a floor tutorial scene: a serving table of 4 items of food 348 for steps up
 * to 4, with no tutorial name.
 */
using UnityEngine;
using App.Model.Floor;

namespace App.Controller.Tutorial
{
	public class TutorialFloor1Controller : TutorialFloorController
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
				
				// At step 4 two are eaten, leaving 4 - 2 = 2; later steps get null, so the table
				// view is not updated.
				if(TutorialStepController.index == 4){
					table.num -= table.consume_num;
				}
			}

			return table;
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
