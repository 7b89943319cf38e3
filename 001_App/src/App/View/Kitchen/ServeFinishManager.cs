/*
 * Plays the result effects after a stove's dish is served: steam, the recipe experience amount,
 * the chef experience gain, a recipe mastery or level-up effect, and any additional experience.
 * Every effect is cloned as an NGUI child of this object's parent, which Start caches. Initialize
 * must set the result and Start must have run before Play. Chef experience is shown either as
 * simple text plus a header event, or as a GainChefExp drop handed to the caller's callback to
 * play.
 */
using System.Collections;
using App.Controller;
using App.Util;
using App.View.Common;
using App.View.Common.Button;
using UnityEngine;

namespace App.View.Kitchen
{
    public class ServeFinishManager : MonoBehaviour
    {
        [SerializeField]
        protected GameObject steam;

        [SerializeField]
        protected SingleText recipeExp;

        [SerializeField]
        protected SingleText chefExpSimpleAnimation;

        [SerializeField]
        protected GainChefExp chefExp;

        [SerializeField]
        private GameObject recipeLevelup;

        [SerializeField]
        private GameObject recipeMaster;

        /// <summary>
        /// Cached in Start; Play adds every effect here, so Play needs Start to have run first.
        /// </summary>
        private GameObject parent;
        private Model.Kitchen.ServeResult result;

        private void Start() {
            parent = transform.parent.gameObject;
        }

        public void Initialize(Model.Kitchen.Stove stove, Model.Kitchen.ServeResult result)
        {
            this.result = result;
        }

        public IEnumerator Play(System.Action<GainChefExp> callback, bool isShefExpAnimationSimple = false )
        {
            NGUITools.AddChild(parent, this.steam);

            // The template's text is set before cloning, so the clone is made with this value.
            recipeExp.SetText(result.recipe_exp.ToString());
            GameObject goRecipeExp = NGUITools.AddChild( parent, recipeExp.gameObject );
            goRecipeExp.transform.localPosition = new Vector3(0, -50, 0);
            goRecipeExp.SetActive(true);

            // Leaves the recipe experience on its own for 0.5 s before chef experience appears.
            yield return new WaitForSeconds(0.5f);

            if (isShefExpAnimationSimple)
            {
                chefExpSimpleAnimation.SetText(result.chef_exp.ToString());
                GameObject goChefExp = NGUITools.AddChild(parent, chefExpSimpleAnimation.gameObject);
                goChefExp.transform.localPosition = new Vector3(40, -50, 0);
                goChefExp.SetActive(true);
                // The same amount is also raised as a ChefExpGainOnHeaderOutSide event with the
                // key "Exp".
                Global.SceneManager.CallEventHundler(App.Util.SceneManager.EventType.ChefExpGainOnHeaderOutSide, ControllerRequest.Create(new object[] { "Exp", result.chef_exp }));
            }
            else
            {
                // The drop is only created here; the callback decides how it is played.
                callback( chefExp.DropRand<GainChefExp>(parent, result.chef_exp ));
            }

            // Mastery takes precedence: a result flagged as both master and level-up plays only
            // the master effect. Either effect starts after 0.8 s.
            if (result.is_recipe_master)
            {
                yield return new WaitForSeconds(0.8f);
                PlayMasterAnimation();
            }
            else if (result.is_recipe_levelup)
            {
                yield return new WaitForSeconds(0.8f);
                PlayLevelupAnimation();
            }

            // Additional experience takes the same two paths, with the simple text at x = −40
            // opposite the main gain at 40. In the drop path the callback can therefore run twice
            // for one Play.
            if (result.HasAdditionalExp())
            { 
                if (isShefExpAnimationSimple)
                {
                    chefExpSimpleAnimation.SetText(result.additional_exp.ToString());
                    GameObject goChefExp = NGUITools.AddChild(parent, chefExpSimpleAnimation.gameObject);
                    goChefExp.transform.localPosition = new Vector3(-40, -50, 0);
                    goChefExp.SetActive(true);
                    Global.SceneManager.CallEventHundler(App.Util.SceneManager.EventType.ChefExpGainOnHeaderOutSide, ControllerRequest.Create(new object[] { "Exp", result.additional_exp }));
                }
                else
                {
                    callback(chefExp.DropRand<GainChefExp>(parent, result.additional_exp));
                }
            }
        }

        /// <summary>
        /// The level-up and master effects differ only in voice clip and prefab. Both are cloned at
        /// half scale in x and y.
        /// </summary>
        private void PlayLevelupAnimation()
        {
            Sy.Util.SyAudio.PlaySE("SE_002");
            Sy.Util.SyAudio.PlayCV("VC_001");
            GameObject go = NGUITools.AddChild(parent, this.recipeLevelup);
            go.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            go.SetActive(true);
        }

        private void PlayMasterAnimation()
        {
            Sy.Util.SyAudio.PlaySE("SE_002");
            Sy.Util.SyAudio.PlayCV("VC_004");
            GameObject go = NGUITools.AddChild(parent, this.recipeMaster);
            go.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            go.SetActive(true);
        }
    }
}
