/*
 * Starting table for a floor tutorial scene: 4 servings of food 1 for steps up to 4, starting with
 * 4 - 2 = 2 at step 4; later steps get no table.
 */
using UnityEngine;
using App.Model.Floor;

namespace App.Controller.Tutorial
{
	public class TutorialFloor2Controller : TutorialFloorController
	{
		#region 初期化
		protected override Table GetInitTable()
		{
			Table table = null;
			
			if(TutorialStepController.index <= 4) {
				table = new Table(){
					level = 1,
					num = 4,
					food_id = 1,
					rating = 4,
					status = "serve",
					consume_num = 2,
				};
				
				if(TutorialStepController.index == 4){
					table.num -= table.consume_num;
				}
			}
			
			return table;
		}
		#endregion
	}
}
