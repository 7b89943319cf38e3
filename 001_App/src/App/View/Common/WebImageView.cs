/*
 * A UITexture that downloads the image at ImageUrl and shows it, optionally through a mask shader.
 * In play mode Repaint starts a load through RepaintBegin, which releases the old texture and runs
 * RepainAsync while the object is active. RepainAsync asks Image.GetTexture for the picture and
 * hands the result to RepaintDone, which sets the texture, shader, mask and alpha and fires
 * _onWebImageLoaded. _isRunning marks a load in progress: it blocks repeat Repaint calls and lets
 * OnEnable resume a load that could not run while inactive.
 */
using System;
using System.Collections;
using App.Controller;
using App.Model;
using System.Collections.Generic;
using App.Util;
using UnityEngine;

namespace App.View.Common
{
	/// <summary>
	/// WEB画像表示用のUITexture
	/// </summary>
	public class WebImageView : UITexture
	{
		public delegate void WebImageLoaded ( WebImageView scr );

		public    WebImageLoaded _onWebImageLoaded;
		public    bool           forceClamp;
		public    bool           _repaintAtStart = true;

		private const string SHADER_NAME_DEFAULT = "Unlit/Transparent Colored";
		private const string SHADER_NAME = "Custom/TextureMaskShader";
		private const string PLAIN_TEXTURE_PATH = "Images/bord";

		private bool _isRunning;

		[SerializeField]
		protected int width_;
		[SerializeField] 
		protected int height_;
		[SerializeField]
		protected string	imageUrl_;		//読み込むイメージパス

		[SerializeField]
		protected Texture  maskTexture_;

		/// <summary>
		/// イメージURL
		/// </summary>
		public string ImageUrl
		{
			get 
			{
				return this.imageUrl_;
			}
			set
			{
				this.imageUrl_ = value;
			}
		}

		public int Width
		{
			get 
			{
				return this.width_;
			}
			set
			{
				this.width_ = value;
			}
		}

		public int Height
		{
			get 
			{
				return this.height_;
			}
			set
			{
				this.height_ = value;
			}
		}


		public virtual Texture maskTexture
		{
			get 
			{
				// A material named after the default shader reports no mask.
				if (material != null && material.name == SHADER_NAME_DEFAULT)
				{
                    return null;
				}

				if (material != null)
				{
					return material.GetTexture("_Mask");
				}
				if (this.maskTexture_ != null)
				{
					return this.maskTexture_;
				}
				return null;
			}
			set 
			{
				// The widget leaves its panel before the mask changes and rejoins only while
				// enabled; without a material nothing is stored.
				RemoveFromPanel();
				Material mat = material;
				if (mat != null)
				{
					mPanel = null;
					this.maskTexture_ = value;
					mat.SetTexture("_Mask", value);
					if (this.enabled)
					{
						CreatePanel();
					}
				}
			}
		}

		public void Start () 
		{
			// Stays invisible until a real image arrives and RepaintDone sets alpha to 1.
			this.alpha = 0;
			if (this._repaintAtStart)
			{
				this.Repaint();
			}
		}
		
		/// <summary>
		/// 遅延させながらリピントします
		/// </summary>
		public void RepaintBegin()
		{
			this.ReleaseTextureResource();
			if (!string.IsNullOrEmpty(this.ImageUrl))
			{
				this._isRunning = true;
				// When inactive the flag is still set, so OnEnable starts the load later.
				if (this.gameObject.activeInHierarchy == true)
				{
                	this.StartCoroutine(this.RepainAsync());
				}
			}
			else if (_onWebImageLoaded != null)
			{
				// Nothing is loaded for an empty address; the callback still fires, so a load that
				// waits on it ends.
				_onWebImageLoaded(this);
			}
		}

        public void Repaint()
		{
		    if( Application.isPlaying )
		    {
                if (!this._isRunning)
                {
                	this.RepaintBegin();
                }
            }
		    else
		    {
		        // Outside play mode nothing is downloaded; GetPlainTexture returns null, so only
		        // the shader and mask get set here.
		        if( mainTexture == null )
		        {
		            mainTexture = GetPlainTexture();

		            if( forceClamp && mainTexture != null )
		            {
		                mainTexture.wrapMode = TextureWrapMode.Clamp;
		            }

		            shader = Shader.Find( maskTexture_ == null ? SHADER_NAME_DEFAULT : SHADER_NAME );
		            maskTexture = maskTexture_;
		        }
            }
		}
		
