/*
 * Drives an idle avatar in a room, picking actions at random and resting between them. After Play,
 * LotAndPlayAvatarAction picks either a one-shot gesture or a walk to an empty floor cell. Each
 * action ends by starting WaitAndPlayAvatarAction, which rests for 1–4 seconds and picks again, so
 * the chain continues until Pause stops coroutines and tweens. Walks are iTween value tweens from
 * 0 to 1 whose update callback moves the transform along pathList, turns the sprite toward the
 * motion and stops at occupied cells. A chair chain (walk, sit, seat, stand up) is tracked through
 * sitDown, targetChair and lastGrid, and the next pick after sitting always stands up first.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using App.View.Common.Bind;

/// <summary>
/// アバターのランダムモーションを管理するクラス.
/// </summary>
public class AvatarRandomMoveView : BindSingleView{
  /// <summary>
  /// アバターのランダム行動パターンを取得するためのキー (通常).
  /// </summary>
  public const string ACTION_PATTERN_NORMAL = "normal";
  /// <summary>
  /// アバターのランダム行動パターンを取得するためのキー (スタミナ全快状態).
  /// </summary>
  public const string ACTION_PATTERN_STAMINA_FULL = "stamina_full";
  /// <summary>
  /// アバターのランダム行動パターンを取得するためのキー (スタミナ空状態).
  /// </summary>
  public const string ACTION_PATTERN_STAMINA_EMPTY = "stamina_empty";
  /// <summary>
  /// 歩行時間の基準値.
  /// </summary>
  public float baseWalkTime        = 1.0f;
  /// <summary>
  /// 立ち上がり、座りアニメションの再生時間.
  /// </summary>
  public float standUpDownAnimationDuration = 0.4f;
  /// <summary>
  /// 待ち時間.
  /// </summary>
  private const float waitTime     = 3.0f;
  /// <summary>
  /// ワールドからのレイキャスト距離.
  /// </summary>
  private const float raycastDistance = 30.0f;
  /// <summary>
  /// X-Yレイヤーとして見た時のグリッド間距離.
  /// </summary>
  private static readonly float gridOffset = 32.0f;
  /// <summary>
  /// アバターの行動.
  /// </summary>
  public enum AvatarAct {
    NONE,
    RANDOM_MOVE,
    RANDOM_MOVE_TO_CHAIR,
    GESTURE,
  }
  /// <summary>
  /// アバターの行動処理のデリゲート.
  /// </summary>
  private List<Action>        actionList = new List<Action>();
  /// <summary>
  /// ウォーカー歩行時の経路情報.
  /// </summary>
  private List<Vector3>       pathList = new List<Vector3>();
  /// <summary>
  /// 椅子リスト.
  /// </summary>
  protected List<GameObject>  chairs = new List<GameObject>();
  /// <summary>
  /// 実行させる動作のリスト.
  /// </summary>
  protected List<AvatarAct>   acts = new List<AvatarAct>();
  /// <summary>
  /// アバターの行動パターン.
  /// </summary>
  protected string actionPattern = AvatarRandomMoveView.ACTION_PATTERN_NORMAL;
  /// <summary>
  /// ターゲットとしている椅子.
  /// </summary>
  private InteriorItem       targetChair;
  /// <summary>
  /// ジェスチャー用アバターのアニメーションリスト.
  /// </summary>
  protected List<AvatarAnimation> avatarGestureAnimations = new List<AvatarAnimation>();
  /// <summary>
  /// 行動パターンの待機を一時停止するフラグ.
  /// </summary>
  private bool               pause;
  /// <summary>
  /// ウォーカー歩行中のフラグ.
  /// </summary>
  private bool               randomMoving;

  /// <summary>
  /// アバターのビューの取得.
  /// </summary>
  public AvatarViewBase AvatarView {
    get { return avatarView; }
  }
  /// <summary>
  /// ビュー.
  /// </summary>
  [SerializeField] protected AvatarViewBase avatarView;
  /// <summary>
  /// ビジター画面でのアバター表示フラグ.
  /// </summary>
  [SerializeField] protected bool isVisitor = false;
  /// <summary>
  /// UpdateView()の処理を実行するかどうか.
  /// </summary>
  [SerializeField] protected bool playOnUpdateView;
  /// <summary>
  /// アバターのスプライト.
  /// </summary>
  [SerializeField] protected SsSprite avatarSprite;
  /// <summary>
  /// アバターマネージャのビュー.
  /// </summary>
  [SerializeField] protected App.View.My.AvatarsManagerView avatarsManager;
  /// <summary>
  /// ルーム初期化オブジェクト.
  /// </summary>
  [SerializeField] private App.View.Interior.RoomInitializer roomInitializer;
  /// <summary>
  /// デフォルトのグリッド位置.
  /// </summary>
  [SerializeField] private Vector3 defaultGridPosition = new Vector3(7.0f, 4.0f, 0.0f);
  /// <summary>
  /// 現在のグリッド位置.
  /// </summary>
  private Vector3 currentGridPosition;
  /// <summary>
  /// 椅子に座ったかどうかのフラグ.
  /// </summary>
  private bool sitDown;
  /// <summary>
  /// 移動目標となるグリッド位置.
  /// </summary>
  private Vector3 targetGrid;
  /// <summary>
  /// tweenによる移動先の位置情報.
  /// </summary>
  private Vector3 tar;
  /// <summary>
  /// tarと現在位置の差分.
  /// </summary>
  private Vector3 diff;
  /// <summary>
  /// 椅子から立ち上がるときにもとのグリッド位置を保持するためのメンバ.
  /// </summary>
  private Vector3 lastGrid;
  /// <summary>
  /// 左右反転状態かどうかのフラグ.
  /// </summary>
  private bool isFlipped;

  /// <summary>
  /// 起動直後の処理.
  /// </summary>
  public override void Awake() {
    base.Awake();
    // Falls back to the SsSprite on the avatar view when none is assigned in the inspector; Greet
    // later writes its hFlip.
    if (this.avatarView != null && this.avatarSprite == null)
      this.avatarSprite = this.avatarView.GetComponent<SsSprite>();

    // Sets currentGridPosition as well as the transform, so InitTargetGrid's same-cell check has a
    // value before the first walk.
    SetPositionByGrid(defaultGridPosition);

    // アバターの行動を行うデリゲートの列.
    this.actionList.Add(this.StartGestureSequence);
    // With two entries, Random.Range(0, 2) in LotAndPlayAvatarAction yields index 0 or 1, so a
    // gesture and a walk are equally likely.
    this.actionList.Add(this.StartWalkSequence);
  }

  /// <summary>
  /// アバターのリセット.
  /// </summary>
  public void ResetAvatar() {
    // Cleared so the next pick does not start the stand-up sequence from a chair the avatar has
    // been moved away from.
    sitDown = false;

    Vector3 position = defaultGridPosition;
    int numRetries = 10;
    // Steps back diagonally from the default cell until a free cell is found. Even counts subtract
    // right and odd counts subtract up, so (7,4) goes to (6,4), then (6,3), then (5,3). After ten
    // steps the loop ends at (2,-1), which is used without another check.
    while (numRetries > 0) {
      if (roomInitializer.GriddedItem(position) != null) {
        position -= (numRetries % 2 == 0) ? Vector3.right : Vector3.up;
        --numRetries;
      } else {
        break;
      }
    }

    SetPositionByGrid(position);
  }

  /// <summary>
  /// アバターのランダム動作を開始する.
  /// </summary>
  public void Play() {
    // The order matters here. The pause flag must be cleared first because LotAndPlayAvatarAction
    // returns at once while paused. playOnUpdateView must be set so UpdateView does not bail out,
    // and UpdateView rebuilds the gesture list before the first pick reads it.
    this.pause = false;
    this.playOnUpdateView = true;
    this.UpdateView();
    this.LotAndPlayAvatarAction();
  }

  /// <summary>
  /// アバターのランダム動作を一時停止する.
  /// </summary>
  public void Pause() {
    avatarView.Unlock();
    // Freezes the avatar in the standing pose while paused.
    avatarView.PlayAnimation(AvatarAnimation.STAND);
    avatarView.PauseAnimtion();

    this.pause = true;
    this.playOnUpdateView = false;
    // StopAllCoroutines also ends any pending rest, gesture wait or sit/stand coroutine, so no
    // further pick is scheduled.
    if (gameObject.activeInHierarchy) {
      StopCoroutine("AvatarRandomMove");
      StopCoroutine("PlayAvatarAnimation");
      iTween.StopByName(gameObject, "StartWalkTween");
      iTween.StopByName(gameObject, "StartWalkToChairTween");
      StopAllCoroutines();
    }
  }

  /// <summary>
  /// アバターのランダム動作 (ジェスチャーか歩行か) を抽選して実行する.
  /// </summary>
  private void LotAndPlayAvatarAction() {
    // A pick that fires while paused does nothing, which ends the action chain.
    if (this.pause)
      return;

    // A seated avatar always stands up before any other action.
    if (this.sitDown) {
      this.StartSitUpChairSequence();
      return;
    }

    // リストからランダムに要素を取り出し実行.
    actionList[UnityEngine.Random.Range(0, actionList.Count)]();
  }

  /// <summary>
  /// アバターが休憩しながら一定時間経過後にアバターのランダム動作メソッドを呼び出します.
  /// </summary>
  private IEnumerator WaitAndPlayAvatarAction() {
    // Every action ends here, and this coroutine calls the picker again, forming the loop. The
    // float Random.Range includes both ends, so the rest lasts 1 to 4 seconds.
    avatarView.PlayAnimation(AvatarAnimation.STAND);
    yield return new WaitForSeconds(UnityEngine.Random.Range(1.0f, 4.0f));
    LotAndPlayAvatarAction();
  }

  /// <summary>
  /// ジェスチャーの終了関数.
  /// </summary>
  private void EndGesture(SsSprite sprite) {
    // Same continuation as the other action endings: a rest followed by a new pick.
    StartCoroutine(this.WaitAndPlayAvatarAction());
  }

  /// <summary>
  /// ジェスチャー行動開始.
  /// </summary>
  private void StartGestureSequence() {
    if (!hasAvatarGestureAnimation()) {
      StartCoroutine(WaitAndPlayAvatarAction());
      return;
    }
    AvatarAnimation animation = LotAvatarGestureAnimation();
    // A play count of 1 makes the sprite stop after one pass, which WaitGesture detects through
    // IsPlaying.
    avatarView.setPlayCount(1);
    avatarView.PlayAnimation(animation);

    StartCoroutine(WaitGesture());
  }

  private IEnumerator WaitGesture() {
    // Polls once per frame until the one-shot gesture ends, then restores looping (play count 0)
    // before resting.
    while (avatarView.SsSprite.IsPlaying()) {
      yield return new WaitForEndOfFrame();
    }
    avatarView.setPlayCount(0);
    StartCoroutine(WaitAndPlayAvatarAction());
  }

  /// <summary>
  /// ウォーカー歩行開始.
  /// </summary>
  private void StartWalkSequence() {
    // An iTween component still on the object means a walk or sit/stand tween is running; starting
    // a second one would overlap it, so the avatar only rests.
    if (GetComponent<iTween>() != null) {
      StartCoroutine(WaitAndPlayAvatarAction());
      return;
    }

    InitTargetGrid();
  }

  /// <summary>
  /// 目標グリッドの初期設定.
  /// </summary>
  private void InitTargetGrid() {
    this.targetGrid = roomInitializer.GetEmptyFloorGrid(9, 9);
    // GetEmptyFloorGrid's result of -Vector3.one is treated as no cell found. Picking the cell the
    // avatar already stands on would give a zero-length path, so both cases rest instead of
    // walking.
    if (this.targetGrid == -Vector3.one || this.targetGrid == this.currentGridPosition) {
      StartCoroutine(WaitAndPlayAvatarAction());
      return;
    }

    GenerateTweenCurve();
    StartWalk();
  }

  private void GenerateTweenCurve() {
    // Cleared each time so the path has exactly two points, current local position and target cell
    // position. UpdatePath and UpdatePathToChair read it on every tween step.
    pathList.Clear();
    pathList.Add(transform.localPosition);
    pathList.Add(roomInitializer.GetPositionByGrid(targetGrid));
  }

  private void StartWalk() {
    avatarView.setPlayCount(0);
    avatarView.PlayAnimation(AvatarAnimation.WALK);
    // The tween animates a plain 0–1 value rather than the position, so UpdatePath can check
    // occupancy and set depth at each step. The duration grows with path length: a 200-unit path
    // with baseWalkTime 1 gives 1 × 200 × 0.01 + 0.5 = 2.5 seconds. The name lets Pause and
    // UpdatePath stop it.
    iTween.ValueTo(gameObject, iTween.Hash("name",       "StartWalkTween",
                                           "from",       0,
                                           "to",         1.0f,
                                           "easetype",   iTween.EaseType.linear,
                                           "onupdate",   "UpdatePath",
                                           "onupdatetarget",   this.gameObject,
                                           "time",       baseWalkTime * iTween.PathLength(this.pathList.ToArray()) * 0.01f + 0.5f,
                                           "oncomplete", "CompleteWalk"));
  }

  /// <summary>
  /// ウォーク行動の位置とアニメーションの更新.
  /// </summary>
  private void UpdatePath(float val) {
    tar = iTween.PointOnPath(this.pathList.ToArray(), val);
    diff = this.tar - transform.localPosition;
    // Turns when the motion disagrees with the facing: moving right (positive x) while unflipped
    // turns right, and moving left while flipped turns back left.
    if ((diff.x > 0 && !isFlipped) || (diff.x < 0 && isFlipped)) {
      _TurnAvatar(!isFlipped);
    }

    // Hitting an occupied cell stops the walk where it stands. currentGridPosition keeps the last
    // free cell, and the chain continues with a rest.
    if (roomInitializer.GriddedItem(GetGridByPosition(tar)) != null) {
      iTween.StopByName(gameObject, "StartWalkTween");
      StartCoroutine(WaitAndPlayAvatarAction());
      return;
    }

    // GetGridByPosition returns unrounded values, so currentGridPosition can be fractional during
    // a walk.
    this.currentGridPosition = GetGridByPosition(tar);
    // x and y follow the path, but z is taken from the cell one step right and one step up from
    // the current cell.
    tar.z = roomInitializer.GetPositionByGrid(this.currentGridPosition + Vector3.right + Vector3.up).z;
    transform.localPosition = tar;
  }

  /// <summary>
  /// ウォーク行動の完了から次アクションへの連鎖関数.
  /// </summary>
  private void CompleteWalk() {
    // StartCoroutine cannot run on an inactive GameObject, so the rest is only scheduled while the
    // object is active.
    if (gameObject.activeSelf)
      StartCoroutine(WaitAndPlayAvatarAction());
  }

  private void StartWalkToChairSequence() {
    // On failure InitTargetChair has already scheduled a rest itself, so nothing more is needed
    // here.
    if (InitTargetChair()) {
      GenerateTweenCurve();
      StartWalkToChair();
    }
  }

  private bool InitTargetChair() {
    this.targetChair = roomInitializer.GetRandomChair();
    if (this.targetChair == null) {
      StartCoroutine(WaitAndPlayAvatarAction());
      return false;
    }
    // The approach cell is beside the chair: its right neighbour when IsRight, otherwise its up
    // neighbour. For example, a chair at (3,5) with IsRight gives (4,5).
    this.targetGrid = this.targetChair.CurrentGridPosition + (this.targetChair.IsRight ? Vector3.right : Vector3.up);

    // An occupied approach cell cancels the chair walk and rests instead.
    if (roomInitializer.GriddedItem(this.targetGrid) != null) {
      StartCoroutine(WaitAndPlayAvatarAction());
      return false;
    }
    return true;
  }

  private void StartWalkToChair() {
    avatarView.setPlayCount(0);
    avatarView.PlayAnimation(AvatarAnimation.WALK);
    iTween.ValueTo(gameObject, iTween.Hash("name",       "StartWalkToChairTween",
                                           "from",       0,
                                           "to",         1.0f,
                                           "easetype",   iTween.EaseType.linear,
                                           "onupdate",   "UpdatePathToChair",
                                           "onupdatetarget", this.gameObject,
                                           "time",       baseWalkTime * iTween.PathLength(this.pathList.ToArray()) * 0.01f + 0.5f,
                                           "oncomplete", "CompleteWalkToChair"));
  }

  private void UpdatePathToChair(float val) {
    tar  = iTween.PointOnPath(this.pathList.ToArray(), val);
    diff = this.tar - transform.localPosition;
    if ((diff.x > 0 && !isFlipped) || (diff.x < 0 && isFlipped)) {
      _TurnAvatar(!isFlipped);
    }

    // Matches UpdatePath except when the occupied cell holds the target chair. The tween is
    // stopped either way. While the avatar's y is still above the chair's y it returns without
    // sitting; otherwise it sits straight away.
    if (roomInitializer.GriddedItem(GetGridByPosition(tar)) != null) {
      iTween.StopByName(this.gameObject, "StartWalkToChairTween");
      if (roomInitializer.GriddedItem(GetGridByPosition(tar)) == this.targetChair) {
        //座る桝のy位置より小さい場合はそのまま（アバターの特定部位の座標を算出するよりコストが低い処理）
        Vector3 pos = transform.localPosition;
        if( pos.y > targetChair.transform.localPosition.y ){
          return;
        }
        CompleteWalkToChair();
        return;
      }
      StartCoroutine(WaitAndPlayAvatarAction());
      return;
    }

    this.currentGridPosition = GetGridByPosition(tar);
    tar.z = roomInitializer.GetPositionByGrid(this.currentGridPosition + Vector3.right + Vector3.up).z;
    transform.localPosition = tar;
  }

  /// <summary>
  /// チェアーへのウォーク行動の完了から次アクションへの連鎖関数.
  /// </summary>
  private void CompleteWalkToChair() {
    // CompleteWalkToChair is reached both from UpdatePathToChair and from the tween's oncomplete.
    // The sitDown guard keeps the avatar from sitting twice, and the active check protects the
    // StartCoroutine below.
    if (sitDown || !gameObject.activeSelf) return;

    // Keeps the approach cell so the sit move can slide from it and the snap below can be
    // animated.
    this.lastGrid = GetGridByPosition(transform.localPosition);
    // Snaps onto the chair's cell, shifted in grid z by Scale.z - 1. A chair with Scale.z 1 uses
    // its own cell, and Scale.z 2 adds one forward step.
    transform.localPosition = roomInitializer.GetPositionByGrid(this.targetChair.CurrentGridPosition + Vector3.forward * (targetChair.Scale.z - 1));

    // Faces the chair's direction, so an IsRight chair leaves the avatar flipped (turned right).
    if (targetChair.IsRight != this.isFlipped)
      _TurnAvatar(!isFlipped);

    StartCoroutine(SittngAndPlayAvatarAction());
    this.sitDown = true;
  }

  private IEnumerator SittngAndPlayAvatarAction() {
    avatarView.setPlayCount(1);
    // MoveFrom puts the avatar back at the approach cell and slides it to the chair position set
    // just before. The slide takes standUpDownAnimationDuration, alongside the one-pass SIT
    // animation.
    iTween.MoveFrom(gameObject, iTween.Hash(
      "islocal",  true,
      "position", roomInitializer.GetPositionByGrid(lastGrid),
      "time",    standUpDownAnimationDuration
    ));

    avatarView.PlayAnimation(AvatarAnimation.SIT);
    while (avatarView.SsSprite.IsPlaying()) {
      yield return new WaitForEndOfFrame();
    }

    avatarView.setPlayCount(0);
    avatarView.PlayAnimation(AvatarAnimation.SEAT);

    // Stays seated in the looping SEAT pose for 3 to 4 seconds (waitTime to waitTime + 1).
    yield return new WaitForSeconds(UnityEngine.Random.Range(waitTime, waitTime + 1.0f));
    StartSitUpChairSequence();
  }

  private void StartSitUpChairSequence() {
    // Cleared before standing so a pick made afterwards does not start another stand-up.
    this.sitDown = false;
    StartCoroutine(WaitStandUp());
  }

  private IEnumerator WaitStandUp() {
    avatarView.setPlayCount(1);
    avatarView.PlayAnimation(AvatarAnimation.STANDUP);

    // Steps onto the neighbour cell that matches the current facing: right when flipped, up
    // otherwise. Because the sit aligned the facing with IsRight, this is the chair's approach
    // cell.
    Vector3 targetPosition = roomInitializer.GetPositionByGrid(
      targetChair.CurrentGridPosition + (isFlipped ? Vector3.right : Vector3.up)
    );
    targetPosition.z = targetChair.transform.localPosition.z - 0.1f;    // 椅子の位置トより数ピクセル前に持ってきたい
    iTween.MoveTo(gameObject, iTween.Hash(
      "islocal",  true,
      "position", targetPosition,
      "time",     standUpDownAnimationDuration
    ));

    while (avatarView.SsSprite.IsPlaying()) {
      yield return new WaitForEndOfFrame();
    }

    // Once the one-pass STANDUP animation ends, looping is restored and the standard rest-and-pick
    // continues.
    avatarView.setPlayCount(0);
    avatarView.PlayAnimation(AvatarAnimation.STAND);
    StartCoroutine(WaitAndPlayAvatarAction());
  }

  /// <summary>
  /// ランダムアバターの動作を作成・開始する.
  /// </summary>
  public override void UpdateView() {
    // Does nothing while the object is inactive, while Play has not enabled updates, or while the
    // avatar's assets are still loading.
    if (!gameObject.activeSelf || !playOnUpdateView || avatarView.isLoading) {
      return;
    }

    // A null or empty bound value keeps the previous pattern, which starts as normal.
    string pattern = GetByPath(BindPath) as string;
    if (!String.IsNullOrEmpty(pattern)) {
      this.actionPattern = pattern;
    }
    acts.Clear();
    this.CreateActs();
    avatarGestureAnimations.Clear();
    // The gesture list depends only on the current pattern, so it is rebuilt on each update after
    // being cleared.
    this.CreateAvatarGestureAnimationList(this.actionPattern);
    avatarView.PlayAnimation(AvatarAnimation.STAND);

    // Collects every object tagged InteriorItem whose InteriorItem component reports a chair.
    GameObject[] items = GameObject.FindGameObjectsWithTag ("InteriorItem");
    foreach(GameObject item in items){
      InteriorItem interiorItem = item.GetComponent<InteriorItem>();
      if (interiorItem.IsChair){
        chairs.Add(item);
      }
    }
  }

  /// <summary>
  /// 実行させる動作を作成する.
  /// </summary>
  protected void CreateActs() {
    acts.Add (AvatarAct.RANDOM_MOVE);
    acts.Add (AvatarAct.GESTURE);
  }

  /// <summary>
  /// アバタージェスチャーのリストを作成する.
  /// </summary>
  protected void CreateAvatarGestureAnimationList(string actionPattern) {
    // An unknown pattern leaves the gesture list empty; StartGestureSequence then waits instead.
    if (actionPattern == AvatarRandomMoveView.ACTION_PATTERN_STAMINA_EMPTY) {
      // Each stamina pattern has its own gesture set, and LotAvatarGestureAnimation picks from it
      // uniformly.
      avatarGestureAnimations.Add(AvatarAnimation.SLEEPY);
      avatarGestureAnimations.Add(AvatarAnimation.BORED);
      avatarGestureAnimations.Add(AvatarAnimation.YAWN);
    } else if (actionPattern == AvatarRandomMoveView.ACTION_PATTERN_STAMINA_FULL) {
      avatarGestureAnimations.Add(AvatarAnimation.GYM);
      avatarGestureAnimations.Add(AvatarAnimation.DANCE);
    } else if (actionPattern == AvatarRandomMoveView.ACTION_PATTERN_NORMAL) {
      avatarGestureAnimations.Add(AvatarAnimation.THINK_NON);
      avatarGestureAnimations.Add(AvatarAnimation.SNEEZE);
      avatarGestureAnimations.Add(AvatarAnimation.FROLIC);
    }
  }

  /// <summary>
  /// ジェスチャーアニメーションがリストに含まれているか.
  /// </summary>
  /// <returns>`true`, if avatar gesture animation was hased, `false` otherwise.</returns>
  protected bool hasAvatarGestureAnimation() {
    return avatarGestureAnimations.Count > 0;
  }

  /// <summary>
  /// ジェスチャーアニメーションをリストから抽選します.
  /// </summary>
  /// <returns>AvatarAnimationのEnum.</returns>
  protected AvatarAnimation LotAvatarGestureAnimation() {
    // The integer Random.Range excludes its upper bound, so any index from 0 to Count - 1 can be
    // chosen. Callers check hasAvatarGestureAnimation first, since an empty list would have no
    // valid index.
    return avatarGestureAnimations[UnityEngine.Random.Range(0, avatarGestureAnimations.Count)];
  }

  /// <summary>
  /// アバター挨拶パターンを作成・開始する.
  /// </summary>
  public void Greet(bool isVisitor = false) {
    // The sprite flag is written first, then _TurnAvatar compares the value with isFlipped. A
    // visitor (true) turns right; the default turns left.
    avatarSprite.hFlip = isVisitor;
    _TurnAvatar(avatarSprite.hFlip);
    // The greeting one-shot is skipped while the avatar is still loading, but the facing is still
    // applied.
    if (!avatarView.isLoading) {
        avatarView.PlayOneShot(AvatarAnimation.FROLIC);
    }
  }

  /// <summary>
  /// アバターのアニメーションを再生する.
  /// </summary>
  /// <returns>The avatar animation.</returns>
  protected IEnumerator PlayAvatarAnimation(AvatarAnimation animation) {
    // Starts the animation and returns after 0.3 seconds; the animation keeps playing after the
    // coroutine ends.
    this.avatarView.PlayAnimation(animation);
    yield return new WaitForSeconds(0.3f);
  }

  /// <summary>
  /// 左右反転する.
  /// </summary>
  /// <param name="hFlip">If set to <c>true</c> h flip.</param>
  private void _TurnAvatar(bool hFlip) {
    // The view is only told to turn when the facing actually changes, so repeated calls with the
    // same value do nothing. isFlipped true means turned right.
    if (hFlip && !this.isFlipped)
      this.avatarView.TurnRight();
    else if (!hFlip && this.isFlipped)
      this.avatarView.TurnLeft();

    this.isFlipped = hFlip;
  }

  public void SetPositionByGrid(Vector3 gridPosition) {
    // Converts the grid cell through the room and shifts the result 2 units down in y. It also
    // records the cell so later same-cell checks work.
    transform.localPosition = roomInitializer.GetPositionByGrid(gridPosition) + new Vector3(0, -2, 0);
    this.currentGridPosition = gridPosition;
  }

  /// <summary>
  /// Maps a local position back to grid coordinates without rounding. For example, (64, -32) gives
  /// rawX 2 and rawY -1, which becomes 2; then gridX = (2 + 2) × 0.5 = 2 and gridY = 2 - 2 = 0,
  /// giving (2, 0). Likewise (0, -32) gives (1, 1).
  /// </summary>
  private Vector3 GetGridByPosition(Vector3 position) {
    float rawX = position.x / gridOffset;
    float rawY = position.y / gridOffset;
    rawY = -rawY * 2;

    float gridX = (rawX + rawY) * 0.5f;
    float gridY = rawY - gridX;
    return new Vector3(gridX, gridY, 0);
  }
}
