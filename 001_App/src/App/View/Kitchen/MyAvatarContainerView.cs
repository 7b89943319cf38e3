/*
 * Drives the player's own avatar in the kitchen. It shows speech lines for help results, carries
 * food into its HoldingFoodsView, and plays the serve sequence in which the avatar lifts the
 * stacked food and flies off to the right. During serving the holding view is reparented onto the
 * transform of the avatar sprite's "food" part, so the stack follows that part. Afterwards it is
 * put back under this object at (30, 50, 0). ResetHoldingFoodsView restores the same placement
 * without the animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.View.Common.Bind;
using App.Controller.Kitchen;
using Holoville.HOTween;

namespace App.View.Kitchen
{
    public class MyAvatarContainerView : AvatarContainerViewBase
    {
        [SerializeField]
        protected HoldingFoodsView holdingFoodsView;
        public float foodOffset = -20f;

        /// <summary>
        /// Looked up again on each ServeAnimation call and only used within it.
        /// </summary>
        SsSprite avatarSsSprite = null;
        SsPart avatarSsPart = null;

        public override void Awake()
        {
            base.Awake();
        }


        public override void Init()
        {
            base.Init();
        }

        public override void UpdateView()
        {
        }

        public override IEnumerator Appear()
        {
            yield return StartCoroutine(base.Appear());
        }

        public override IEnumerator Disappear()
        {
            // Hides the speech message before the base disappear animation runs.
            SetActiveMessage(false);
            yield return StartCoroutine(base.Disappear());
        }

        public void HelpMessage(string name)
        {
            // name is inserted into a fixed Japanese line saying that its finish went up.
            StartCoroutine(Speak(string.Format("{0}のできばえがアップしたよ！", name)));
        }

        public void HelpFailMessage(int remain)
        {
            // remain is formatted by StringHelper.Time2FormatString into a line saying how long
            // until help can be done again.
            StartCoroutine(Speak(string.Format("まだひとてまできないみたい。あと{0}後にできるよ。", global::Util.StringHelper.Time2FormatString( remain ))));
        }

        /// <summary>
        /// 自分自身の鍋にヘルプした時のアニメーション。
        /// </summary>
        public IEnumerator CarryTrayAnimation(GameObject target)
        {
            // Moves target over 0.6 s to foodOffset world units along up from the holding view,
            // which is 20 units below with the default of −20. On completion the target joins the
            // stack and is hidden.
            HOTween.To(target.transform, 0.6f,
                new TweenParms().Prop("position", this.holdingFoodsView.gameObject.transform.position + (Vector3.up * foodOffset) )
                    .Ease(EaseType.EaseOutExpo)
                    .OnComplete(() =>
                    {
                        this.holdingFoodsView.Add(target);
                        target.SetActive(false);
                    })
                );

            // Yields one frame only, so callers don't wait for the 0.6 s tween to end.
            yield return 0;
        }
        
        public IEnumerator ServeAnimation()
        {
            // 集める
            avatarView.PlayAnimation(AvatarAnimation.SERVE);
            avatarSsSprite = avatarView.GetComponent<SsSprite>();
            avatarSsPart = avatarSsSprite.GetPart("food");
            // CreateTransform gives a transform for the sprite's "food" part. Parenting the
            // holding view to it makes the stack follow that part as the SERVE animation moves it.
            Transform foodTransform = avatarSsPart.CreateTransform();

            // 持ち物たちを移動させる
            holdingFoodsView.transform.parent = foodTransform;
            // Local values are reset because the new parent has its own space: the stack sits
            // foodOffset along up from the part, at unit scale and with no rotation.
            holdingFoodsView.transform.localPosition = Vector3.up * foodOffset;
            holdingFoodsView.transform.localScale = Vector3.one;
            holdingFoodsView.transform.localRotation = Quaternion.identity;

            yield return new WaitForSeconds(0.3f); // バンザイした後ガッと持ち上げる

            // 音再生
            Sy.Util.SyAudio.PlaySE("SE_011");

            // 飛んでいく
            bool complete = false;
            // Slides this container to x = 720 over 0.9 s while keeping y. Held food is destroyed
            // when the tween completes.
            HOTween.To(transform, 0.9f,
                new TweenParms().Prop("localPosition", new Vector3(720, transform.localPosition.y, 0))
                    .Ease(EaseType.EaseInQuad)
                    .OnComplete(() =>
                    {
                        // 持ってる物を消す。
                        holdingFoodsView.CleanUp();
                        complete = true;
                    })
                );

            // Polls every frame until the tween's OnComplete sets complete.
            while (complete == false)
            {
                yield return 0;
            }

            // Puts the view back under this container at the same placement ResetHoldingFoodsView
            // uses; keep the two in step.
            holdingFoodsView.transform.parent = this.transform;
            holdingFoodsView.transform.localPosition = new Vector3(30, 50, 0);
            holdingFoodsView.transform.localScale = Vector3.one;

            // 元の姿勢に戻す
            avatarView.PlayAnimation(AvatarAnimation.STAND);
        }

        public void Frolic()
        {
            avatarView.PlayOneShot(AvatarAnimation.FROLIC, AvatarAnimation.STAND);
            Sy.Util.SyAudio.PlayCV("VC_001");
        }

        /// <summary>
        /// Destroys held food and puts the holding view back under this container at (30, 50, 0)
        /// and unit scale, matching the end of ServeAnimation.
        /// </summary>
        public void ResetHoldingFoodsView()
        {
            // 持ってる物を消す。
            holdingFoodsView.CleanUp();

            holdingFoodsView.transform.parent = this.transform;
            holdingFoodsView.transform.localPosition = new Vector3(30, 50, 0);
            holdingFoodsView.transform.localScale = Vector3.one;
        }
    }
}