		private bool showLoadingIcon;
		
		public override void Update()
		{
			if (showLoadingIcon)
			{
				// Spins the placeholder 3 degrees per frame about the view axis.
				this.transform.Rotate(-Vector3.forward * 3f);
			}
		}
		
		private void RepaintDone( Texture2D tex2d)
		{
		    LoggerResources.LogWebImage( tex2d );
			// Either side under 10 pixels counts as no real image: the loading circle is shown at
			// native size and spins in Update.
			if (tex2d.width < 10 || tex2d.height < 10)
			{
				showLoadingIcon	= true;
				this.mainTexture = (Texture) Resources.Load<Texture2D>("Images/loading_circle");
				this.pivot = Pivot.Center;
				this.color = Color.white;
				this.MakePixelPerfect();
			}
			else
			{
				showLoadingIcon	= false;
				// Clears the rotation left by the spinner.
				this.transform.localRotation = Quaternion.identity;
				this.mainTexture = (Texture) tex2d;
				
				if (this.forceClamp)
				{
					this.mainTexture.wrapMode = TextureWrapMode.Clamp;
				}
				this.shader = Shader.Find(maskTexture_ == null ? SHADER_NAME_DEFAULT : SHADER_NAME);
				this.maskTexture = this.maskTexture_;
				this.alpha = 1;
			}
			if (_onWebImageLoaded != null)
			{
				_onWebImageLoaded(this);
			}

			//描画アップデートした際に表示方法によっては画像がはみ出るため、とりあえず、ここでローカルポジションぐりぐりして表示を更新する
			this.transform.localPosition += Vector3.zero;
			// Cleared last, so a new Repaint can start only after this load is done.
			this._isRunning = false;
		}

		public IEnumerator RepainAsync()
		{
		    if( string.IsNullOrEmpty( this.ImageUrl ) )
			{
				if (this._isRunning)
				{
					this.ReleaseTextureResource();
					this._isRunning = false;
				}
				yield break;
			}
			
			Action<Texture> func = obj => {
		    	// Unity's overloaded bool is false once this object is destroyed, so a result that
		    	// arrives after that is dropped.
		    	if (this == true)
		    	{
                	this.RepaintDone( obj as Texture2D );
                }
            };

            yield return this.StartCoroutine( Image.GetTexture( this.gameObject, this.ImageUrl, this.Width, this.Height, func ) );
			// A failed download gives no texture and leaves _isRunning set; the callback still
			// fires, so a load that waits on it ends.
			if (this._isRunning && _onWebImageLoaded != null)
			{
				_onWebImageLoaded(this);
			}
		}
		

		
		protected Texture GetPlainTexture()
        {
            return null;
		}

	    /// <summary>
	    /// テクスチャに関するリソースを開放します。
	    /// </summary>
	    public void ReleaseTextureResource()
	    {
	        var tex = mainTexture;
	        // The field is cleared before Image.Clear receives the old texture.
	        mainTexture = null;
	        Image.Clear( this.gameObject, tex );
	        DestroyImmediate( mainTexture );
	    }

	    /// <summary>
		/// 有効化された時のコールバック
		/// </summary>
		protected override void OnEnable()
		{
		    base.OnEnable();
            this.shader = Shader.Find( maskTexture_ == null ? SHADER_NAME_DEFAULT : SHADER_NAME );
			this.maskTexture = this.maskTexture_;
		    if( this._isRunning )
		    {
                // Restarts from the URL check, resuming a load that was pending or cut off when
                // the object went inactive.
                StartCoroutine( RepainAsync() );
            }
        }
		
		/// <summary>
		/// 無効化された時のコールバック
		/// </summary>
		protected override void OnDisable ()
		{
			base.OnDisable ();
		}

	    /// <summary>
	    /// 削除される時のコールバック
	    /// </summary>
	    public void OnDestroy()
	    {
            // Releases the texture before the base teardown.
            ReleaseTextureResource();
            base.OnDestroy();
	        _isRunning = false;
        }
	}
}
