/*
 * Supplies the starting table for the recipe tutorial's floor scene: a serving table of 8 items,
 * shown only for steps up to 5.
 */
using UnityEngine;
using App.Model.Floor;

namespace App.Controller.Tutorial.Dx
{
	public class TutorialDxFloor1Controller : TutorialFloorController
	{
		#region 初期化
		protected override Table GetInitTable()
		{
			Table table = null;
			
			if(TutorialStepController.index <= 5) {
				table = new Table(){
					level = 1,
					num = 8,
					food_id = 1,
					rating = 4,
					status = "serve",
					consume_num = 4,
				};
				
				// At step 5 one serving is already eaten, so 8 - 4 leaves 4; later steps get null
				// and no table update.
				if(TutorialStepController.index == 5){
					table.num -= table.consume_num;
				}
			}
			
			return table;
		}
		#endregion

		#region 抽象メソッド実装
		protected override string GetTutorial ()
		{
			return "recipe";
		}
		#endregion
	}
}
