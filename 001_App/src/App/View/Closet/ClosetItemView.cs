/*
 * List cell for one closet item. UpdateWidget stores the IBoxItem model, creates the using-frame
 * sprite once for an item in use (hidden until ResetUsingFrame), and syncs the selection frame
 * through Select. Repaint loads the item's thumbnail through the zipped-texture view from the
 * Avatar_Thumb_128 directory, and UnloadRequest frees the dynamic texture and clears the cached
 * resources under that item's path. Clicks are passed on to the controller's SelectItem with this
 * cell as the argument.
 */
using UnityEngine;
using App.Util;
using App.Model;
using App.Model.ItemBox;
using App.Controller;
using Sy.Util;

namespace App.View.Closet
{
    public class ClosetItemView : 
        ListViewBase
	{
        private const string PREFAB_DIR = "Avatar_Thumb_128";

		public delegate void QueueDoneDelegate();
		public QueueDoneDelegate _queueDone;


		protected IBoxItem itembox = null;

		public IBoxItem Itembox
		{
			get {
				return itembox;
			}
		}


		protected static readonly Vector3 mNewIconPos = new Vector3(-52.5f, 54f, -6f);
		protected static readonly Vector3 mAnnoucementIconPos = new Vector3(38f, 43f, -1f);

		protected static readonly int mUsingFrameWidth = 126;
		protected static readonly int mUsingFrameHeight = 131;
		protected static readonly Vector3 mUsingFramePos = new Vector3(-3f, 4f, 0f);

		protected static readonly int mSelectedFrameWidth = 144;
		protected static readonly int mSelectedFrameHeight = 144;
		protected static readonly Vector3 mSelectedFramePos = new Vector3(1f, 3f, -5f);


		[SerializeField]
		protected UITexture _uiTex;

		[SerializeField]
		protected GameObject _pfSelectFrame;
		[SerializeField]
		protected GameObject _pfNewIcon;
		[SerializeField]
		protected GameObject _pfAnnouncementIcon;
		[SerializeField]
		protected GameObject _pfUsingFrame;

		protected UISprite selectFrame;
		protected UISprite usingFrame;
		protected UISprite newIcon;
		protected UISprite announcementIcon;

        [SerializeField]
        private App.View.Common.Bind.BindZippedTextureView zippedView;

        private bool _isDestroyed;
        private bool _isLoading;
        private string _abKey;
        private GameObject _go;

        public override void Awake()
        {
            base.Awake();

            _go = gameObject;
        }

        public override void UpdateView()
        {
            // Nothing is drawn until UpdateWidget has set itembox.
            if (itembox == null)
                return;

            UpdateWidget(itembox);
        }

		public override void UpdateWidget( ModelBase model )
		{
			base.UpdateWidget( model );
			itembox = (IBoxItem)model;

			// 利用中アイコン表示用のフレーム画像生成.
			if( usingFrame == null && itembox.is_using ) 
			{
				// Built only for an item in use and left hidden; ResetUsingFrame later shows it
				// and restarts its alpha tween.
				usingFrame         = NGUITools.AddChild( gameObject, _pfUsingFrame ).GetComponent<UISprite>();
				usingFrame.width   = mUsingFrameWidth;
				usingFrame.height  = mUsingFrameHeight;
				usingFrame.cachedTransform.localPosition = mUsingFramePos;
				usingFrame.gameObject.SetActive(false);
			}

			// アイテム選択状態表示用フレーム画像生成.
			Select( itembox.selected );
		}

		public override void Repaint( App.View.Common.Bind.BindPaginatorView view )
		{
            // The thumbnail key is the directory plus the item id; UnloadRequest clears the same
            // key with a trailing slash.
            zippedView.UpdateView(PREFAB_DIR, itembox.item_id);

            HideLoadingIcon();
		}	

		public override void UnloadRequest()
		{
			base.UnloadRequest();
			// The widget's texture is detached before it is destroyed, so the widget does not keep
			// a destroyed texture.
			Texture texture = _dynamicImage.mainTexture;
			_dynamicImage.mainTexture = null;
			Destroy( texture );

			// Zip APIから取得したReadableTextureをUI破棄と同時にクリア.
			SyResources.Instance.Clear(
				gameObject,
				PREFAB_DIR + itembox.item_id + "/",
				true
			);
		}	

		public override void ReloadRequest( App.View.Common.Bind.BindPaginatorView view )
		{
			base.ReloadRequest( view );
			Repaint( view );
		}

		/********************
		 * private method   *
		 ********************/

		private void OnClick() 
		{
			// Clicks before a model is bound are ignored.
			if( itembox == null ) return;
			
			ControllerBase controller = GetController();
			controller.SendMessage( "SelectItem", this );
		}


		//----- public method -----

		public void Select( bool selected )
		{
			itembox.selected = selected;
			// The frame is built the first time selection turns on and only toggled after that, so
			// a cell that is never selected never builds one.
			if( selectFrame == null )
			{
				if( selected )
				{
					selectFrame = NGUITools.AddChild( gameObject, _pfSelectFrame ).GetComponent<UISprite>();
					selectFrame.width = mSelectedFrameWidth;
					selectFrame.height = mSelectedFrameHeight;
					selectFrame.cachedTransform.localPosition = mSelectedFramePos;
				}
			}
			
			if( selectFrame != null )
			{
				selectFrame.gameObject.SetActive( selected );
			}
		}

		public bool IsDestroyed()
		{
			return _isDestroyed;
		}

		public void ResetUsingFrame()
		{
			if( usingFrame != null )
			{
				// Hides the frame when the item is no longer in use; when it is in use, resetting
				// the TweenAlpha puts its fade back to the start.
				usingFrame.gameObject.SetActive( itembox.is_using );
				if( itembox.is_using )
				{
					usingFrame.GetComponent<TweenAlpha>().Reset();
				}
			}
		}

        public override void OnDestroy()
        {
            // IsDestroyed reports this flag, and the queue callback is cleared along with it.
            _isDestroyed = true;
            _queueDone = null;
            
            // Resources under _abKey are cleared only when a key has been set.
            if (_abKey != null)
            {
                SyResources.Instance.Clear(_go, _abKey, true);
            }

            base.OnDestroy();
        }
	}
}
