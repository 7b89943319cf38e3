/*
 * Moves an object along a curve that a subclass defines in GetPointAtTime, as one stage of a chain
 * of stages in the same object tree. Play initializes the stage and sets it running. Process,
 * which a subclass runs, counts down the delay and advances t from 0 to 1 by duration or by speed.
 * At the end, it writes the final position, fires OnComplete and then starts the next AnimeId,
 * loops back to AnimeId 0, destroys the component or stops. Setup runs once per instance and saves
 * the delay so Init can restore it on every replay.
 */
using UnityEngine;
using App;

public class BezierCurveMoveBase : MonoBehaviour {
  public enum MOVETYPE
  {
    DULATION,     //時間指定
    SPEED         //速度指定
  }

  public delegate void OnCompleteAction(BezierCurveMoveBase obj, int id);

  public AnimationCurve curve;                  //アニメーションのカーブを指定
  public int  AnimeId;                          //アニメーションIDを指定

  /*move type*/
  public MOVETYPE type;                         //動作タイプを指定（DULATION、SPEED）
  public float dulation;                        //アニメーション再生にかかる時間
  public float speed;                           //アニメーションの速度
  public float delay;                           //再生されるまでの待ち時間
  /*next*/
  public bool isChainAnimationToNext;           //次のアニメーションに移るタイミングを指定
  public OnCompleteAction OnComplete;           //アニメーション終了時に処理を指定
  /*flag*/
  public bool RelativePosition = true;          //相対座標で移動させるか（引数のTransformを使用するか）
  public bool StartAtPlay;                      //開始時点で再生させるかのフラグ
  public bool isLooping;                        //ループ再生させるかのフラグ
  public bool EndDestoryThisComponent;          //終了時点でこのコンポーネントは破棄するかどうか
  /*transform*/
  public GameObject StartTarget;                //各始点
  public GameObject EndTarget;                  //終点
  protected Vector3 StartPosition;              //開始座標
  protected Vector3 EndPosition;                //終点座標
  protected float t;                            //tween用のパラメータ
  protected Vector3 vec;                        //座標情報格納用
  protected bool isPlay;                        //動作フラグ

  /// <summary>
  /// Highest AnimeId seen by isLast; it only grows across calls.
  /// </summary>
  private int LastAnimeId;
  private bool isInitialize;
  /// <summary>
  /// Configured delay, saved once so Init can restart the countdown every time.
  /// </summary>
  private float _delay;

  //---------------------------------------------------------------------

  //動作開始命令 コールバックデリゲートも設定可能
  public BezierCurveMoveBase Play(OnCompleteAction onComplete = null) {
    Init();                             //初期化
    isPlay = true;                      //動作フラグを立てる
    // Handlers are added, not replaced, so every Play with a callback adds one more subscriber.
    if(onComplete != null)OnComplete += onComplete;
    // Relative mode reruns PositionInit and starts from the current local position; otherwise the
    // transform is put back at the last value of vec.
    if( RelativePosition ) {
        PositionInit();                     //poisitionの初期化
        vec = transform.localPosition; //このオブジェクト自身の座標を取得しておく
    } else {
        transform.localPosition = vec;
    }
    OnPlay();                           //初回アップデート時に呼ばれるメソッド
    return this;
  }

  //開始座標を設定
  public void SetStartPosition(Vector3 position)
  {
    StartPosition = position;
  }

  //終点座標を設定
  public void SetEndPosition(Vector3 position)
  {
    EndPosition = position;
  }

  //AnimeIdが最後のものかどうか
  public bool isLast()
  {
    //自身の子オブジェクトを探索して同じ処理をしているもののIDを取得
    var scripts = GetComponentsInChildren<BezierCurveMoveBase>();

    foreach(var script in scripts)
    {
      if(script.AnimeId > LastAnimeId)
      {
        LastAnimeId = script.AnimeId;
      }
    }

    // GetComponentsInChildren includes this component, so with ids 0, 1 and 2 only the stage with
    // id 2 reports true.
    return AnimeId >= LastAnimeId;
  }

