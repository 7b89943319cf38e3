/*
 * Drives a feature icon in a menu grid. UpdateWidget stores the feature model and sets the
 * attention pulse and badge, UpdateView draws the countdown for the feature's current term, and a
 * tap opens either the recipe dialog or a web view. When a term's timer runs out, the term is
 * advanced on the master data and the label is redrawn, which starts the next term's countdown or
 * hides the icon once no term applies.
 */
using System;
using UnityEngine;

namespace App.View.Feature
{
	public class FeatureIconView : Common.Button.TriggerButton
	{
        [SerializeField]
        private App.Controller.Feature.FeatureDialog featureDialog;
        [SerializeField]
        private App.Controller.StoryCinema.CinemaDialogController cinemaDialog;
        [SerializeField]
        private App.Controller.Common.CommonWebViewDialogController webviewController;
        [SerializeField]
        private TweenScale tweenScale;
        [SerializeField]
        private GameObject badge;
        [SerializeField]
        private FeatureRemainTimer remainTimer;

        /// <summary>
        /// Null until UpdateWidget runs; DrawTermLabel returns early in that case.
        /// </summary>
        private Model.Feature.FeatureBase feature;

        // 処理 --------------------
        public override void UpdateView()
        {//共通処理
                DrawTermLabel();
        }

        public void UpdateWidget(Model.ModelBase model)
        {
            // The model must be a FeatureBase, since the next line reads it without a null check.
            feature = model as Model.Feature.FeatureBase;

            // The icon pulses and shows its badge when any of join, finish or notice is pending.
            tweenScale.enabled = feature.CanJoin() || feature.CanFinish() || feature.HasNotice();
            badge.SetActive(tweenScale.enabled);
        }

        // タップされた際の処理
        protected override void Execute()
        {
            LoadFeatureDialog();
        }

        public void LoadFeatureDialog()
        {
            // Opening the dialog clears the attention state until the next UpdateWidget.
            tweenScale.enabled = false;
            badge.SetActive(false);

            // Given to the dialog request next to the close message name; it resets the menu
            // layout and removes the icon of a feature whose master reports it closed.
            System.Action act = () =>
            {
                //スキル関連ダイアログを閉じる時、メニューのレイアウトを再設定する
                GetController().SendMessage("OnCloseFeatureDialog", null, SendMessageOptions.DontRequireReceiver);

                if (feature.master.IsClose())
                {
                    DisableIcon();
                }
            };

            // Recipe features pass the model itself to the feature dialog; all others pass the
            // master's "index" web view path.
            if (feature.master.IsRecipe())
            {
                Global.SceneManager.InstantiateDialog(featureDialog.gameObject, App.Controller.ControllerRequest.Create("Feature", feature, "OnClose", act), null, null);
            }
            else
            {
                var request = App.Controller.ControllerRequest.Create("Path", feature.master.GetWebViewPath("index"), "OnWebViewClose", act);
                Global.SceneManager.InstantiateDialog(webviewController.gameObject, request, null, null);
            }
        }

        private void DrawTermLabel()
        {
            if (feature == null)
                return;

            // Each term counts down to the next boundary: with remain_session 100 and
            // remain_finish 400, the session timer runs 400 - 100 = 300.
            if (feature.master.IsTeaser())
            {
                remainTimer.TermTeaser();
                PlayTimer(feature.master.remain_session);
            }
            else if (feature.master.IsSession())
            {
                remainTimer.TermSession();
                PlayTimer(feature.master.remain_finish - feature.master.remain_session);
            }
            else if (feature.master.IsFinish())
            {
                // In the finish term the icon stays only while the feature says it should be
                // displayed.
                if (feature.IsDisplayIcon())
                {
                    remainTimer.TermFinish();
                    PlayTimer(feature.master.remain_close - feature.master.remain_finish);
                }
                else
                {
                    DisableIcon();
                    return;
                }
            }
            else
            {
                DisableIcon();
            }
        }

        /// <summary>
        /// Only a finished timer is restarted, so repeated UpdateView calls do not reset a running
        /// countdown.
        /// </summary>
        private void PlayTimer(int time)
        {
            if (remainTimer.IsFinished())
            {
                remainTimer.Stop();
                remainTimer.Initialize(time);
                remainTimer.PlayCallback(OnChangeTerm);
            }
        }

        private void DisableIcon()
        {
            gameObject.SetActive(false);

            // The parent grid, if there is one, is repositioned so the remaining icons close the
            // gap.
            var grid = transform.parent.GetComponent<UIGrid>();
            if(grid != null)
            {
                grid.Reposition();
            }
        }

        private void OnChangeTerm()
        {
            // Advances the master's term and redraws, which picks the new term's label and
            // duration.
            feature.master.ForwardTerm();
            DrawTermLabel();
        }
	}
}
