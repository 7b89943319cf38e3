/*
 * Drives one SpriteStudio-animated avatar: it picks and plays named animations, downloads the
 * avatar's outfit texture into the sprite's material, and handles walking, facing, locking and
 * screen captures. Animations resolve through animationFiles to resource paths and are cached in a
 * static dictionary that all instances share. Textures flow from DressupAvatar to ReplaceTexture,
 * whose download callback either hands the texture to SetAvatarTexture or, on failure, shows the
 * loading animation and retries through RetryReplaceTexture before passing control to an
 * AvatarReloadController. The _isLoading and _isLocked flags, set by the texture and lock paths,
 * change what PlayAnimation actually plays.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using App;
using App.Model;
using App.Util;
using App.Controller;
using App.View.Animation;
using Holoville.HOTween;

namespace App.View.Common.Bind {
		/// <summary>
		/// Avatarを管理するView
		/// </summary>
		public class AvatarViewBase : BindSingleView, IDepthSprite {

				/// <summary>
				/// Clip sizes in pixels for the two capture helpers; CaptureAvatar centres a
				/// rectangle of this size on the given point.
				/// </summary>
				private const int FULL_ClIP_WIDTH = 168;
				private const int FULL_ClIP_HEIGHT = 186;
				private const int FACE_ClIP_WIDTH = 92;
				private const int FACE_ClIP_HEIGHT = 92;

				/// <summary>
				/// Keys into the model's image_url dictionary; GetTexturePath chooses between them
				/// from the sprite's horizontal flip.
				/// </summary>
				public const string FRONT_KEY = "front";
				public const string REVERSE_KEY	= "reverse";

				/// <summary>
				/// 新スプライトスタジオのAnimatonパス。(Avatar専用)
				/// </summary>
				private const string ANIMATION_PATH = "SpriteStudio/Avatars/Animations/My/";
				/// <summary>
				/// Names looked up in the sprite's createdMaterials; SetAvatarTexture falls back to
				/// the second when the first is absent.
				/// </summary>
				protected const string MATERIAL1_NAME = "Avatar_texture_Mat_NonColorMixAlpha";
				protected const string MATERIAL2_NAME = "Loading_texture_Mat_NonColorMixAlpha";
				protected const string EMPTY_AVATAR_ITEM = "0";
				protected const string EMPTY_ITEM_TEXTURE = "SpriteStudio/Avatars/Textures/Front/0";
				/// <summary>
				/// Number of automatic texture retries, so together with the first attempt a
				/// failing URL is requested up to six times before the reload controller takes
				/// over.
				/// </summary>
				protected const int RETRYCOUNT = 5;

				protected bool isFliped;																										//!< Avatarが左右反転されているかのフラグ
				[SerializeField] protected AvatarAnimation aniamtion;												//!< 現在再生中のAnimation
				protected UserAvatar userAvatar;                       											//!< このAvatarの服装モデル
				protected GameObject avatarObject;                   																//!< このAvatarのオブジェクト
				protected Texture currentAvaterTexture;                																//!< 現在のavatarテクスチャ

				/// <summary>
				/// Maps each animation to its file name under ANIMATION_PATH, e.g. WALK becomes
				/// SpriteStudio/Avatars/Animations/My/Walk_1_ssa. An animation missing from this
				/// table makes GetAnimationPath throw KeyNotFoundException.
				/// </summary>
				protected static readonly Dictionary<AvatarAnimation, string> animationFiles = new Dictionary<AvatarAnimation, string>(){
					{AvatarAnimation.ANGRY_JONY, "gekido_J_ssa"},
					{AvatarAnimation.ANGRY, "gekido_1_ssa"},
					{AvatarAnimation.BORED, "tsumaranasou_1_ssa"},
					{AvatarAnimation.BOW, "ozigi_1_ssa"},
					{AvatarAnimation.BYEBYE, "tewohuru_1_ssa"},
					{AvatarAnimation.CAT, "neko_1_ssa"},
					{AvatarAnimation.CRY, "oonaki_1_ssa"},
					{AvatarAnimation.DANCE, "odoru_1_ssa"},
					{AvatarAnimation.DELICIOUS_MALE, "oishii_2_ssa"},
					{AvatarAnimation.DELICIOUS, "oishii_1_ssa"},
					{AvatarAnimation.DISAPPOINTED, "gakkari_1_ssa"},
					{AvatarAnimation.DOUZO, "douzo_1_ssa"},
					{AvatarAnimation.DRESSUP1, "dressup_1_ssa"},
					{AvatarAnimation.DRESSUP2, "dressup_2_ssa"},
					{AvatarAnimation.DRESSUP3, "dressup_3_ssa"},
					{AvatarAnimation.DRESSUP4, "dressup_4_ssa"},
					{AvatarAnimation.DRINK_GLASS, "glass_1_ssa"},
					{AvatarAnimation.EAT, "taberu_1_ssa"},
					{AvatarAnimation.FROLIC, "hasyagu_1_ssa"},
					{AvatarAnimation.FROLIC2, "douzo_2_ssa"},
					{AvatarAnimation.GAKKARI_NON, "gakkari_non_ssa"},
					{AvatarAnimation.GET_ON_HEAD, "atamaninoseru_1_ssa"},
					{AvatarAnimation.GET, "Ukewatashi_ukeru_ssa"},
					{AvatarAnimation.GIVE, "Ukewatashi_watasu_ssa"},
					{AvatarAnimation.GLAD_REVERSE, "ooyorokobi_2_ssa"},
					{AvatarAnimation.GLAD, "ooyorokobi_1_ssa"},
					{AvatarAnimation.GYM, "taisou_1_ssa"},
					{AvatarAnimation.JUMP, "jump_1_ssa"},
					{AvatarAnimation.KISS_TRHOW, "nagekissu_1_ssa"},
					{AvatarAnimation.KISS_TRHOW2, "nagekissu_1_1_ssa"},
					{AvatarAnimation.KOMARU, "komaru_1_ssa"},
					{AvatarAnimation.LAUGH, "oowarai_1_ssa"},
					{AvatarAnimation.MAY_DROP, "otoshisou_1_ssa"},
					{AvatarAnimation.NOD, "unaduku_1_ssa"},
					{AvatarAnimation.SCRATCH_HEAD, "atamawokaku_1_ssa"},
					{AvatarAnimation.SEAT, "Sit_idol_ssa"},
					{AvatarAnimation.SERVE_GOODMOOD, "gokigende_hakobu1_ssa"},
					{AvatarAnimation.SERVE_SKIP, "skipsitehakobu_1_ssa"},
					{AvatarAnimation.SERVE, "hakobu_1_ssa"},
					{AvatarAnimation.SHY, "tereru_1_ssa"},
					{AvatarAnimation.SIT, "Sit_down_ssa"},
					{AvatarAnimation.SLEEP, "neru_standard_ssa"},
					{AvatarAnimation.SLEEPING, "neru_idol_ssa"},
					{AvatarAnimation.SLEEPY, "nemusou_1_ssa"},
					{AvatarAnimation.SLOBBER, "yodare_1_ssa"},
					{AvatarAnimation.SNEEZE, "kusyami_1_ssa"},
					{AvatarAnimation.SPARK, "hirameki_1_ssa"},
					{AvatarAnimation.SPICE, "tyoumiryou_1_ssa"},
					{AvatarAnimation.STAND, "stand_1_ssa"},
					{AvatarAnimation.STANDUP, "Sit_standup_ssa"},
					{AvatarAnimation.SURPRISE, "bikkuri_1_ssa"},
					{AvatarAnimation.TABERU_FLOOR, "taberu_floor_1_ssa"},
					{AvatarAnimation.THINK_REVERSE, "kangaeru_reverse_ssa"},
					{AvatarAnimation.THINK_NON, "kangaeru_non_ssa"},
					{AvatarAnimation.THINK, "kangaeru_1_ssa"},
					{AvatarAnimation.UNADUKU_SHORT, "unaduku_s_ssa"},
					{AvatarAnimation.WAKEUP, "neru_wakeup_ssa"},
					{AvatarAnimation.WALK, "Walk_1_ssa"},
					{AvatarAnimation.YAWN, "akubi_1_ssa"},
					{AvatarAnimation.LOADING, "Loading_Avatar_ssa"},
				};
				/// <summary>
				/// Static cache from resource path to loaded animation, shared by all avatars. A
				/// path whose load returned null is stored as null too, so it is not loaded again
				/// and ReplaceAnimation leaves the current animation in place.
				/// </summary>
				private static Dictionary<string, SsAnimation> animationDict = new Dictionary<string, SsAnimation>();

				/// <summary>
				/// Filled lazily by the ssSprite getter; the public SsSprite property returns this
				/// field directly and so yields null until the getter has been used once.
				/// </summary>
				private SsSprite ssSprite_;     // avatarをアタッチしている自分のsscルートスプライトを参照するプロパティ
				protected SsSprite ssSprite {
					get {
						if( ssSprite_ == null ){
							ssSprite_ = GetComponent<SsSprite>();
						}
						return ssSprite_;
					}
				}

				public OnDressUpDoneDelegate _onDressUpDone;
				/// <summary>
				/// Number of texture downloads started and not yet answered; SetAvatarTexture
				/// finishes the dress-up only when this is back at zero.
				/// </summary>
				protected int		_replaceCount;		// テクスチャを差し替えているカウンター
				[SerializeField]
				public bool			_activateAfterDressUp	= true;
				protected bool		_isReplaced				= false;
				/// <summary>
				/// Last URL requested; RetryDownloadAvatarTexture requests it again and
				/// InitializeAvatarTextureWithDefault uses it as the cache key.
				/// </summary>
				private string		_currentAvatarImageURL	= string.Empty;
				protected bool		_isLocked				= false;
				protected bool		_isLoading				= false;							// 画像ロード中ならTrue
				private bool		_completeLoadTexture	= false;
				[SerializeField]
				protected GameObject loadingIndicator;												// ローディング中に表示するインジケータ
				protected int	remainRetryCount = RETRYCOUNT;										// RETRYCOUNTを超えたらアバター再読込みボタン表示

				public override void Awake() {
						base.Awake();
				}

				/// <summary>
				/// Keeps the avatar invisible until a texture has been applied, then restarts the
				/// stored animation. GetMaterial also calls this whenever the sprite is not
				/// playing.
				/// </summary>
				public override void Start() {
						if( !_isReplaced ) {
								renderer.enabled = false;
						}
						PlayAnimation(aniamtion);
				}

				// -----------------------------
				// レンダリング関連
				// -----------------------------
#region renderer

				public virtual void ReleaseTexture() {
						// Drops the dress-up callback, detaches and clears the current texture,
						// then resets every loading flag and the URL so the next DressupAvatar
						// starts from scratch. GetMaterial may call Start here when the sprite is
						// not playing.
						_onDressUpDone = null;
						renderer.enabled = false;
						if (currentAvaterTexture != null) {
								// 参照を外しておく
								Material mainMat = GetMaterial(MATERIAL1_NAME);
								if(mainMat != null) {
										mainMat.mainTexture = null;
								}
								Image.Clear(this.gameObject, currentAvaterTexture);
								currentAvaterTexture = null;
						}
						renderer.enabled = true;
						_isLocked = false;
						_isReplaced	= false;
						_completeLoadTexture = false;
						_isLoading = false;
						_currentAvatarImageURL = string.Empty;
				}

        public override void OnDestroy()
        {
						ReleaseTexture();
						base.OnDestroy();
        }

#endregion

#region ローディングインジケータ操作
				/// <summary>
				/// Starts only if the indicator exists and is hidden, so repeated calls do not
				/// start a second rotation coroutine. The coroutine is started by name so that
				/// StopShowLoadingIndicator can stop it by the same name.
				/// </summary>
				public void StartShowLoadingInidcatior() {
						if ( loadingIndicator != null && !loadingIndicator.gameObject.activeSelf ) {
								_isLoading = true;
								StartCoroutine("UpdateLoadingIndicator");
								loadingIndicator.gameObject.SetActive(true);
						}
				}
				public void StopShowLoadingIndicator() {
						if ( loadingIndicator != null ){
								StopCoroutine("UpdateLoadingIndicator");
								loadingIndicator.gameObject.SetActive(false);
								// Needs a parent transform. A random-move view on the parent is
								// resumed only when this call actually ends a loading phase.
								AvatarRandomMoveView randomMove = transform.parent.GetComponent<AvatarRandomMoveView>();
								if( _isLoading && randomMove != null ) {
										_isLoading = false;
										randomMove.Play();
								}
								_isLoading = false;
						}
						// Set even when no indicator is assigned, so CompleteLoadTexture reports
						// true after any stop.
						_completeLoadTexture = true;
				}

				IEnumerator UpdateLoadingIndicator() {
						while(loadingIndicator != null){
								// Turns the indicator 200 degrees per second about the view axis,
								// scaled by frame time.
								loadingIndicator.transform.Rotate(Vector3.back * 200 * Time.deltaTime);
								yield return new WaitForEndOfFrame();
						}
				}

				/// <summary>
				/// Switches to the LOADING animation and puts the loading texture on the renderer's
				/// shared material, which every renderer using that material also shows.
				/// </summary>
				public virtual void ShowLoadingAvatar() {
						ReplaceAnimation(AvatarAnimation.LOADING);
						renderer.sharedMaterial.mainTexture = Resources.Load<Texture>("Images/Loading_texture");
						renderer.enabled = true;
				}
#endregion

        /// <summary>
        /// Dresses the avatar with the UserAvatar bound at BindPath; any other value, or nothing
        /// bound, is ignored.
        /// </summary>
        public override void UpdateView()
        {
            UserAvatar model = GetByPath(BindPath) as UserAvatar;
            if (model == null) {
                return;
            }
            DressupAvatar(model);
        }

        public void UnRegistDispatcher()
        {
            // The registered flag keeps the dispatcher from being unregistered twice.
            if (registered)
            {
                registered = false;
                GetController().Dispatcher.UnRegist(this);
            }
        }

#region animation
				/// <summary>
				/// Loads an animation into the shared cache ahead of use, so a later
				/// ReplaceAnimation for it does not call Resources.Load.
				/// </summary>
				public void PreloadAnimation(AvatarAnimation animation) {
						string path = GetAnimationPath(animation);
						if( !animationDict.ContainsKey(path) ) {
								SsAnimation animationData = Resources.Load(path, typeof (SsAnimation)) as SsAnimation;
								animationDict.Add(path, animationData);
						}
				}
				public void PlayAnimation(AvatarAnimation animation) {
						if( _isLocked ) return;   // _isLocked = true ならPlayを無視する。
						// While a texture is loading, and unless the device is low-memory, any
						// request is replaced by LOADING, and LOADING is what gets stored as the
						// current animation.
						if ( _isLoading && !Device.IsLowMemoryDevice() ){
								animation = AvatarAnimation.LOADING;
						}
						aniamtion = animation;
						ReplaceAnimation(animation);
						ssSprite.Play();
				}

				/// <summary>
				/// Plays a raw SsAnimation by loading the resource of the same name under
				/// ANIMATION_PATH on every call, bypassing the cache. While loading, it shows the
				/// loading animation instead, and on low-memory devices it plays nothing.
				/// </summary>
				public void PlayAnimation(SsAnimation animation) {
						if( _isLocked ) return;		// _isLockedが立ってるときは再生しない。
						if ( _isLoading ) {
								if(!Device.IsLowMemoryDevice()){
										PlayAnimation(AvatarAnimation.LOADING);
										renderer.sharedMaterial.mainTexture = Resources.Load<Texture>("Images/Loading_texture");
								}
								return;
						}
						SsAnimation animationData = Resources.Load(GetAnimationPath(animation)) as SsAnimation;
						if( animationData == null ) return;

						ssSprite.Animation = animationData;
						ssSprite.ResetAnimationStatus();
						ssSprite.Play();
				}

				/// <summary>
				/// Freezes on a single frame by narrowing the playable range to [frame, frame] and
				/// pausing; the animation is replaced but not played.
				/// </summary>
				public void Stopmotion(AvatarAnimation animation, float frame)
				{
						aniamtion = animation;
						ReplaceAnimation(animation);
						ssSprite.Pause();
						SetAnimationFrameRange(new Vector2(frame, frame) );
						ssSprite.AnimFrame = frame;
				}
				public void PauseAnimtion()
				{
					ssSprite.Pause();
				}

#endregion

				public bool CompareAnimation(AvatarAnimation anim) {
					return aniamtion == anim;
				}

				// -----------------------------
				// Texture差し替え関連
				// -----------------------------

#region Texture

        public String Name
        {
            get
            {
                return name;
            }
        }

        public AvatarAnimation CurrentAnimation {
            get
            {
               return aniamtion;
            }
        }

        public UserAvatar Avatar
        {
            get
            {
                return userAvatar;
            }
        }

        public SsSprite SsSprite
        {
            get
            {
                return ssSprite_;
            }
        }

				public bool isLoading {
						get	{ return _isLoading; }
				}

				public bool CompleteLoadTexture {
						get { return _completeLoadTexture; }
				}

				/// <summary>
				/// Requests texture 1 when there is no stored model or the stored one is flagged
				/// changed, then stores the new model. Otherwise a texture is requested only when
				/// the new model carries a reverse-texture value and its front texture 1 URL
				/// differs from the stored model's; the model is stored only in that case.
				/// IsChanged is read on the stored model, which is how TurnRight and TurnLeft force
				/// a reload.
				/// </summary>
				public virtual void DressupAvatar( UserAvatar model ) {

						// 変更点が無いので処理を終了させる。
						if(model == null || model.image_url == null) return;
						// Texture指定が入る前
						if(userAvatar == null || userAvatar.IsChanged()) {
								// 1枚目のイメージ取得URLをセットしてIsChangedを取る
								ReplaceTexture(GetTexturePath(model, 1));
								userAvatar = model;
								return;
						}			

						bool hasRevItem = !String.IsNullOrEmpty(model.need_use_reverse_texture);
						bool dress 		= model.image_url[FRONT_KEY]["1"] != userAvatar.image_url[FRONT_KEY]["1"];

						if(hasRevItem ) {
								if(dress) {
									ReplaceTexture(GetTexturePath(model, 1));
									userAvatar = model;
								}
						}
				}

				/// <summary>
				/// Uses the reverse image set only when the sprite is flipped and
				/// need_use_reverse_texture is anything but "0", null included. For example,
				/// flipped with "1" and textureNumber 1 reads image_url["reverse"]["1"].
				/// </summary>
				protected virtual string GetTexturePath(UserAvatar model, int textureNumber) {
						string apsect = FRONT_KEY;
						if( ssSprite.hFlip && model.need_use_reverse_texture != "0" ) {
							apsect = REVERSE_KEY;
						}
						return model.image_url[apsect][textureNumber.ToString()];
				}

        /// <summary>
        /// パスからマテリアルを取得する。
        /// </summary>
        /// <param name="path">マテリアルのパス。</param>
        /// <returns>指定されたパスのマテリアル</returns>
        public Material GetMaterial(string path) {
						// Calls Start when the sprite is not playing, so the animation runs before
						// its created materials are looked up. Returns null when the name is not
						// among them.
						if(!ssSprite.IsPlaying()) {
								Start();
						}
						Material material = null;
						ssSprite.createdMaterials.TryGetValue(path, out material);
            return material;
				}

				/// <summary>
				/// True only when the main avatar material exists and already holds a texture.
				/// </summary>
				public bool HasCollectTexture() {
						Material mat = GetMaterial(AvatarViewBase.MATERIAL1_NAME);
						return mat != null && mat.mainTexture != null;
				}

				/// <summary>
				/// Manual retry after the automatic ones are spent: restores the full retry budget
				/// and requests the last URL again.
				/// </summary>
				public virtual void RetryDownloadAvatarTexture() {
						remainRetryCount = RETRYCOUNT;
						ReplaceTexture(_currentAvatarImageURL);
				}

				protected virtual void ReplaceTexture( string url ) {

						_completeLoadTexture = false;
						// Each request is counted, and the callback decrements the count whether
						// the download succeeds or fails.
						_replaceCount++;
						_currentAvatarImageURL = url;
						Action<Texture> action = (Texture obj) => {
								// Unity's overloaded null check: the download can finish after
								// this view is destroyed, and its result is then dropped.
								if ( this == null ) return;
								_replaceCount--;
								// テクスチャが空だったら、リトライする
								if( obj == null || obj.width < 10 ) {
										// 読み込み失敗ならアバターを再読込みするモードへ移行
										ShowLoadingAvatar();
										// A null texture or one under 10 pixels wide counts as a
										// failure. The avatar switches to loading mode, the bad
										// texture is cleared and a delayed retry is queued.
										StartShowLoadingInidcatior();
										Image.Clear(this.gameObject, obj);
										StartCoroutine(RetryReplaceTexture( url ));
								} else {
										// On success, SetAvatarTexture uses the counter to decide
										// whether the dress-up is finished.
										SetAvatarTexture(obj); 
								}

						};
						// The download runs as a coroutine on this component and reports back
						// through the action above.
						StartCoroutine(Image.GetTexture(this.gameObject, url, 0, 0, action) );
				}

				/// <summary>
				/// Stores the given texture in the image cache under the last requested URL and
				/// applies it; the pending-request count is left unchanged.
				/// </summary>
				public void InitializeAvatarTextureWithDefault(Texture tex) {
						Image.CacheTexture(_currentAvatarImageURL, tex);
						SetAvatarTexture(tex);
				}

				public virtual void SetAvatarTexture(Texture obj) {
						// Falls back to the loading material when the avatar material is absent,
						// and does nothing when neither exists.
						Material mainMat = GetMaterial(MATERIAL1_NAME);
						if(mainMat == null) {
								mainMat = GetMaterial(MATERIAL2_NAME);
						}
						if(mainMat == null) {
								return;
						}
						// The texture shown before is cleared only when a different one replaces
						// it.
						if(mainMat.mainTexture != obj) {
								Texture oldTex = mainMat.mainTexture;
								Image.Clear(this.gameObject, oldTex);
						}
						mainMat.mainTexture = obj;
						currentAvaterTexture = obj;

						// Only the last outstanding request ends loading mode and fires the done
						// callback. For example, two quick ReplaceTexture calls raise the count to
						// 2; the first answer leaves 1 and nothing finishes, and the second brings
						// it to 0.
						if(_replaceCount == 0) {
								// ローディングモードを解除する
								StopShowLoadingIndicator();
								OnReplaceTextureDone();
						}
				}

				private IEnumerator RetryReplaceTexture( string url ) {
						// Each retry waits half a second, spends one unit of the budget and issues
						// a new request, which raises _replaceCount again. With the budget at
						// zero, it starts the reload sequence of an AvatarReloadController on this
						// object, if there is one.
						if(remainRetryCount > 0) {
								yield return new WaitForSeconds(0.5f);		// イメージサーバーに負荷をかけないように、500ミリ秒待ちを入れる
								remainRetryCount--;
                ReplaceTexture(url);
            } else {
								//行き詰まったから、アバター再読込みボタンを表示させるモードへ移行
								AvatarReloadController reloadController	= GetComponent<AvatarReloadController>();
								if( reloadController != null ) {
										reloadController.StartReloadSequence();
								}
            }
				}

				// 拡張用narrow関数。デフォルトでは　アバターに入ってるSSアニメーションを適用。
				protected virtual string GetAnimationPath(AvatarAnimation animation) {
            // Plain concatenation; ANIMATION_PATH ends with a slash, so the result is the folder
            // followed by the file name.
            return ANIMATION_PATH + AvatarViewBase.animationFiles[animation]; 
        }

				protected virtual string GetAnimationPath(SsAnimation animation)
				{
						return ANIMATION_PATH + animation.name;
				}

        protected virtual void OnReplaceTextureDone()
        {
            // Visibility is restored only when _activateAfterDressUp is set. The callback runs
            // next, and then the view is marked dressed and its retry budget is refilled.
            if (_activateAfterDressUp) renderer.enabled = true;

            if (_onDressUpDone != null) _onDressUpDone(this);

						_isReplaced = true;
						remainRetryCount = RETRYCOUNT;		// ここに来たら、リトライ回数をリセット
				}

				/// <summary>
				/// Sets and rewinds the animation without playing it; PlayAnimation calls Play
				/// afterwards. When the load returned null, the current animation stays unchanged.
				/// </summary>
				protected void ReplaceAnimation(AvatarAnimation animation) {
						string animationKey = GetAnimationPath(animation);

						SsAnimation tmpAnimation;
						if (!animationDict.ContainsKey(animationKey)) {
								tmpAnimation = Resources.Load(animationKey, typeof (SsAnimation)) as SsAnimation;
								animationDict.Add(animationKey, tmpAnimation);
						} else {
								tmpAnimation = animationDict[animationKey];
						}

						if (tmpAnimation == null)
						{
								return;
						}

						ssSprite.Animation = tmpAnimation;
						ssSprite.ResetAnimationStatus();
				}
#endregion

				// -----------------------------
				// Avatar移動＆その他操作関連
				// -----------------------------
#region move

        public IEnumerator Walk(float dist, float time)
        {
            // Faces the avatar by the sign of dist, plays WALK and tweens localPosition by dist
            // along x over time seconds, relative to its start. The tween's completion switches to
            // STAND and ends the loop below, so the coroutine yields once per frame until the walk
            // finishes.
            bool completed = false;
			
            if (dist > 0)
            {
                transform.localRotation = new Quaternion(0, 180, 0, 0);//Flip()
            }
			else
			{
                transform.localRotation = new Quaternion(0, 0, 0, 0);
            }

            PlayAnimation(AvatarAnimation.WALK);
            TweenParms parms = new TweenParms().Prop("localPosition", new Vector3(dist, 0, 0), true)
                .OnComplete(delegate() {
                    PlayAnimation(AvatarAnimation.STAND);
                    completed = true;
                });

            HOTween.To(transform, time, parms);
			
            while (!completed) yield return 0;
        }

				public void TurnRight() {
					// Marking the stored model changed makes DressupAvatar take its first branch
					// and request the texture for the new facing, which GetTexturePath reads from
					// hFlip.
					ssSprite.hFlip = true;
					isFliped = true;
					if( userAvatar != null ) {
              userAvatar.SetChanged(true);
							DressupAvatar( userAvatar );
					}
				}

				public void TurnLeft() {
					ssSprite.hFlip = false;
					isFliped = true;
					if( userAvatar != null ) {
              userAvatar.SetChanged(true);
					}
					// Runs even with no stored model; DressupAvatar then returns at once on null.
					DressupAvatar( userAvatar );
				}

				public bool isTurnRight() {
					if(ssSprite.hFlip) return true;
					return false;
				}

				public bool isTurnLeft() {
					if(!ssSprite.hFlip) return true;
					return false;
				}

				public byte[] GetCaptureAvatarFullBytes(float centerX, float centerY) {
						return CaptureAvatar(centerX, centerY, FULL_ClIP_WIDTH, FULL_ClIP_HEIGHT);
				}

				public byte[] GetCaptureAvatarFaceBytes(float centerX, float centerY) {
						return CaptureAvatar(centerX, centerY, FACE_ClIP_WIDTH, FACE_ClIP_HEIGHT);
				}

				protected byte[] CaptureAvatar(float centerX, float centerY, int clipWidth, int clipHeight) {
						Texture2D infoTex = new Texture2D(clipWidth, clipHeight, TextureFormat.ARGB32, false);
						// Integer halves centre the rectangle. For the full clip at centre (200,
						// 300), it starts at (116, 207) and spans 168 by 186.
						float posX = centerX - clipWidth / 2;
						float posY = centerY - clipHeight / 2;
						// ReadPixels copies from the currently active render target, so the centre
						// is given in that target's pixel coordinates.
						infoTex.ReadPixels(new Rect(posX, posY, clipWidth, clipHeight), 0, 0);
						infoTex.Apply();
						byte[] bytes = infoTex.EncodeToPNG();
						// 不要になったTexture2Dはdestroyする。
						GameObject.Destroy(infoTex);
						return bytes;
				}
#endregion


		// -----------------------------
		// Animation再生関連
		// -----------------------------
#region animation

				/// <summary>
				/// 指定したアニメーションを再生して終わったら現在のアニメーションに戻る。
				/// </summary>
				/// <param name="animation">Animation.</param>
				public void PlayOneShot(AvatarAnimation animation) {
						// Returns to whatever animation is current at the time of this call.
						PlayOneShot(animation, aniamtion);
				}

				/// <summary>
				/// 指定したアニメーションを再生して終わったら指定したアニメーションに戻る。
				/// </summary>
				/// <param name="animation">Animation.</param>
				public void PlayOneShot(AvatarAnimation animation, AvatarAnimation afterAnimation) {
						PlayOneShot(animation, afterAnimation, null);
				}

				/// <summary>
				/// 指定したアニメーションを再生して終わったら指定したアニメーションに戻る。
				/// </summary>
				/// <param name="animation">Animation.</param>
				public void PlayOneShot(AvatarAnimation animation, AvatarAnimation afterAnimation, Action callback) {
						// If the requested animation is already current, nothing is played and the
						// callback runs at once.
						if (CompareAnimation(animation)) {
								// 再生しようとしたアニメーションが同じならコールバックを呼ぶだけ
								if (callback != null) callback();
								return;
						}
						// The one-shot plays once. Its finish handler resets the play count to 0
						// before the follow-up starts, runs the callback and then unregisters
						// itself, so later cycle ends do not repeat it.
						setPlayCount(1);
						setAnimationCallback((sprite) => {
										setPlayCount(0);
										PlayAnimation(afterAnimation);
										if (callback != null) callback();
										setAnimationCallback(null);
								});
						PlayAnimation(animation);
				}

				/// <summary>
				/// Animationを何回再生するか調整するPublic関数
				/// </summary>
				/// <param name="count">回数</param>
				public void setPlayCount(int count) {
						 // Forwarded to the sprite; PlayOneShot uses 1 for a single pass and
						 // restores 0 afterwards.
						 ssSprite.PlayCount = count;
				}
				/// <summary>
				/// Animationが一区切り終わった時に呼び出されるデリゲートを登録する関数
				/// </summary>
				/// <param name="callback">デリゲート</param>
				public void setAnimationCallback(SsSprite.AnimationCallback callback) {
						// Replaces any earlier handler rather than adding to it, so only one
						// finish callback is active at a time.
						ssSprite.AnimationFinished = callback;
				}

				/// <summary>
				/// アバタービューの奥向きの距離を設定
				/// </summary>
				/// <param name="depth">アバタービューの奥行き距離</param>		
				public void setDepth(int depth) {
						ssSprite.depth = depth;
				}

				/// <summary>
				/// x is the first frame and y the last; Stopmotion passes equal values to hold a
				/// single frame.
				/// </summary>
				public void SetAnimationFrameRange( Vector2 range ) {
						ssSprite.StartFrame = range.x;
						ssSprite.EndFrame = range.y;
				}
#endregion

		// -----------------------------
		// ロック機能
		// -----------------------------
#region Lock
        /// <summary>
        /// Lockをすると、PlayAnimation()が実行されても無視される。
        /// </summary>
        public void Lock()
        {
            // Stopmotion, ShowLoadingAvatar and direct ReplaceAnimation calls still change the
            // animation while this is set.
            _isLocked = true;
        }

        /// <summary>
        /// Lockを解除する。
        /// </summary>
        public void Unlock()
        {
            _isLocked = false;
        }
#endregion

				public virtual void UpdateRenderQueue(int depth) {
				}

				/// <summary>
				/// Returns the avatar material's texture, or null when that material has not been
				/// created.
				/// </summary>
				public Texture GetUseTexture() {
						Material mat = GetMaterial(AvatarViewBase.MATERIAL1_NAME);
						if(mat != null) {
								return mat.mainTexture;
						}
						return null;
				}

        public delegate void OnDressUpDoneDelegate(AvatarViewBase avatarViewBase);
    }
}
