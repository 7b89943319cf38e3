/*
 * Shows a reward's count label and its icon, activating only one of three displays: an atlas
 * sprite, a web image, or a zipped texture loaded through an asset bundle path. The reward comes
 * either from the bind path, when updateFlg is set, or is passed in directly with the configured
 * image size applied. Web and texture loads are requested only while the object is active in the
 * hierarchy. FixedUpdate retries them every waitingTime seconds until a request has been made.
 */
using UnityEngine;
using App.Model.Common;
using App.View.Common;
using App.View.Common.Bind;
using App.Service.AssetBundle;
using App.Util;

/// <summary>
/// 報酬画像を表示するビュー.
/// サイズ設定をするとき他のビューでも使うので,先にサイズ設定をしておく.
/// </summary>
public class RewardImageView : BindSingleView {
    [SerializeField] protected TextView       numText;          // 個数 {0} 食べた  次はLv3  他
    [SerializeField] protected string         numFormat;        // 個数ラベルのテキスト
    [SerializeField] protected UISprite       sprite;           // アイコン表示用 UISprite
    [SerializeField] protected BindZippedTextureView textureView;      // バインドタイプのアイコン表示用
    [SerializeField] protected WebImageView   webImageView;     // ネットワーク画像表示用
    [SerializeField] protected AssetBundlePath.SIZE rewardImageSize; // 報酬画像サイズ設定
    [SerializeField] protected bool           isShowNum = true; // 個数を表示するかどうか
    [SerializeField] protected bool           updateFlg = true; // アップデートビューでラベルを更新するかどうか
    protected Reward reward;                     // 報酬データ
    protected float  timer = 4f;                 // テクスチャ用タイマー
    protected int    waitingTime = 3;            // テクスチャ用タイマー経過時間 api等で取得している場合テクスチャを取得できないときがある.その対応
    protected bool textureFlg;                   // 画像表示フラグ
    protected bool isAdjustTexture;              // 生成時にテクスチャのサイズ調整をするかどうか

    public override void UpdateView() {
        if (updateFlg) { // BindView上で設定した場合はバインドパスから値を取得する.
            reward = this.GetByPath(BindPath) as Reward;
            _updateView();
        }
    }

    public void UpdateView(Reward reward, bool isAdjustTexture = false) {
        this.reward           = reward;
        // Writes the size into the passed reward object itself. The reward must not be null,
        // because this runs before _updateView's null check.
        this.reward.ImageSize = rewardImageSize;
        this.isAdjustTexture  = isAdjustTexture;
        _updateView();
    }
    
    private void _updateView() {
        if (reward == null) {
            return;
        }
        UpdateNumText();
        UpdateImage();
    }
    
    protected void UpdateNumText() {
        // Hidden when isShowNum is off or num is 0 or less.
        bool active = isShowNum && reward.num > 0;
        if ( ! active ) {
            numText.gameObject.SetActive(false);
            return;
        }
        if (reward.IsStaminaRecover()) { // スタミナ回復の場合
            numFormat = Localization.instance.Get("Common_Label_Reward_StaminaRecover");
        } else { //それ以外の場合
            // Overwrites the serialized numFormat on each call; num 5 shows "x5".
            numFormat = "x{0}";
        }
        numText.text = string.Format(numFormat, reward.num.ToString());
        numText.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// 画像を表示する.
    /// 画像には3種類ある.
    ///  ・Spriteタイプ → .pngの素材 Unity3D上 UI数が変わらないように1つのアトラス内で納めるように作成される.
    ///  ・Webタイプ → ネットワーク上の画像を表示する.
    ///  ・ZippedTextureタイプ → 圧縮されたテクスチャを表示する.
    /// </summary>
    protected void UpdateImage() {
        // The sprite path is taken only when a sprite is assigned. A reward matching none of the
        // three types changes nothing.
        if (sprite != null && reward.IsSpriteImage()) {
            SetSprite();
        } else if (reward.IsWebImage()) {
            SetWebImage();
        } else if (reward.IsTextureImage()) {
            SetZippedTexture();
        }
    }

    /// <summary>
    /// Sprite画像を表示する.
    /// </summary>
    protected void SetSprite() {
        // 表示する画像を切り替える.
        if (sprite != null) {
            sprite.gameObject.SetActive(true);
        }
        if (textureView != null) {
            textureView.gameObject.SetActive(false);
        }
        if (webImageView != null) {
            webImageView.gameObject.SetActive(false);
        }
        
        if (reward != null) {
            sprite.spriteName = reward.GetIconName();
        }
    }
    
    /// <summary>
    /// Webサーバからテクスチャをとってくる.
    /// </summary>
    protected void SetWebImage() {
        // 表示する画像を切り替える.
        if (sprite != null) {
            sprite.gameObject.SetActive(false);
        }
        if (textureView != null) {
            textureView.gameObject.SetActive(false);
        }
        if (webImageView != null) {
            webImageView.gameObject.SetActive(true);
        }
        
        _updateWebImage();
    }
    
    /// <summary>
    /// 圧縮されたテクスチャを表示する.
    /// </summary>
    protected void SetZippedTexture() {
        // 表示する画像を切り替える.
        if (sprite != null) {
            sprite.gameObject.SetActive(false);
        }
        if (textureView != null) {
            textureView.gameObject.SetActive(true);
        }
        if (webImageView != null) {
            webImageView.gameObject.SetActive(false);
        }
        
        _updateTexture();
    }
        
    /// <summary>
    /// ネットワーク上から画像を取得して表示する.
    /// </summary>
    private void _updateWebImage() {
        if (gameObject.activeInHierarchy) {
            // Set when a load is requested, not when the image arrives. This ends the FixedUpdate
            // retries.
            textureFlg = true;
            webImageView.ImageUrl = reward.image_url;
            webImageView.Repaint();
        }
    }
    
    /// <summary>
    /// アセットバンドルからテクスチャを取得する.
    /// </summary>
    private void _updateTexture() {
        if (gameObject.activeInHierarchy) {
            textureFlg = true;
            // An id of "0" or empty means the image name is taken from image_url instead of the
            // id.
            if (reward.id == "0" || string.IsNullOrEmpty(reward.id)) {
                textureView.UpdateView(reward.GetAtlasPath(), App.Util.Image.GetImageNameByUrl(reward.image_url));
            } else {
                textureView.UpdateView(reward.GetAtlasPath(), reward.id);
            }
            if (isAdjustTexture) {
                textureView.AdjustImageSize();
            }
        }
    }
    
    /// <summary>
    /// 画像がまだ表示されていない場合,一定時間ごとに表示を再試行する.
    /// </summary>
    private void FixedUpdate() {
        // timer starts at 4, which is above waitingTime 3, so the first tick retries at once.
        // After that it retries each time more than 3 s have accumulated, until textureFlg is set.
        if ( reward != null && ! reward.IsSpriteImage() && ! textureFlg) {
            timer += Time.deltaTime;
            if (timer > waitingTime) {
                if (reward.IsTextureImage()) {
                    SetZippedTexture();
                } else if (reward.IsWebImage()) {
                    SetWebImage();
                }
                timer = 0;
            }
        }
    }
}