  //アニメーションの再生状況を初期化
  public virtual void Reset()
  {
    // Before the first initialization the delay field still holds the configured value, so it is
    // saved here.
    if (!isInitialize) _delay = delay;
    Init();
  }

  //引数との比得から座標を求める
  public virtual Vector3 GetPointAtTime(float t)
  {
    return new Vector3(0,0,0);
  }

  //---------------------------------------------------------------------

  //パラメータが0でもEndPositionに移動するように調整
  virtual protected void SetConstant() { }

  virtual protected void CheckConstant() { }

  //値を初期化
  protected virtual void Init() {
    if (!isInitialize)
    {
      Setup();
    }

    // Every start rewinds t and restarts the delay countdown from the saved value.
    t = 0.0f;
    delay = _delay;
  }

  //相対的なPositionを設定
  virtual protected void PositionInit() {
  }

  //初回アップデート時に呼ばれるメソッド
  virtual protected void OnPlay() {
  }

  //もろもろ初期化
  void Setup()
  {
    _delay = delay;
    // Play sets isPlay to true right after this, so StartAtPlay matters only when Init is reached
    // through Reset.
    isPlay = StartAtPlay;
    isInitialize = true;
    PositionInit();
  }

  //スクリプトの動作止める
  protected void Stop()
  {
    isPlay = false;
  }

  //位置情報を更新するメソッド
  protected void PositionUpdate() {
    transform.localPosition = vec;
  }

  //移動処理のメソッド
  protected void Process() {
    if(!isPlay) return;             //動作フラグが立っていない場合、何もしない

    // The delay is consumed in frame time before any movement, and the frame that uses up the
    // delay does not move.
    if(delay > 0.0f)
    {
      delay -= Time.deltaTime;
      return;
    }

    if(!gameObject.activeSelf)      //自身のゲームオブジェクトが非アクティブの場合、
	{
      gameObject.SetActive(true);   //アクティブにする
	}

    switch(type) {
      // With dulation 2 and 0.02 s frames, t grows by 0.01 per frame and ends after 100 frames; in
      // SPEED mode, speed 0.5 gives the same step. A dulation of 0 gives an infinite step, which
      // the clamp turns into an immediate finish.
      case MOVETYPE.DULATION: t += Time.deltaTime / dulation;       break;    //duration値で比率を上げていく
      case MOVETYPE.SPEED:    t += Time.deltaTime * speed;          break;    //speed値で比率を上げていく
    }
    //比率が１以上になっている場合は1に調整
    if(t >= 1.0f) t = 1.0f;

    // Only the final position is written to the transform here; intermediate points stay in vec
    // for the subclass to apply.
    vec = GetPointAtTime(t); //渡した比率から現在の座標を割り出す

    //終点に到着した場合の処理
    if(t >= 1.0f) {
      PositionUpdate();     //座標を更新
      //完了時に処理をオーバーライドしているかどうか
      if(OnComplete != null) OnComplete(this, AnimeId);

      //次のアニメーションを再生するオプションがオンの場合
      if(isChainAnimationToNext)
      {
        var scripts = GetComponentsInChildren<BezierCurveMoveBase>();

        if(scripts != null)
        {
          foreach(var script in scripts)
          {
            // Passes the same OnComplete along, so it fires again at each chained stage.
            if(script.AnimeId == AnimeId + 1)
            {
              script.Play(OnComplete);
              break;
            }
          }
        }
      }

      //ループオプションがオンの場合
      if(isLooping)
      {
        // Reset rewinds t and the delay, then stage 0 is replayed. When stage 0 is this component
        // no callback is passed, because Play would otherwise add OnComplete to its own list a
        // second time.
        Reset();
        var scripts = GetComponentsInChildren<BezierCurveMoveBase>();

        if(scripts != null)
        {
          foreach(var script in scripts)
          {
            if(script.AnimeId == 0)
            {
              script.Play(script == this ? null : OnComplete);
              break;
            }
          }
        }
      }
      else if(EndDestoryThisComponent)  //終了したらコンポーネントが壊れるオプションがオンの場合
      {
        Destroy(this);
      }
      else
      {
        Stop();                         //オフの場合はスクリプト停止
      }
    }
  }

}
