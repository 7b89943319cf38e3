/*
 * Holds the three button groups of a story-cinema screen, for the start, playback and end phases.
 * It shows exactly one group at a time, or none. Awake builds a ButtonStatus for each of five
 * buttons and indexes them by BUTTON_KIND. Each per-button method looks up its kind there and
 * forwards to that ButtonStatus, so none of them work before Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

namespace App.View.StoryCinema
{
    public class ButtonsAreaView : CinemaViewBase
    {
        [SerializeField]
        protected GameObject StartButtons;
        [SerializeField]
        protected GameObject CinemaButtons;
        [SerializeField]
        protected GameObject EndButtons;

        public enum BUTTON_KIND
        {
            START_BUTTON = 1,
            NEXT_BUTTON = 2,
            OK_BUTTON = 3,
            REPLAY_BUTTON = 4,
            BACK_BUTTON = 5
        }

        Dictionary<BUTTON_KIND, ButtonStatus> buttonDict;

        public override void Awake()
        {
            // Start and back sit in StartButtons, next in CinemaButtons, and close and replay in
            // EndButtons. The third argument is the sprite that EnableButton restores.
            ButtonStatus _start_button = new ButtonStatus(StartButtons, "start_btn", "btn_green");
            ButtonStatus _next_button = new ButtonStatus(CinemaButtons, "next_btn", "btn_green");
            ButtonStatus _ok_button = new ButtonStatus(EndButtons, "close_btn", "btn_green");
            ButtonStatus _replay_button = new ButtonStatus(EndButtons, "replay_btn", "btn_blue");
            ButtonStatus _back_button = new ButtonStatus(StartButtons, "back_btn", "btn_red");

            // Any table left from an earlier Awake is emptied and replaced, so the five entries
            // are rebuilt from the current groups.
            if(null != buttonDict)
            {
                buttonDict.Clear();
                buttonDict = null;
            }
            buttonDict = new Dictionary<BUTTON_KIND, ButtonStatus>();
            buttonDict.Add(BUTTON_KIND.START_BUTTON, _start_button);
            buttonDict.Add(BUTTON_KIND.NEXT_BUTTON, _next_button);
            buttonDict.Add(BUTTON_KIND.OK_BUTTON, _ok_button);
            buttonDict.Add(BUTTON_KIND.REPLAY_BUTTON, _replay_button);
            buttonDict.Add(BUTTON_KIND.BACK_BUTTON, _back_button);
        }

        public ButtonStatus GetButtonStatus(BUTTON_KIND kind)
        {
            // A kind missing from the table throws KeyNotFoundException. Awake adds all five enum
            // values, so only a call made before Awake fails, on the null table.
            return buttonDict[kind];
        }

        public void SetButtonText(BUTTON_KIND kind, string text)
        {
            ButtonStatus _status = GetButtonStatus(kind);
            _status.SetText(text);
        }

        //ボタンを全て無効化する。
        public void disActivateAllButtons()
        {
            StartButtons.SetActive(false);
            CinemaButtons.SetActive(false);
            EndButtons.SetActive(false);
        }

        //スタートボタンを活性化する。
        public void ActivateStartButton()
        {
            // Each Activate method turns on one group and turns off the other two, so only one set
            // of buttons is visible.
            StartButtons.SetActive(true);
            CinemaButtons.SetActive(false);
            EndButtons.SetActive(false);
        }

        //次に進むボタンを活性化する。
        public void ActivateCinemaButton()
        {
            StartButtons.SetActive(false);
            CinemaButtons.SetActive(true);
            EndButtons.SetActive(false);
        }

        //end用のボタンを活性化する。
        public void ActivateEndButton()
        {
            StartButtons.SetActive(false);
            CinemaButtons.SetActive(false);
            EndButtons.SetActive(true);
        }

        public void InActivateAllButton()
        {
            // Hides all three groups, the same as disActivateAllButtons.
            StartButtons.SetActive(false);
            CinemaButtons.SetActive(false);
            EndButtons.SetActive(false);
        }

        public void VibrateButton(BUTTON_KIND kind)
        {
            ButtonStatus _status = GetButtonStatus(kind);
            _status.Vibrate();
        }

        public void StopVibration(BUTTON_KIND kind)
        {
            ButtonStatus _status = GetButtonStatus(kind);
            _status.stopVibration ();
        }

        public void DisableButton(BUTTON_KIND kind)
        {
            // Grays the sprite and stops the button's animation; DisableButtonSprite below changes
            // only the sprite.
            ButtonStatus _status = GetButtonStatus(kind);
            _status.DisableButton();
        }

        public void DisableButtonSprite(BUTTON_KIND kind)
        {
        	ButtonStatus _status = GetButtonStatus(kind);
            _status.DisableButtonSprite();
        }

        public void EnableButton(BUTTON_KIND kind)
        {
            ButtonStatus _status = GetButtonStatus(kind);
            _status.EnableButton();
        }
        
        public void DisableNexButton()
        {
        	// Shortcut for the next button; DisableStartButton below does the same for the start
        	// button.
        	DisableButton(BUTTON_KIND.NEXT_BUTTON);
        }
        
        public void DisableStartButton()
        {
            DisableButton(BUTTON_KIND.START_BUTTON);
        }
    }
}
