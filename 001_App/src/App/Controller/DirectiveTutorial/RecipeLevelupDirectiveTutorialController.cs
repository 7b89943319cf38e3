/*
 * Runs the recipe-levelup tutorial, whose completion key is RecipeLevelup, walking through the
 * menu button, the recipe button, a paged recipe dialog and a recipe detail dialog. The step
 * methods depend on one another's order. OnDestroyRecipeMask needs OnFocusRecipeButton first,
 * OnShowFooterMenu needs OnFocusMenuButton, and the detail dialog uses the recipe that the paged
 * dialog's callback stored. Both child dialogs open with their UICamera turned off, so only the
 * tutorial reacts to input. Each camera is turned back on before that dialog closes. Finish closes
 * the detail dialog, so that dialog must already be open.
 */
using System.Collections;
using App.Controller.Recipe;
using App.Model.Recipe;
using App.View.Common.Button;
using App.View.Recipe;
using UnityEngine;

namespace App.Controller.DirectiveTutorial
{
    public class RecipeLevelupDirectiveTutorialController : DirectiveTutorialController
    {
        [SerializeField] private PagedRecipeDialogController pagedRecipePrefab;
        [SerializeField] private RecipeDetailDialogController recipeDetailPrefab;

        private PagedRecipeDialogController pagedRecipeDialog;
        private RecipeDetailDialogController recipeDetailDialog;
        
        private Recipes recipe;
        private GameObject menuButton;
        private GameObject recipeButton;

        private Transform menuButtonMask;
        private Transform recipeButtonMask;

        /// <summary>
        /// Holds this dialog's position from before it moves to the paged dialog;
        /// OnClosePagedRecipeDialog restores it.
        /// </summary>
        private Vector3 basePosition = Vector3.zero;

        protected override IEnumerator InitRoutine(ControllerRequest request)
        {
            menuButton = request.Get<GameObject>("MenuButton");
            recipeButton = request.Get<GameObject>("RecipeButton");
            yield break;
        }

        protected override string GetTutorial()
        {
            return App.Util.DirectiveTutorialManager.Type.RecipeLevelup.ToString();
        }

        protected override IEnumerator Finish()
        {
            // Undoes the camera disable from OnShowRecipeDetailDialog before that dialog closes.
            recipeDetailDialog.GetComponent<UICamera>().enabled = true;
            Global.SceneManager.CloseDialog(recipeDetailDialog);
           
            yield return StartCoroutine(base.Finish());
        }

        private void OnFocusMenuButton()
        {
            if (menuButton == null)
            {
                return;
            }

            cutoutMask.width = 95;
            cutoutMask.height = 99;
            menuButtonMask = AddCutoutMask(menuButton.transform);

            Transform stepAdjust = GetCurrentStep().GetFinger().transform;
            // The finger goes 100 units above the mask, and the step's collider is fitted to the
            // mask.
            stepAdjust.localPosition = menuButtonMask.localPosition + Vector3.up * 100;
            AdjustStepCollider(menuButtonMask);
        }

        private void OnShowFooterMenu()
        {
            if (menuButton == null)
            {
                return;
            }
            menuButton.GetComponent<MenuButton>().SendMessage("Execute");
            // Needs the mask from OnFocusMenuButton to exist.
            Destroy(menuButtonMask.gameObject);
        }

        private void OnFocusRecipeButton()
        {
            if (recipeButton == null)
            {
                return;
            }

            cutoutMask.width = 110;
            cutoutMask.height = 110;
            recipeButtonMask = AddCutoutMask(recipeButton.transform);

            Transform stepAdjust = GetCurrentStep().GetFinger().transform;
            stepAdjust.localPosition = recipeButtonMask.localPosition + Vector3.up * 120;
            AdjustStepCollider(recipeButtonMask);
        }

        private void OnDestroyRecipeMask()
        {
            Destroy(recipeButtonMask.gameObject);
        }


        private void OnShowPagedRecipeDialog(System.Action onFinish)
        {
            basePosition = transform.localPosition;
            // The lambda passed last calls onFinish first, then moves the cutout work onto the new
            // dialog.
            pagedRecipeDialog = (Global.SceneManager.InstantiateDialog(pagedRecipePrefab.gameObject,
                ControllerRequest.Create("IsBack", false), null, () =>
            {
                onFinish();

                // Moves this tutorial to the paged dialog's position so that cutouts line up with
                // its items.
                transform.localPosition = pagedRecipeDialog.transform.localPosition;
                this.cutoutMask.width = 180;
                this.cutoutMask.height = 170;
                // Only the first non-null item gets the mask, finger and collider; its model is
                // kept as the recipe, or null if it isn't a Recipes.
                foreach (RecipeItemView itemview in pagedRecipeDialog.GetComponentsInChildren<RecipeItemView>())
                {
                    if (itemview == null)
                    {
                        continue;
                    }

                    Transform adjust = AddCutoutMask(itemview.transform);

                    Transform stepAdjust = GetCurrentStep().GetFinger().transform;
                    stepAdjust.localPosition = adjust.localPosition + new Vector3(140, -140, 0);
                    AdjustStepCollider(adjust);

                    recipe = (itemview.model as Recipes);
                    break;
                }

            })).GetComponent<PagedRecipeDialogController>();
            // The camera goes off right after creation, before the callback has run.
            pagedRecipeDialog.GetComponent<UICamera>().enabled = false;
        }

        private void OnClosePagedRecipeDialog()
        {
            pagedRecipeDialog.GetComponent<UICamera>().enabled = true;
            Global.SceneManager.CloseDialog(pagedRecipeDialog);
            transform.localPosition = basePosition;
        }

        private void OnShowRecipeDetailDialog(System.Action onFinish)
        {
            // recipe comes from the paged dialog's callback; onFinish is passed straight to the
            // scene manager.
            recipeDetailDialog = (Global.SceneManager.InstantiateDialog(recipeDetailPrefab.gameObject,
                ControllerRequest.Create("Recipe", recipe, "IsBack", false), null, onFinish)).GetComponent<RecipeDetailDialogController>();
            recipeDetailDialog.GetComponent<UICamera>().enabled = false;
        }
    }
}
