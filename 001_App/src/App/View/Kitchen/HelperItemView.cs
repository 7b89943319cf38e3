/*
 * Shows one row of the helper list. It fills a thumbnail, nickname and two rating labels from a
 * Helper model and, when tapped, asks the controller to open the friend status dialog for that
 * helper's uid.
 */
using App.Controller.Kitchen;
using App.Controller;
using App.Model;
using App.View.Common;
using UnityEngine;

namespace App.View.Kitchen
{
    /// <summary>
    /// ヘルパー一覧 表示用Item
    /// </summary>
    public class HelperItemView : ListViewBase
    {
        [SerializeField]
        private WebImageView thumb;

        [SerializeField]
        private TextView nickname;

        [SerializeField]
        private SingleText rating;

        [SerializeField]
        private SingleText featureRating;

        private Model.Kitchen.Helper helper;

        public override void UpdateWidget(ModelBase model)
        {
            base.UpdateWidget(model);

            // Kept for OnClick, which needs the uid after the widget is filled.
            helper = model as Model.Kitchen.Helper;

            thumb.ImageUrl      = helper.thumb_url;
            nickname.text       = helper.nickname;

            rating.SetText(helper.Rating.ToString());
            // A rating of zero or less hides its label instead of showing 0.
            rating.gameObject.SetActive(helper.Rating > 0);

            featureRating.SetText(helper.FeatureRating.ToString());
            featureRating.gameObject.SetActive(helper.FeatureRating > 0);
        }
        
        /// <summary>
        /// NGUI sends OnClick to this object, and helper is whatever UpdateWidget last stored.
        /// </summary>
        void OnClick()
        {
            GetController().SendMessage("OnLoadFriendStatusDialog", helper.uid);
        }
    }
}
