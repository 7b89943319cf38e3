/*
 * Floor board that lists recipe quest rows and animates their EP gain. UpdateView builds or
 * refreshes one row view per bound quest, AddEp animates the rows whose category matches, and
 * FadeBoard shows the board for five seconds. CancelNextUpdate sets a flag that stops AddEp from
 * animating until FadeBoard next shows the board.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using App.Model;
using App.View.Common.Bind;
using App.View.Animation;
using Sy.Util;

namespace App.View.Feature.Recipe
{
	public class RecipeQuestBoard : BindSingleView
	{
        [SerializeField]
        private UIGrid grid;
        [SerializeField]
        private GameObject itemPrefab;
        [SerializeField]
        private FadeAnimation fadeAnimation;
        [SerializeField]
        private TweenScale tweenScale;

        /// <summary>
        /// Set while the board is shown and cleared only by the fade-out callback.
        /// </summary>
        private bool isDisplayBoard     = false;
        private bool isCancelRequest    = false;

        /// <summary>
        /// Row views keyed by list index and reused on later updates; rows are only added, never
        /// removed.
        /// </summary>
        private Dictionary<int, RecipeQuestFloorView> viewList = new Dictionary<int, RecipeQuestFloorView>();

        public override void Awake()
        {
            base.Awake();
            // Clears the grid's children so only rows created from the bound list remain.
            this.ClearChild(grid.transform);
        }

        public override void UpdateView()
        {
            IList questList = this.Get(BindPath) as IList;
            // A null or empty list leaves the current rows as they are.
            if (questList == null || questList.Count == 0)
            {
                return;
            }

            for (int i = 0; i < questList.Count; i++)
            {
                RecipeQuestFloorView view;
                if (!viewList.TryGetValue(i, out view))
                {
                    GameObject obj = NGUITools.AddChild(grid.gameObject, itemPrefab);
                    view = obj.GetComponent<RecipeQuestFloorView>();
                    if (view == null)
                    {
                        // A prefab without RecipeQuestFloorView leaves this index unmapped.
                        continue;
                    }

                    viewList.Add(i, view);
                }

                view.UpdateWidget(questList[i] as ModelBase);
            }

            // Lays out the newly added children.
            grid.Reposition();
        }

        public void AddEp(int ep, int category)
		{
            // ここにクエスト進行状況表示の呼び出し処理
            SyAudio.PlaySE("SE_015");
            // The sound plays even when the update is cancelled.
            if (isCancelRequest)
            {
                return;
            }

            // Category 0 rows match every category: AddEp(30, 2) animates the rows of category 0
            // and 2.
            List<RecipeQuestFloorView> list = new List<RecipeQuestFloorView>(viewList.Values).FindAll((view) =>
            {
                return view.quest.category == 0 || view.quest.category == category;
            });

            foreach (RecipeQuestFloorView view in list)
            {
                StartCoroutine(view.AddEpAnimation(ep));
            }
		}

        public IEnumerator FadeBoard()
        {
            // Calls made while the board is shown do nothing, so the 5-second timer is not
            // restarted.
            if (!isDisplayBoard)
            {
                isDisplayBoard  = true;
                isCancelRequest = false;
                fadeAnimation.Play(FadeAnimation.FadeType.IN, 0f, 0f);
                tweenScale.Reset();
                tweenScale.Play();

                // 5秒経って処理が終わらない場合強制的にボードを隠す
                yield return new WaitForSeconds(5.0f);
                // isDisplayBoard is cleared only when the fade-out finishes.
                fadeAnimation.PlayCallback(() =>
                {
                    isDisplayBoard = false;
                }, FadeAnimation.FadeType.OUT, 1f, 0f);
            }
        }

        public void CancelNextUpdate()
        {
            // Outside a display the request is ignored; inside one it holds until the next
            // FadeBoard.
            if (isDisplayBoard)
            {
                isCancelRequest = true;
            }
        }
    }
}
