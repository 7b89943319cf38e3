/*
 * Shows gourmet writer raid research progress as a slider with a percentage label, and runs a
 * countdown timer that tells FloorController when it ends. Init sets the gauge without animation
 * and starts the timer. UpdateGauge moves preEffectSlider straight to the new value, then either
 * sets the main slider too or tweens it there with Play. IsInit gates Play, and Reset stops the
 * timer, zeroes the gauge and clears IsInit.
 */
using App.Controller;
using App.Controller.Floor;
using App.View.Common;
using App.View.Common.Bind;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

/// <summary>
/// グルメライターRaid：調査進捗ビュー
/// </summary>
public class GWReserchView : BindSingleView
{

    #region property

    private const string LOCALIZE_KEY = "Gourmetwriter_Progress_Format";

    #endregion

    #region view

    /** スライダー */
    [SerializeField]
    protected UISlider slider;

    /** スライダー：エフェクト用 */
    [SerializeField]
    protected UISlider preEffectSlider;

    /** スライダーテキスト */
    [SerializeField]
    protected TextView progressLabel;

    /** タイマー */
    [SerializeField]
    protected ProgressTimer timer;

    #endregion

    #region delegate

    #endregion

    #region member

    /** コントローラ */
    protected FloorController floorController;

    [SerializeField]
    protected float dulation = 0.4f;

    protected float scale;


    /** 残り時間 */
    public int RemainTime { get; protected set; }

    protected int remaintime;

    public bool IsInit{ get; protected set; }

    #endregion

    #region override UnityEngine

    public override void Awake()
    {
        base.Awake();

        IsInit = false;
    }

    #endregion

    #region override UnityEngine

    /// <summary>
    /// Start this instance.
    /// </summary>
    public override void Start()
    {
        // Until Start runs, floorController is null, and OnFinishTimer then does nothing.
        floorController = GetController<FloorController>();
    }

    #endregion

    #region custom


    #endregion
    
    #region public method

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="progress"></param>
    /// <param name="remainTime"></param>
    public void Init( float progress, int remainTime )
    {
        RemainTime = remainTime;
        // エフェクト用・バー・をリセット
        preEffectSlider.value = 0f;

        // Called without animation, so right after the effect slider is zeroed, both sliders jump
        // to progress.
        UpdateGauge( progress, false );
        UpdateTimer( remainTime );
        
        if( IsInit == false ) { IsInit = true; }

    }


    public void OnFinishTimer()
    {
        if( floorController != null)
        {
            floorController.OnFinishRaidTimer();
        }
    }

    /// <summary>
    /// アニメーションのみをさせる
    /// </summary>
    public void Play()
    {
        if (!IsInit) return;

        // The main slider tweens from its current value to scale over dulation seconds, after
        // which the effect slider is reset to 0.
        HOTween.To(
               slider,
               dulation,
               new TweenParms()
                   .Prop("value", scale)
                   .OnComplete(() => { preEffectSlider.value = 0f; })
               );
    }

    /// <summary>
    /// 止める
    /// </summary>
    public void Stop()
    {
        timer.Stop();
    }

    /// <summary>
    /// リセット
    /// </summary>
    public void Reset()
    {
        Stop();

        // Gaugeだけ戻す
        UpdateGauge( 0f, false );
        RemainTime = 0;

        IsInit = false;
    }


    public void UpdateTimer(int remainTime)
    {
        timer.Stop();
        // The timer is stopped before it is re-initialized, so each call restarts the countdown
        // from remainTime.
        timer.Initialize(remainTime);
        timer.PlayCallback(OnFinishTimer);
    }


    public void UpdateGauge( float progress, bool isAnimate )
    {
        // 進捗度、ラベル
        this.scale = progress;
        this.preEffectSlider.value = this.scale;
        // The percentage is floored: a progress of 0.456 shows 45.
        progressLabel.text = string.Format( Localization.Localize(LOCALIZE_KEY), Mathf.Floor(progress * 100f) );

        // アニメーションさせるかどうか
        if( isAnimate )
        {
            // Before Init, Play returns at once, so only the effect slider and the label change.
            Play();
        }
        else
        {
            slider.value = scale;
        }

    }

    #endregion

}
