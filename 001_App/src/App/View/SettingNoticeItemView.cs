/*
 * Binds a NoticeSetting to a toggle row. The label is localized from the setting's column name,
 * the sprite is picked from toggleObjects by the value, and a drag-flick control starts at that
 * value. A flick writes the control's value into the model, refreshes the sprite, starts the
 * controller's NoticeValueChange coroutine and plays a submit sound. updateModelValue applies a
 * value from outside the row and moves the control to match it.
 */
using App.Controller.Setting;
using App.Model;
using static App.Model.Setting;
using UnityEngine;

namespace App.View
{
    using Common;

    /// <summary>
    /// Setting notice setting item screen.
    /// プッシュ通知項目View
    /// </summary>
    public class SettingNoticeItemView : ListViewBase
    {
        protected NoticeSetting model;
        public bool toggleButtonStartEnable = false;

        [SerializeField]
        protected UILocalize lbl;

        protected TextView columNameLabel;

        [SerializeField]
        protected UISprite sprite;

        [SerializeField]
        protected string[] toggleObjects;

        [SerializeField]
        protected UISprite separator;

		[SerializeField]
		protected DragFlickView dragFlickView;

        /// <summary>
        /// CONTROLLER
        /// </summary>
        protected SettingNoticeController mController;

        /// <summary>
        /// Start this instance.
        /// </summary>
        public override void Start()
        {
            // OnChange uses this cast result, so the controller found here must be a
            // SettingNoticeController.
            this.mController = this.GetController () as SettingNoticeController;
        }

        /// <summary>
        /// Updates the widget.
        /// </summary>
        /// <param name="model">Model.</param>
        public override void UpdateWidget(ModelBase model)
        {
            this.model = model as NoticeSetting;

            this.SetSprite();

			this.dragFlickView.startActivate = this.model.val;
			// Reset runs after startActivate is set, so the control shows this row's value.
			this.dragFlickView.Reset ();
			
            // columName doubles as the localization key for the label.
            this.lbl.key = this.model.columName;
            this.lbl.Localize();

			// The handler is removed before it is added, so a reused row subscribes only once.
			this.dragFlickView.OnFlicked -= OnChange;
			this.dragFlickView.OnFlicked += OnChange;

            if(this.model.isLast)
            {
                // Only the row flagged isLast hides its separator.
                this.separator.enabled = false;
            }
        }

		public void updateModelValue(bool modVal)
		{
			this.model.val = modVal;
			this.dragFlickView.SetPositionForce (this.model.val, true);
			SetSprite ();
		}

        public bool isSameMode(NoticeSetting set)
        {
            // Rows are matched by column name alone.
            return this.model.columName == set.columName;
        }

        /// <summary>
        /// Sets the sprite.
        /// </summary>
        public void SetSprite()
        {
            // A true value selects index 0 and a false value selects index 1, so toggleObjects
            // needs at least two sprite names.
            int index = (this.model.val) ? 0 : 1;
            this.sprite.spriteName = this.toggleObjects[index];   
        }
               
        public void OnChange()
        {
			this.model.val = dragFlickView.GetValue ();
			this.SetSprite();
			// The coroutine runs on this row's MonoBehaviour, so it stops if the row is disabled
			// or destroyed.
			StartCoroutine(this.mController.NoticeValueChange(model));

			Audio.PlaySubmitSE.Play();
        }


    }
}
