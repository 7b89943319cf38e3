/*
 * Test scene. OnLoad runs two service requests in turn, shows the first feature's icon, and binds
 * the user's avatar and the sale response's feature quests. OnGUI draws two buttons: one adds EP
 * to the quest board and the other starts its fade.
 */
namespace App.Controller.Feature
{
    using System.Collections;
    using App.Service;
    using App.View.Common;
    using App.View.Feature;
    using App.View.Feature.Recipe;

    public class FeatureRecipeTestController : SceneController
    {
        public FeatureIconView iconView;
        public RecipeQuestBoard questBoard;
        public GainEp gainEp;

        private int val = 0;
        private MyrstnService myrstnService = new MyrstnService();
        private FloorService floorService = new FloorService();

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            yield return StartCoroutine(myrstnService.Request());
            iconView.UpdateWidget(Global.MasterService.featureList[0]);

            yield return StartCoroutine(floorService.RequestSale());

            Dispatcher.Set("MyAvatar", Global.UserService.OwnUser.avatar);
            Dispatcher.Set("FeatureQuests", floorService.SaleResponse.first_view.feature_quests);
            Dispatcher.Notify();
        }

        void OnGUI()
        {
            if(UnityEngine.GUI.Button(new UnityEngine.Rect(10, 100, 100, 40), "Add EP")){
                // Successive clicks cycle the second AddEp argument through 7, 2 and 5, always
                // with 30 as the first.
                switch (val++ % 3) {
                    case 0:
                        questBoard.AddEp(30, 7);
                        break;
                    case 1:
                        questBoard.AddEp(30, 2);
                        break;
                    case 2:
                        questBoard.AddEp(30, 5);
                        break;
                }
            }

            if(UnityEngine.GUI.Button(new UnityEngine.Rect(10, 150, 100, 40), "FadeBorad")){
                StartCoroutine(questBoard.FadeBoard());
            }
        }
    }
}
