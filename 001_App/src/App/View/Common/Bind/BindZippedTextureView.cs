/*
 * Shows a texture on the attached UITexture, taking it either directly as a Texture2D or from
 * Sy.AssetLoader by a path plus fileName with fileTail appended. When a loaded texture is
 * accepted, the view records its url and file so that ReleaseHeldTexture can later call
 * DecreaseTextureRefCount once for it. When nothing usable comes back, a loading image is shown
 * instead, and Update spins it while showLoadingIcon is set. OnEnable reloads from the serialized
 * url and fileName, and OnDisable releases the held entry and blanks the widget.
 */
#region using
using UnityEngine;
using App.View.Common.Bind;
#endregion

#region namespace
namespace App.View.Common.Bind
{
    /// <summary>
    /// 圧縮されたテクスチャを表示するサポートします。
    /// </summary>
    [RequireComponent(typeof(UITexture))]
    public class BindZippedTextureView : BindSingleView
    {
        private System.Action ActionAfterAll;
        private System.Action ActionOnSuccess;
        private System.Action ActionOnError;

        #region Serialize
        [SerializeField]
        protected string url;
        /// <summary>
        /// Appended to fileName to form the file key for every loader call, so fileName is given
        /// without its extension: "icon" becomes "icon.png".
        /// </summary>
        [SerializeField]
        protected string fileTail = ".png";
        [SerializeField]
        protected string fileName;
        [SerializeField]
        protected UITexture _texture;
       
        [SerializeField]
        protected bool forceClamp;
        #endregion

        private string cacheUrl;
        /// <summary>
        /// The url and file whose reference count this view raised; a null heldTextureFile means
        /// nothing is held.
        /// </summary>
        private string heldTextureUrl;
        private string heldTextureFile;
        public BindZippedTextureView() { }

        public override void UpdateView()
        {
        }

        private bool showLoadingIcon;
        private void Update()
        {
            if (showLoadingIcon)
            {
                // Turns the whole GameObject by 3 degrees per frame about the negative z axis, so
                // the spin speed follows the frame rate; RadyShowTexture resets the rotation.
                transform.Rotate(-Vector3.forward * 3);
            }
        }

        public void UpdateView(string path, string fileName)
        {
            this.url = path;
            this.fileName = fileName;
            // TextureUpdate returns false when the loader gives null, when no widget is assigned,
            // or when the texture is smaller than 10 pixels on either side.
            if (TextureUpdate(Sy.AssetLoader.Instance.LoadTexture(this.url, this.fileName + fileTail, null)))
            {
                // The new reference is taken before the old one is released, so reloading the same
                // url and file never lets its count reach zero in between.
                Sy.AssetLoader.Instance.IncreaseTextureRefCount(this.url, this.fileName + fileTail);
                ReleaseHeldTexture();
                heldTextureUrl = this.url;
                heldTextureFile = this.fileName + fileTail;
                RadyShowTexture();
            }
            else
            {
                // The previously held texture is dropped because the widget is about to show the
                // loading icon instead.
                ReleaseHeldTexture();
                RadyShowLoadingIcon();
            }
        }

        private void ReleaseHeldTexture()
        {
            // This guard means repeated calls, such as OnDisable after a failed load, decrease the
            // count at most once per increase.
            if (heldTextureFile == null)
            {
                return;
            }

            Sy.AssetLoader.Instance.DecreaseTextureRefCount(heldTextureUrl, heldTextureFile);
            heldTextureUrl = null;
            heldTextureFile = null;
        }

        public void UpdateView(string url, string fileName, System.Action _ActionOnSuccess)
        {
            // A null callback leaves any earlier callback in place rather than clearing it.
            if (_ActionOnSuccess != null)
            {
                ActionOnSuccess = _ActionOnSuccess;
            }

            UpdateView(url, fileName);
        }

        /// <summary>
        /// テクスチャデータから Zipped Texture を作ります。
        /// </summary>
        public void UpdateView(Texture2D texture)
        {
            // This overload does not change reference counts, and any entry already held stays
            // counted until the next release.
            if (TextureUpdate(texture))
            {
                RadyShowTexture();
            }
            else
            {
                RadyShowLoadingIcon();
            }
        }

        public void RadyShowTexture()
        {
            this.showLoadingIcon = false;

            transform.rotation = Quaternion.identity;
            _texture.enabled = true;
        }

        public void RadyShowLoadingIcon()
        {
            this.showLoadingIcon = true;

            // The icon also passes through TextureUpdate, so the size check and forceClamp apply
            // to it. Afterwards, the widget is forced to 66 by 66, centered at its local origin,
            // which overrides any size set through SetImageSize.
            TextureUpdate(Resources.Load<Texture2D>("Images/loading_circle"));
            _texture.width = 66;
            _texture.height = 66;
            _texture.pivot = UIWidget.Pivot.Center;
            _texture.transform.localPosition = Vector3.zero;
            _texture.enabled = true;
        }

        public void SetImageSize(int width, int height)
        {
            if (_texture != null)
            {
                _texture.width = width;
                _texture.height = height;
            }
        }

        public void AdjustImageSize()
        {
            if (_texture != null)
            {
                _texture.MakePixelPerfect();
            }
        }

        private bool TextureUpdate(Texture val)
        {
            if (val == null)
            {
                return false;
            }

            if (_texture == null)
            {
                return false;
            }

            // For example, an 8 by 64 texture returns false, and the caller falls back to the
            // loading icon.
            if (val.width < 10 || val.height < 10)
            {
                return false;
            }

            _texture.mainTexture = val;
            if (forceClamp)
            {
                // The wrap mode is set on the texture object itself, so it changes for every other
                // user of that same texture.
                _texture.mainTexture.wrapMode = TextureWrapMode.Clamp;
            }

            _texture.enabled = true;

            return true;
        }

        public float GetTextureHeight()
        {
            return this._texture.height;
        }

        void OnEnable()
        {
            // The view reloads only when url is non-empty, differs from cacheUrl, and a widget is
            // assigned.
            if (url != cacheUrl && this._texture != null && !string.IsNullOrEmpty(url))
            {
                UpdateView(url, fileName);
            }
        }

        void OnDisable()
        {
            ReleaseHeldTexture();

            _texture.mainTexture = null;
            _texture.enabled = false;
        }

        public bool IsSetActionSuccess()
        {
            return ActionOnSuccess != null;
        }

        public bool IsSetActionAfterAll()
        {
            return ActionAfterAll != null;
        }

        public bool IsSetActionError()
        {
            return ActionOnError != null;
        }

        /// <summary>
        /// Nulling url and fileName stops a later OnEnable from reloading. Any held reference stays
        /// until the next UpdateView with a path or the next OnDisable.
        /// </summary>
        public void ClearCache()
        {
            cacheUrl = null;
            url = null;
            fileName = null;

            _texture.mainTexture = null;
            _texture.enabled = false;
        }
    }
}
#endregion
