/*
 * Wraps a HOTween Sequence in a MonoBehaviour so a caller can set it, play it as a coroutine and
 * optionally wait for it, pause it or kill it, with overridable hooks before and after playback.
 * The instance methods share one sequence field: setUpSequence or FadeRoutine stores it, play
 * starts it only when HOTween does not report it as tweening, and KillAnimation clears it. The
 * static helpers build TweenParms, Tweeners and Sequences by property name ("alpha",
 * "localPosition", "localScale"), creating a new TweenParms whenever null is passed so calls can
 * be chained. FadeRoutine joins both halves by building a fade sequence and playing it to the end,
 * while stopAllTweens kills every tween HOTween manages, not only this component's.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

//Tween アニメーション
namespace App.Util.Animation
{
    /// <summary>
    /// Subclasses customise playback by overriding doBeforePlayAnimation and doAfterPlayAnimation,
    /// and can also reach the protected sequence field directly.
    /// </summary>
    public class TweenAnimation : MonoBehaviour
    {

        //アニメーションシーケンス
        protected Sequence sequence;

        public TweenAnimation(){
        }


        //アニメーション終了判定
        public bool isFinished()
        {

            //nullだった場合は常にtrue
            if (sequence == null)
            {
                // Finished is reported when there is no sequence, which is also the state after
                // KillAnimation, or, below, when the sequence is paused, so pauseAnimation also
                // ends play's wait loop.
                return true;
            }

            //アニメーションポーズをフラグを返す
            return sequence.isPaused;

        }

        //アニメーションポーズ判定
        public bool isPaused()
        {

            //nullだった場合は常にfalse
            if (sequence == null)
            {
                // A missing sequence reads as not paused here but as finished in isFinished; with
                // a sequence present both methods return the same flag.
                return false;
            }

            //アニメーションポーズをフラグを返す
            return sequence.isPaused;

        }

        //初期化
        private void Start()
        {
            //null判定
            if (sequence == null)
            {
                //アニメーションシーケンス生成
                sequence = new Sequence();
            }
        }


        /// <summary>
        /// アニメーションを開始する
        /// </summary>
        /// <param name="waitFlg">終了を待つかどうか</param>
        /// <returns>なし</returns>
        public IEnumerator play(bool waitFlg = true)
        {

            //sequenceがnullではなく再生中でなければ再生する
            if (sequence != null && !Holoville.HOTween.HOTween.IsTweening(sequence))
            {



                if (!doBeforePlayAnimation())
                {
                    yield return 0;
                }

                // Playback starts only after the pre-play hook has run, so a subclass can adjust
                // the sequence there first.
                playAnimation();

                //waitFlgがtrueなら終了を待つ
                if (waitFlg)
                {

                    // アニメーション終了を監視
                    while (!isFinished())
                    {
                        // Polling once a second means play notices completion, and runs
                        // doAfterPlayAnimation, up to a second late; e.g. a 0.3 s fade still holds
                        // the coroutine for about 1 s.
                        yield return new WaitForSeconds(1);
                    }

                }


                // With waitFlg true this runs after the wait loop, but with waitFlg false it runs
                // right after Play, so the hook cannot assume the animation has ended.
                doAfterPlayAnimation();

            }

        }
        
        /// <summary>
        /// アニメーションを開始する
        /// </summary>
        private void playAnimation()
        {
            //sequenceがnullではなければ再生する
            if (sequence != null)
            {
                // play only reaches here when HOTween reports that the sequence is not tweening.
                sequence.Play();
            }
        }

        /// <summary>
        /// Pre-play hook for subclasses; the base version does nothing and returns true.
        /// </summary>
        protected virtual bool doBeforePlayAnimation(){

            return true;
        }

        /// <summary>
        /// Post-play hook for subclasses, empty in the base class.
        /// </summary>
        protected virtual void doAfterPlayAnimation(){
        }

        /// <summary>
        /// アニメーションを一時停止する
        /// </summary>
        /// <returns>なし</returns>
        public void pauseAnimation()
        {
            //sequenceがnullではなければ一時停止する
            if (sequence != null)
            {
                // Because isFinished counts a paused sequence as finished, pausing also releases a
                // play coroutine that is waiting on it.
                sequence.Pause();
            }
        }

        /// <summary>
        /// アニメーションを強制的に終了させる
        /// </summary>
        public void KillAnimation()
        {
            //sequenceがnullではなければ削除する
            if (sequence != null)
            {
                // Kill removes the sequence from HOTween before the reference is dropped below.
                Holoville.HOTween.HOTween.Kill(sequence);
            }

            // Cleared even when already null; afterwards play does nothing and isFinished returns
            // true until setUpSequence supplies a new sequence.
            sequence = null;
        }

        /// <summary>
        /// HOTweenを使ったシーケンスをセットする
        /// </summary>
        /// <param name="シーケンス">シーケンス</param>
        /// <returns>なし</returns>
        public void setUpSequence(Sequence sequence)
        {
            // Only the reference is replaced; this method does not pause or kill the previously
            // stored sequence.
            this.sequence = sequence;
        }


        /// <summary>
        /// HOTween用Tweenerパラメータを生成する
        /// </summary>
        /// <param name="パラメータ">パラメータ</param>
        /// <param name="プロパティ">プロパティ"alpha"または"localPosition"または"localScale"</param>
        /// <param name="値">値</param>
        /// <param name="イージングタイプ">イージングタイプ</param>
        /// <param name="コールバック">コールバック</param>
        /// <returns>HOTween用Tweenerパラメータ</returns>
        public static TweenParms createTweenParams<T_V>(TweenParms parms, string name, T_V val, EaseType ease_type, Callback callback)
        {


            // Passing null starts a fresh TweenParms; passing an existing one adds to it, so
            // several properties can be chained onto one set of parameters.
            if (parms == null)
            {
                parms = new TweenParms();
            }

            // HOTween looks the property up by name on the tween target, so name must match a
            // member of that target, e.g. "alpha" for a fade.
            parms.Prop(name, val).Ease(ease_type);

            // OnComplete is set only for a non-null callback, so a null callback leaves any
            // completion handler already on parms as it was.
            if (callback != null)
            {
                parms.OnComplete(() =>
                {
                    if (callback != null)
                    {
                        callback();
                    }
                });
            }

            return parms;

        }

        /// <summary>
        /// HOTween用Tweenerパラメータを生成する
        /// </summary>
        /// <param name="パラメータ">パラメータ</param>
        /// <param name="プロパティ">プロパティ"alpha"または"localPosition"または"localScale"</param>
        /// <param name="値">値</param>
        /// <returns>HOTween用Tweenerパラメータ</returns>
        public static TweenParms createTweenParamsProp<T_V>(TweenParms parms, string name, T_V val)
        {


            // Like createTweenParams but adds only the property, leaving easing and completion to
            // setEaseType and setCallback.
            if (parms == null)
            {
                parms = new TweenParms();
            }

            parms.Prop(name, val);

            return parms;


        }


        /// <summary>
        /// HOTween用Tweenerを生成する
        /// </summary>
        /// <param name="ターゲットオブジェクト">ターゲットオブジェクト</param>
        /// <param name="時間">時間</param>
        /// <param name="パラメータ">パラメータ</param>
        /// <returns>HOTween用Tweenerパラメータ</returns>
        public static Tweener createToTweener(UnityEngine.Object target, float duration, TweenParms parms)
        {

            // createToSequence and getFadeTweener both build on HOTween.To with the given target,
            // duration in seconds and parameters.
            return HOTween.To(target, duration, parms);

        }

        /// <summary>
        /// HOTween用Sequenceを生成する
        /// </summary>
        /// <param name="ターゲットオブジェクト">ターゲットオブジェクト</param>
        /// <param name="時間">時間</param>
        /// <param name="パラメータ">パラメータ</param>
        /// <returns>HOTween用Sequenceパラメータ</returns>
        public static Sequence createToSequence(UnityEngine.Object target, float duration, TweenParms parms)
        {
            var tweener = createToTweener(target, duration, parms);

            // The new sequence holds just this one tweener, so its length equals duration; e.g.
            // duration 0.5 gives a 0.5 s sequence.
            var seq = new Sequence();

            seq.Append(tweener);

            return seq;

        }

        /// <summary>
        /// HOTween用のアルファTweenerパラメータを作成する
        /// </summary>
        /// <param name="パラメータ">パラメータ</param>
        /// <param name="アルファ">アルファ</param>
        /// <returns>HOTween用のアルファTweenerパラメータ</returns>
        public static TweenParms createAlphaProp(TweenParms parms, float val)
        {
            //パラメータを作る
            parms = createTweenParamsProp<float>(parms, "alpha", val);

            return parms;
        }
        /// <summary>
        /// HOTween用の移動Tweenerパラメータを作成する
        /// </summary>
        /// <param name="パラメータ">パラメータ</param>
        /// <param name="移動">移動</param>
        /// <returns>HOTween用の移動Tweenerパラメータ</returns>
        public static TweenParms createMoveProp(TweenParms parms, Vector3 val)
        {
            //パラメータを作る
            parms = createTweenParamsProp<Vector3>(parms, "localPosition", val);

            return parms;
        }

        /// <summary>
        /// HOTween用のスケールTweenerパラメータを作成する
        /// </summary>
        /// <param name="パラメータ">パラメータ</param>
        /// <param name="スケール">スケール</param>
        /// <returns>HOTween用のスケールTweenerパラメータ</returns>
        public static TweenParms createScaleProp(TweenParms parms, Vector3 val)
        {
            //パラメータを作る
            parms = createTweenParamsProp<Vector3>(parms, "localScale", val);

            return parms;
        }

        /// <summary>
        /// HOTween用のイージングをセットする
        /// </summary>
        /// <param name="パラメータ">パラメータ</param>
        /// <param name="イージングタイプ">イージングタイプ</param>
        /// <returns>HOTween用のTweenerパラメータ</returns>
        public static TweenParms setEaseType(TweenParms parms, EaseType ease_type)
        {

            //null判定
            if (parms == null)
            {
                //パラメータを作る
                parms = new TweenParms();
            }

            //パラメータを作る
            parms.Ease(ease_type);

            return parms;

        }

        /// <summary>
        /// HOTween用のパラメータにコールバックをセットする
        /// </summary>
        /// <param name="パラメータ">パラメータ</param>
        /// <param name="コールバック">コールバック</param>
        /// <returns>HOTween用のTweenerパラメータ</returns>
        public static TweenParms setCallback(TweenParms parms, Callback callback)
        {

            //null判定
            if (parms == null)
            {
                //パラメータを作る
                parms = new TweenParms();
            }

            // Unlike createTweenParams, OnComplete is registered even when callback is null; the
            // wrapper checks for null only when the tween completes.
            parms.OnComplete(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            });

            return parms;

        }

        /// <summary>
        /// uiImageなどを対象にフェードアルファ用のTweenParamsを生成する
        /// </summary>
        /// <param name="パラメータ">パラメータ</param>
        /// <param name="アルファ">アルファ</param>
        /// <param name="イージングタイプ">イージングタイプ</param>
        /// <param name="コールバック">コールバック</param>
        /// <returns>uiImageなどを対象にフェードアルファ用のTweenParams</returns>
        public static TweenParms createAlphaParams(TweenParms parms, float val, EaseType ease_type = EaseType.Linear, Callback callback = null)
        {


            //パラメータを作る
            parms = createTweenParams<float>(parms, "alpha", val, ease_type, callback);

            // The result holds alpha, easing and the optional callback together; with the
            // defaults, createAlphaParams(null, 0f) yields a linear fade to alpha 0 with no
            // completion handler.
            return parms;

        }

        /// <summary>
        /// uiImageなどを対象に移動用のTweenParamsを生成する
        /// </summary>
        /// <param name="パラメータ">パラメータ</param>
        /// <param name="移動">移動</param>
        /// <param name="イージングタイプ">イージングタイプ</param>
        /// <param name="コールバック">コールバック</param>
        /// <returns>uiImageなどを対象に移動用のTweenParams</returns>
        public static TweenParms createMoveParams(TweenParms parms, Vector3 val, EaseType ease_type = EaseType.Linear, Callback callback = null)
        {


            //パラメータを作る
            parms = createTweenParams<Vector3>(parms, "localPosition", val, ease_type, callback);

            return parms;

        }

        /// <summary>
        /// uiImageなどを対象にスケール用のTweenParamsを生成する
        /// </summary>
        /// <param name="パラメータ">パラメータ</param>
        /// <param name="スケール">スケール</param>
        /// <param name="イージングタイプ">イージングタイプ</param>
        /// <param name="コールバック">コールバック</param>
        /// <returns>uiImageなどを対象にスケール用のTweenParams</returns>
        public static TweenParms createScaleParams(TweenParms parms, Vector3 val, EaseType ease_type, Callback callback)
        {


            //パラメータを作る
            parms = createTweenParams<Vector3>(parms, "localScale", val, ease_type, callback);

            // createScaleParams has no defaults, so ease_type and callback must always be passed,
            // with null accepted for callback.
            return parms;

        }

        /// <summary>
        /// HOTween用のフェード用Sequenceを作る
        /// </summary>
        /// <param name="ターゲットオブジェクト">ターゲットオブジェクト</param>
        /// <param name="時間">アニメーション時間</param>
        /// <param name="アルファ">アルファ</param>
        /// <param name="イージングタイプ">イージングタイプ</param>
        /// <param name="コールバック">コールバック</param>
        /// <returns>HOTween用のフェード用Sequence</returns>
        public static Sequence getFadeSequence(UnityEngine.Object target, float duration, float alpha, EaseType ease_type = EaseType.Linear, Callback callback = null)
        {

            var sequence = new Sequence();    //アニメーションシーケンスを作る

            // The fade tweener alone makes up the sequence, so the callback fires when the fade
            // ends.
            sequence.Append(getFadeTweener(target, duration, alpha, ease_type, callback)); //HOTween用のフェード用Tweenerを作る

            return sequence;   //アニメーションシーケンスを返す

        }

        /// <summary>
        /// HOTween用のフェード用Tweenerを作る
        /// </summary>
        /// <param name="ターゲットオブジェクト">ターゲットオブジェクト</param>
        /// <param name="時間">アニメーション時間</param>
        /// <param name="アルファ">アルファ</param>
        /// <param name="イージングタイプ">イージングタイプ</param>
        /// <param name="コールバック">コールバック</param>
        /// <returns>HOTween用のフェード用Tweener</returns>
        public static Tweener getFadeTweener(UnityEngine.Object target, float duration, float alpha, EaseType ease_type, Callback callback)
        {

            // Parameters are built from null on each call, so no TweenParms is shared between
            // fades.
            var tweener = HOTween.To(target, duration, createAlphaParams(null, alpha, ease_type, callback));    //HOTween用のフェード用Tweenerを作る

            return tweener;     //HOTween用のフェード用Tweenerを返す
        }

        /// <summary>
        /// フェードコルーチン
        /// </summary>
        /// <param name="ターゲットオブジェクト">ターゲットオブジェクト</param>
        /// <param name="時間">アニメーション時間</param>
        /// <param name="アルファ">アルファ</param>
        /// <param name="イージングタイプ">イージングタイプ</param>
        /// <param name="コールバック">コールバック</param>
        public IEnumerator FadeRoutine(UnityEngine.Object target, float duration, float alpha, EaseType ease_type, Callback callback)
        {

            //シーケンスを作る
            var sequence = getFadeSequence(target, duration, alpha, ease_type, callback);

            //アニメーション Sequence を再生セットする
            setUpSequence(sequence);

            //アニメーションを再生する
            yield return base.StartCoroutine(play());
        }

        /// <summary>
        /// TweenParmsとSequenceをすべて削除する
        /// </summary>
        public static void stopAllTweens()
        {

            //すべてのTweenを削除する
            HOTween.Kill();

        }


    }
}
