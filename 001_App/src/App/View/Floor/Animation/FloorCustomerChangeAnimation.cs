/*
 * Replaces the floor's friend customer by walking one avatar out, swapping its data and walking it
 * back in. The first 3-second tween walks the flipped sprite out; at its end it sets the new
 * avatar on the dispatcher and unflips the sprite. A zero-length tween then jumps it to the entry
 * point, and a second 3-second walk brings it to its spot, where the sprite animation is paused on
 * its first frame.
 */
using UnityEngine;
using Holoville.HOTween;

namespace App.View.Floor.Animation
{
    public class FloorCustomerChangeAnimation : FloorAnimation
    {
        private GameObject friendAvatar;
        private SsSprite _ss_sprite;
        private Dispatcher dispatcher;
        private App.Model.UserAvatar friend_avatar;
        public FloorCustomerChangeAnimation(GameObject friendAvatar
                                            , OnFinishEvent _onFinishEvent
                                            , Dispatcher dispatcher
                                            , App.Model.UserAvatar friend_avatar)
            : base(_onFinishEvent)
        {
            this.friendAvatar = friendAvatar;
            // The sprite must be on the avatar object; the hooks flip, play and pause it.
            this._ss_sprite = friendAvatar.GetComponent<SsSprite>();
            this.dispatcher = dispatcher;
            this.friend_avatar = friend_avatar;
        }
        public override void setUpTweensIntoSequence()
        {
            // Linear 3-second walk to (700, 700.5); its end triggers the data swap.
            sequence.Append
            (
                HOTween.To
                (
                    friendAvatar.transform, 3
                    , new TweenParms().Prop("localPosition", new Vector3(700, 700.5f, 0))
                                    .Ease(EaseType.Linear)
                                    .OnComplete(newCustomerComeIntoRestaurant)
                )
            );
            // Zero duration moves it at once to (700, 500.5) for the walk back in.
            sequence.Append
            (
                HOTween.To
                (
                    friendAvatar.transform, 0
                    , new TweenParms().Prop("localPosition", new Vector3(700, 500.5f, 0))
                )
            );
            // Linear 3-second walk to (220, 690), which ends the whole sequence at about 6
            // seconds.
            sequence.Append
            (
                HOTween.To
                (
                    friendAvatar.transform, 3
                    , new TweenParms().Prop("localPosition", new Vector3(220, 690, 0))
                                      .Ease(EaseType.Linear)
                                      .OnComplete(OnFinishComeIntoRestaurant)
                )
            );
        }
        private void newCustomerComeIntoRestaurant() {
            // Dispatcher listeners pick up the new avatar on Notify.
            dispatcher.Set("FriendAvatar", friend_avatar);
            dispatcher.Notify();
            _ss_sprite.hFlip = false;
        }
        private void OnFinishComeIntoRestaurant()
        {
            _ss_sprite.Pause();
            // Resets the frame to StartFrame so the idle pose is the first frame.
            _ss_sprite._animeFrame = _ss_sprite.StartFrame;
        }
        protected override void doBeforePlayAnimation()
        {
            // Flipped for the walk out and unflipped at the data swap.
            _ss_sprite.hFlip = true;
            _ss_sprite.Play();
        }
        protected override void doAfterPlayAnimation()
        {
        }
	}
}
