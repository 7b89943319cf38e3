/*
 * Edits the own user's profile text, favourite colour and favourite recipe, and shows the friend
 * code. OnLoad first asks the service whether the account is under examination, since that result
 * sets the frame size and the "IsExamination" binding. OnUpdateProfile checks all three fields,
 * collects every failure into one alert, and saves only when none failed. The server's NG-word and
 * emoji results then choose the alert text. On success the user model and bindings are updated,
 * and the alert's callback closes this dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Model;
using App.Service;
using App.View;
using App.View.Common;
using App.Util;
using App.Controller.My;
using Sy.Util;
using App.Controller.Common;


namespace App.Controller.Setting
{
    public class SettingProfileController : DialogController
    {
        [SerializeField]
        protected AlertDialogController alertDialog;

        [SerializeField]
        protected UIInputCustom inputProfile;

		[SerializeField]
		protected UIInputCustom inputLikeColor;

		[SerializeField]
		protected UIInputCustom inputLikeRecipe;
    
		[SerializeField]
		protected UISprite frame;
		[SerializeField]
		protected Vector3 FrameSize;
		[SerializeField]
		protected Vector3 FrameSizeExam;

		[SerializeField]
		protected UIGrid grid;

		private string alertSuccess;
        private string alertEmpty;
		private string alertLikeColorEmpty;
		private string alertLikeRecipeEmpty;
        private string alertLength;
		private string alertLikeColorLength;
		private string alertLikeRecipeLength;
        private string alertNGWord;
        private string alertInvite;
        private string alertEmoji;
        private string buttonInput;
        private string buttonClose;
        private bool updateProfileSuccess;

        private User user;
        /// <summary>
        /// Length limits apply to trimmed text: profile 4 to 60 characters, colour and recipe 2 to
        /// 20 each.
        /// </summary>
        private int maxLength = 60;
        private int minLength = 4;
		private int maxLikeColorLength = 20;
		private int minLikeColorLength = 2;
		private int maxLikeRecipeLength = 20;
		private int minLikeRecipeLength = 2;
		private SettingProfileService service = new SettingProfileService();

        [SerializeField]
        private DialogController MyStatusDialog;

        public override IEnumerator OnLoad(ControllerRequest request)
        {
			// Awaited first, because service.isExamination is read below for both the binding and
			// the frame layout.
			yield return StartCoroutine(service.RequestCheckExamination());

            user = Global.UserService.OwnUser;
            alertSuccess = Localization.instance.Get("SettingMenuScene_SettingProfileController_AlertSuccess");
            alertEmpty = Localization.instance.Get("SettingMenuScene_SettingProfileController_AlertEmpty");
			alertLikeColorEmpty = Localization.instance.Get("SettingMenuScene_SettingLikeColorController_AlertEmpty");
			alertLikeRecipeEmpty = Localization.instance.Get("SettingMenuScene_SettingLikeRecipeController_AlertEmpty");
			// The same localized template is filled with each field's own limits, e.g. "{0}" and
			// "{1}" become 4 and 60 for the profile.
			alertLength = string.Format(Localization.instance.Get("SettingMenuScene_SettingProfileController_AlertLength"), minLength, maxLength);
			alertLikeColorLength = string.Format(Localization.instance.Get("SettingMenuScene_SettingProfileController_AlertLength"), minLikeColorLength, maxLikeColorLength);
			alertLikeRecipeLength= string.Format(Localization.instance.Get("SettingMenuScene_SettingProfileController_AlertLength"), minLikeRecipeLength, maxLikeRecipeLength);
            alertNGWord = Localization.instance.Get("SettingMenuScene_SettingProfileController_AlertNGWord");
            alertInvite = Localization.instance.Get("SettingMenuScene_SettingProfileController_AlertInviteCode");
            alertEmoji = Localization.instance.Get("SettingMenuScene_SettingProfileController_AlertEmoji");
            buttonInput = Localization.instance.Get("Common_Button_Input");
            buttonClose = Localization.instance.Get("Common_Button_Close");

            dispatcher.Set("Nickname", user.nickname);
            dispatcher.Set("Profile", user.profile);
			dispatcher.Set("LikeColor", user.like_color);
			dispatcher.Set("LikeRecipe", user.like_recipe);
            dispatcher.Set("IsExamination", service.isExamination);
            dispatcher.Set("FriendCode", user.invite_code);
            // Starts true. It is set false only after a successful save.
            dispatcher.Set("CanUpdate", true);

            dispatcher.Notify();

			BoxCollider col = null;
			// A collider is resized only when the frame has one and it is a BoxCollider.
			if (frame != null && frame.collider is BoxCollider)
			{
				col = frame.collider as BoxCollider;
			}

			if (service.isExamination)
			{
				// Width and height take the truncated x and y, while the collider takes the whole
				// vector, z included.
				frame.width = (int)FrameSizeExam.x;
				frame.height = (int)FrameSizeExam.y;
				if (col != null)
				{
					col.size = FrameSizeExam;
				}
			}
			else
			{
				frame.width = (int)FrameSize.x;
				frame.height = (int)FrameSize.y;
				if (col != null)
				{
					col.size = FrameSize;
				}
			}
			if (grid != null)
			{
				// Repositions after the frame size changes, so the grid lays out against the new
				// size.
				grid.Reposition();
			}

            yield return 0;
        }

        private IEnumerator OnUpdateProfile()
        {
            string oldValue = (string)dispatcher.Get("Profile");
			// Reads the label text and trims it, so spaces at either end neither count toward
			// length nor get saved.
			string newValue = inputProfile.label.text.Trim();

			string oldValueLikeColor = (string)dispatcher.Get("LikeColor");
			string newValueLikeColor = inputLikeColor.label.text.Trim();

			string oldValueLikeRecipe = (string)dispatcher.Get("LikeRecipe");
			string newValueLikeRecipe = inputLikeRecipe.label.text.Trim();

            string alertText = string.Empty;
            string buttonText = buttonInput;
            updateProfileSuccess = false;

            // An empty field gets the empty message plus the length rule. A too-short or too-long
            // field gets only the rule, e.g. a 3-character profile fails since 3 is below 4.
            if (newValue.Length == 0)
            {
                alertText += alertEmpty + alertLength + "\n";
            }
            else if (newValue.Length < minLength || newValue.Length > maxLength)
            {
                alertText += alertLength + "\n";
            }

			// The messages append, so a dialog can list failures for all three fields, one per
			// line.
			if (newValueLikeColor.Length == 0)
			{
				alertText += alertLikeColorEmpty + alertLikeColorLength + "\n";
			}
			else if (newValueLikeColor.Length < minLikeColorLength || newValueLikeColor.Length > maxLikeColorLength)
			{
				alertText += alertLikeColorLength + "\n";
			}

			if (newValueLikeRecipe.Length == 0)
			{
				alertText += alertLikeRecipeEmpty + alertLikeRecipeLength + "\n";
			}
			else if (newValueLikeRecipe.Length < minLikeRecipeLength || newValueLikeRecipe.Length > maxLikeRecipeLength)
			{
				alertText += alertLikeRecipeLength + "\n";
			}

			// The server is contacted only when every local check passed.
			if (alertText == string.Empty) 
			{ 
				yield return StartCoroutine(
					service.SaveProfile(newValue, newValueLikeColor, newValueLikeRecipe)
					); 
				// If the request ended in a scene-change error, this routine stops without showing
				// any alert.
				if (Global.SceneManager.IsErrorChangeScene)
				{
					yield break;
				}
				// The NG-word result is checked before the emoji result, so only one of the two
				// messages is shown. The button keeps the input label in both cases.
				if (service.hasNgWord)
				{
                    alertText = alertNGWord;
                }
                else if (service.hasEmoji)
                {
                    alertText = alertEmoji;
                }
                else
                {
                    alertText = alertSuccess;
                    buttonText = buttonClose;
                    updateProfileSuccess = true;
                }
			}

            if(updateProfileSuccess)
            {
                user.profile = newValue;
                dispatcher.Set("Profile", newValue);
                user.like_color = newValueLikeColor;
                dispatcher.Set("LikeColor", newValueLikeColor);
                user.like_recipe = newValueLikeRecipe;
                dispatcher.Set("LikeRecipe", newValueLikeRecipe);
                // Sets CanUpdate false after a save so the update control can be disabled.
                dispatcher.Set("CanUpdate", false);
                dispatcher.Notify();
            }

            // Shown in every outcome. On success its callback closes this dialog through
            // UpdateProfileConfirmDialogCallback.
            yield return StartCoroutine(
                Global.SceneManager.InstantiateDialogModal(
                    alertDialog.gameObject,
                    ControllerRequest.Create("Text", alertText, "ButtonText", buttonText),
                    null, 
                    UpdateProfileConfirmDialogCallback
                )
            );
        }

        private void OnCopyFriendCode()
        {
            SyUtil.TextToClipBoard(user.invite_code);
            // Logs the copy under the invite action log after putting the code on the clipboard.
            App.Util.ActionLog.Invite.LogPost("copy");
        }

        public void UpdateProfileConfirmDialogCallback(DialogController controller)
        {
            if(updateProfileSuccess)
            {
                CloseDialog();
            }
        }

        public void CloseDialog()
        {
            // When this dialog sits under the My scene's root controller, the status dialog is
            // opened before this one closes.
            if (transform.root.GetComponent<My.MyController>() != null)
            {
                Global.SceneManager.InstantiateDialog(MyStatusDialog.gameObject);
            }
            Global.SceneManager.CloseDialog(this);
        }
    }
}
