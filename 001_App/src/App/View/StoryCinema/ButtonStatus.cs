/*
 * Wraps one button found by name under a parent object and keeps its tween animation component,
 * background sprite and label, so callers can vibrate it, change its text, gray it out or restore
 * it. The constructor resolves the button child with its background and Label children and stores
 * the sprite name to restore. Disabling switches to the gray sprite, and enabling switches back to
 * the stored one.
 */
using App.View.Animation;
using App.View.Common;
using UnityEngine;

using App.Util;

namespace App.View.StoryCinema
{
    public class ButtonStatus
    {
        public const string SPRITE_NAME_DISABLE_BUTTON = "btn_gray";
        public const string SPRITE_NAME_GREEN_BUTTON = "btn_green";
        public const string SPRITE_NAME_RED_BUTTON = "btn_red";
        public const string SPRITE_NAME_BLUE_BUTTON = "btn_blue";
        public const string SPRITE_NAME_CINEMA_SKIP_BUTTON = "cinema_button_skip";
        public const string SPRITE_NAME_CINEMA_REPLAY_BUTTON = "conema_button_first";


        UISprite _backgroundSprite;
        PlayTweenAnimationExtend _animation;
        string _normaSpriteName;
        TextView _text;

        public ButtonStatus(GameObject button_object, string button_name, string __normaSpriteName)
        {
            // Each Find must succeed, because a missing button, background or Label child makes
            // the gameObject read throw.
            GameObject _animation_gameObject = button_object.transform.Find(button_name).gameObject;
            _animation = _animation_gameObject.GetComponent<PlayTweenAnimationExtend>();

            GameObject _background_gameObject = button_object.transform.Find(button_name + "/background").gameObject;
            _backgroundSprite = _background_gameObject.GetComponent<UISprite>();
            // Kept so that EnableButton can bring back the button's own sprite after a disable has
            // replaced it with the gray one.
            _normaSpriteName = __normaSpriteName;
            GameObject _text_gameObject = button_object.transform.Find(button_name + "/Label").gameObject;
            _text = _text_gameObject.GetComponent<TextView>();
        }

        public void SetText(string text)
        {
            _text.text = text;
        }

        void _unsetButtonAnimation(PlayTweenAnimation tween_animation)
        {
            _animation.enabled = false;
        }

        void _setButtonAnimation(PlayTweenAnimation tween_animation)
        {
            _animation.enabled = true;
        }

        public void Vibrate()
        {
            _animation.Vibrate(UIPartsAnimation.AnimationType.ButtonClick);
        }

        public void stopVibration()
        {
            _animation.StopVibration();
        }

        public void DisableButton()
        {
            // Turns off the animation component as well as graying the sprite, unlike
            // DisableButtonSprite.
            _unsetButtonAnimation(_animation);
            _backgroundSprite.spriteName = SPRITE_NAME_DISABLE_BUTTON;
        }

        public void EnableButton()
        {
            // Stops the running animation and turns the component off and on again before
            // restoring the sprite and starting vibration.
            _animation.Stop();
            _unsetButtonAnimation(_animation);
            _setButtonAnimation(_animation);
            _backgroundSprite.spriteName = _normaSpriteName;
            _animation.StartVibration();
        }

        public void DisableButtonSprite()
        {
            // Changes only the look. The animation component stays as it was, so any vibration can
            // go on.
            _backgroundSprite.spriteName = SPRITE_NAME_DISABLE_BUTTON;
        }
    }
}
