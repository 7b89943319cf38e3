/*
 * Shows a player card for the gourmet writer raid: press name, nickname, a clear count, a row of
 * five rank stars, and a rank colour applied to a group of sprites. Init caches those sprites and
 * the star grid once, from whichever of Awake or OnEnable runs first. UpdateView(visitor,
 * clearCount) rebuilds everything on each call and plays one of two animation clips.
 */
using App.Controller.Floor.Raid;
using App.Model.Floor;
using App.View;
using App.View.Common;
using App.View.Common.Bind;
using UnityEngine;

/// <summary>
/// グルメライターRaid：プレイヤーカードビュー
/// </summary>
public class GWCardView : ViewBase
{
    #region property

    private const int MAX_RANK = 5;

    // ローカライズ
    private const string COUNTLABEL_LOC_KEY = "Gourmetwriter_Clearcount_Format";

    #endregion

    #region property

    /** ビュー */
    [SerializeField]
    protected TextView titleLabel;
    [SerializeField]
    protected TextView nameLabel;
    [SerializeField]
    protected TextView clearCountLabel;

    [SerializeField]
    protected GameObject rankListParent;     // ランク（★）の親
    [SerializeField]
    protected GameObject changeColorObjParent;   // 色を変更する親
    [SerializeField]
    protected ColorDefine colorDefine;

    [SerializeField]
    protected UIToggle clearCountToggle;     // 表示するトグル（通常・クリア版）

    [SerializeField]
    protected GameObject rankIcon;
    [SerializeField]
    protected GameObject rankIconGray;

    // アニメ用
    [SerializeField]
    protected AnimationClip DefaultClip;
    [SerializeField]
    protected AnimationClip FirstClip;

    #endregion

    #region protected member

    protected UISprite[] changeColorSpriteList;

    protected bool IsInit;

    protected UIGrid rankIconGrid;

    #endregion
    
    #region  override UnityEngine


	public override void Awake ()
	{
		base.Awake();

        if (!IsInit) { Init(); }
    }

	public void OnEnable()
	{
		if (!IsInit) { Init(); }
    }

    #endregion

    #region protected method

    /// <summary>
    /// Collects the sprites with inactive children included (the true argument), so sprites under
    /// hidden objects are recoloured too; the IsInit flag makes this run once per instance.
    /// </summary>
    protected void Init()
    {
		// 色を変更するのは、コンバインでとってくると良い感じ
		changeColorSpriteList = changeColorObjParent.GetComponentsInChildren<UISprite>(true);

        rankIconGrid = this.rankListParent.GetComponent<UIGrid>();

        IsInit = true;
    }

    #endregion

    #region public method

    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="visitor">ビジター</param>
    /// <param name="clearCount">クリア回数</param>
    public void UpdateView( FloorRaidVisitor visitor, int clearCount )
    {
        #region color

		// color
		var color = colorDefine.GetGWRankColorByRank( visitor.rank );
		
		foreach( var colorSprite in changeColorSpriteList )
		{
			colorSprite.color = color;
		}

        #endregion

        #region label


		titleLabel.text = visitor.pressName;
       
		// A count of 0 sets the toggle to false, leaves clearCountLabel unchanged and picks
		// DefaultClip; any other count fills the localized format with the count and picks
		// FirstClip.
		clearCountToggle.value = ( clearCount == 0 ) ? false : true;

		AnimationClip clip;
		if( clearCount != 0 )
		{
			clearCountLabel.text = string.Format( Localization.Localize(COUNTLABEL_LOC_KEY ), clearCount );
			clip = FirstClip;
		}
		else
		{
			clip = DefaultClip;
		}

		nameLabel.text = visitor.nickname;

        #endregion

        #region rank

        if (rankListParent.transform.childCount > 0) 
        {
            // Old stars are removed first so that repeated updates do not stack rows.
            ClearChild( rankListParent.transform );

        }
               
        for (int i = 1; i <= MAX_RANK; i++)
        {
            // Star i is filled while i is at most the rank: rank 3 gives three filled and two
            // gray, rank 0 gives five gray, and a rank above 5 still gives five filled.
            var objRank = visitor.rank < i ? rankIconGray : rankIcon;

            NGUITools.AddChild(rankListParent, objRank);
        }

        if (rankIconGrid != null) rankIconGrid.Reposition();
        #endregion


        // The clip is added to the legacy Animation component on every call, then played by name.
        animation.AddClip( clip, clip.name );
		animation.Play( clip.name );
    }

    #endregion
}
