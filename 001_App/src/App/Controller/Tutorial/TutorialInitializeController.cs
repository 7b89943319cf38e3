/*
 * Drives the first tutorial panels: profile input, interior choice, and gender and avatar setup.
 * OnLoad runs the base load, builds a closet from the default avatar, hides the invite field in
 * examination mode, and Init loads the tutorial avatar data before the base Init. Thumbnail clicks
 * parse an id, raise the matching event, store the id and put the matching items on the closet,
 * then DressUp renders the preview avatar. Each save button is a coroutine guarded by
 * isTranslatePanel: it validates, sends to the service, and on success fades to the next panel.
 * Finish loads nextScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sy.Util;
using App.Util;
using App.Util.Avatar;
using App.View;
using App.View.Common;
using App.View.Common.Bind;
using App.View.Tutorial;
using App.Service;
using App.Model;
using App.Model.ItemBox;

using App.Util.Download;

namespace App.Controller.Tutorial
{
	public class TutorialInitializeController : TutorialControllerBase
	{
		[SerializeField] protected GameObject headerObject;
		[SerializeField] protected TextView titleLabel;
		[SerializeField] protected GameObject backButton;
		
		[SerializeField] protected UILabel nicknameLabel;
		[SerializeField] protected UILabel inviteCodeLabel;
		
		/// <summary>
		/// SettingPanel reads the entry at sequence - 1 to set the header title and whether the
		/// back button shows.
		/// </summary>
		[SerializeField] protected TitleData[] titles;
		/// <summary>
		/// Entries are matched by their sequence's integer value to pick the progress view to focus
		/// on 4-inch displays.
		/// </summary>
		[SerializeField] protected ProgressData[] progresses;
		
		[SerializeField] protected TutorialErrorDialogController errorDialog;
		[SerializeField] protected TutorialConfirmDialogController confirmDialog;
		
		[SerializeField] protected string nextScene = "My";
		/// <summary>
		/// Longest trimmed nickname accepted; one character more gives NICKNAME_OVER.
		/// </summary>
		[SerializeField] protected int NicknameMaxSleshold = 10;
		/// <summary>
		/// Seconds for each half of a mask fade: covering, then uncovering.
		/// </summary>
		[SerializeField] protected float flashDulation = 0.5f;
		
		[SerializeField] protected ClosetAvatarView closetAvatar;
		[SerializeField] protected MyAvatarView myAvatar;
		
		/// <summary>
		/// Face, hair and outfit ids that SetGenderAvatar puts in place whenever a new gender is
		/// picked.
		/// </summary>
		[SerializeField] protected int femaleDefaultFaceId;
		[SerializeField] protected int femaleDefaultHairId;
		[SerializeField] protected int femaleDefaultCordeId;
		[SerializeField] protected int maleDefaultFaceId;
		[SerializeField] protected int maleDefaultHairId;
		[SerializeField] protected int maleDefaultCordeId;
		
		[SerializeField] protected ProgressBarManager progressBarManager;
		
		protected App.Util.Avatar.Closet closet;
		
		private int avatarTypeId;
		private int hairTypeId;
		private int cordeTypeId;
		private int interiorTypeId;
		
		/// <summary>
		/// -1 means no gender picked yet; GetGender maps every value other than 0 to "male",
		/// including -1.
		/// </summary>
		private int genderId = -1;
		
		/// <summary>
		/// Its length, 11, is the panel count returned by GetPanelCount.
		/// </summary>
		private TUTORIAL_SEQUENCE[] showTutorials = new TUTORIAL_SEQUENCE[]
		{
			TUTORIAL_SEQUENCE.POST,
			TUTORIAL_SEQUENCE.LETTER,
			
			TUTORIAL_SEQUENCE.INPUT_PROFILE,
			
			TUTORIAL_SEQUENCE.OPEN_LETTER,
			
			TUTORIAL_SEQUENCE.SETTING_INTERIOR,
			
			TUTORIAL_SEQUENCE.SETTING_GENDER,
			TUTORIAL_SEQUENCE.SETTING_BASE_AVATAR,
			TUTORIAL_SEQUENCE.SETTING_HAIR,
			TUTORIAL_SEQUENCE.SETTING_CORDE,
			TUTORIAL_SEQUENCE.APPLOVE_AVATAR,
			
			TUTORIAL_SEQUENCE.PICTURE,
		};
		
		/// <summary>
		/// Localized placeholder texts; input equal to them counts as empty.
		/// </summary>
		private string defaultNicknameString;
		private string defaultInvitecodeString;
		
		private TutorialInput input;
		
		protected TutorialAvatar avatars;
		
		/// <summary>
		/// Set by the onError callback during the profile save and checked once that request
		/// finishes.
		/// </summary>
		private bool error;
		
		/// <summary>
		/// Each event is raised with the clicked id before the id is stored or the avatar changes.
		/// </summary>
		public delegate void OnCheck ( int id );
		
		public event OnCheck onGenderCheck;
		
		public event OnCheck onAvatarCheck;
		public event OnCheck onHairCheck;
		
		public event OnCheck onInteriorCheck;
		
		public event OnCheck onCordeCheck;
		
		/// <summary>
		/// Keeps FadeToNext from running twice at the same time.
		/// </summary>
		private bool isFading;
		
		/// <summary>
		/// True only when the header and back button both exist and are both active.
		/// </summary>
		public bool CanBack
		{
			get
			{
				return headerObject != null && headerObject.activeSelf && backButton != null && backButton.activeSelf;
			}
		}
		
		public override IEnumerator OnLoad ( ControllerRequest request )
		{
			yield return StartCoroutine ( base.OnLoad ( request ) );
			
			// Bit mask with only the NGUI layer set.
			mask = 1 << LayerMask.NameToLayer ( "NGUI" );
			
			defaultNicknameString = Localization.instance.Get ( "Tutorial_Initialize_Inputform_Textarea1" );
			defaultInvitecodeString = Localization.instance.Get ( "Tutorial_Initialize_Inputform_Textarea2" );
			
			HideCamera ();
			
			// The closet starts from the default avatar; later thumbnail clicks change items on
			// it.
			closet = new App.Util.Avatar.Closet ( new UserAvatar().GetDefault() );
			
			CheckExaminationMode ();
			
			// The preview avatar stays hidden until DressUp's callback activates it.
			closetAvatar.gameObject.SetActive ( false );
			dispatcher.Notify ();
			
			yield return StartCoroutine ( Init () );
			
			ShowCamera ();
			
			// After the load animation, the background file list is requested in a separate
			// coroutine that is not awaited.
			loadAnimationCompleted = new AnimationComplete ( OnAnimationCompleted );
		}
		
		protected IEnumerator OnAnimationCompleted ()
		{
			StartCoroutine ( TutorialService.RequestBackgroundFileList () );
			yield break;
		}
		
		public override IEnumerator OnUnload ()
		{
			// The stamp picker is torn down before the base unload runs.
			Sy.StampPicker.Instance.Teardown();
			
			return base.OnUnload ();
		}
		
		protected void CheckExaminationMode ()
		{
			if ( !Sy.SyServerConfig.IsExamination )
			{
				return;
			}
			
			dispatcher.Set ( "HideInvite", true );
		}
		
		public string GetGender ()
		{
			return genderId == 0 ? "female" : "male";
		}
		
		protected override IEnumerator Init ()
		{
			input = new TutorialInput ();
			titleLabel.text = Localization.instance.Get ( titles[sequence].label );
			
			yield return StartCoroutine ( service.RequestLoadAvatar () );
			
			// If the avatar request caused an error scene change, the base Init is skipped.
			if ( Global.SceneManager.IsErrorChangeScene )
			{
				yield break;
			}

			avatars = service.tutorialAvatar;

			yield return StartCoroutine ( base.Init () );
		}
		
		protected override int GetPanelCount()
		{
			return showTutorials.Length;
		}
		
		protected override int GetFirstSequence()
		{
			string progress = Global.UserService.OwnUser.tutorial_step;
			// The checks run from the furthest step down, so the first match wins; the results are
			// 1-based sequences, with 11 being the last of the showTutorials entries.
			if ( Model.Tutorial.TutorialProgress.Page ( progress ) >= Model.Tutorial.TutorialProgress.Page ( "avatar" ) )
			{
				return 11;
			}
			if ( Model.Tutorial.TutorialProgress.Page ( progress ) >= Model.Tutorial.TutorialProgress.Page ( "interior" ) )
			{
				return 6;
			}
			if ( Model.Tutorial.TutorialProgress.Page ( progress ) >= Model.Tutorial.TutorialProgress.Page ( "input" ) )
			{
				return 4;
			}

			return 1;
		}
		
		protected override void SettingPanel ( int sequence )
		{
			int index = sequence - 1;
			
			// The header shows only for an entry with a non-empty label; otherwise it is hidden.
			if ( titles[index] != null && titles[index].label != string.Empty )
			{
				headerObject.SetActive ( true );
				titleLabel.text = Localization.instance.Get ( titles[index].label );
				backButton.SetActive ( titles[index].canBack );
			} else {
				headerObject.SetActive ( false );
			}

			bool isActiveProgress = false;
			// The progress bar shows only on 4-inch displays and only for a panel listed in
			// progresses; in all other cases it is hidden.
			if ( Util.Util.Is4InchDisplay () )
			{
				foreach ( ProgressData data in progresses )
				{
					if ( sequence == ( int ) data.sequence )
					{
						progressBarManager.Focus ( data.targetView );
						isActiveProgress = true;
						break;
					}
				}
			}
			
			progressBarManager.gameObject.SetActive ( isActiveProgress );
			
			base.SettingPanel ( sequence );
		}
		
		protected override IEnumerator Finish ()
		{
			Global.SceneManager.LoadScene ( nextScene );
			yield break;
		}
		
		public void OnClickGenderThum ( string arg )
		{
			// int.Parse throws on an argument that is not a number.
			var id = int.Parse ( arg );
			CheckGenderThum ( id );
		}
		
		public void OnClickAvatarThum ( string arg )
		{
			var id = int.Parse ( arg );
			
			CheckAvatarThum ( id );
		}
		
		public void OnClickHairThum ( string arg )
		{
			var id = int.Parse ( arg );
			
			CheckHairThum ( id );
		}
		
		public void OnClickCordeThum ( string arg )
		{
			CheckCordeThum ( int.Parse ( arg ) );
		}
		
		public void OnClickInteriorThum ( string arg )
		{
			var id = int.Parse ( arg );
			
			CheckInteriorThum ( id );
		}
		
		public void CheckGenderThum ( int id )
		{
			input.gender = GetGender ();
			
			// Clicking the selected gender again does nothing more; a new gender resets face, hair
			// and outfit to that gender's defaults and dresses that gender's base items.
			if ( genderId != id )
			{
				genderId = id;
				SetGenderAvatar ( genderId );
				
				if ( onGenderCheck != null )
				{
					onGenderCheck ( id );
				}
			}
		}
		
		private void SetGenderAvatar ( int gender )
		{
			IBoxItem[] items;
			// Reads the genderId field rather than the parameter; the caller has just set both to
			// the same value.
			var isMale = genderId != 0;
			
			items = isMale ? avatars.male_avatar : avatars.female_avatar;
			
			avatarTypeId = isMale ? maleDefaultFaceId  : femaleDefaultFaceId;
			hairTypeId   = isMale ? maleDefaultHairId  : femaleDefaultHairId;
			cordeTypeId  = isMale ? maleDefaultCordeId : femaleDefaultCordeId;
			
			ReplaceAvatar ( items );
		}
		
		public void CheckHairThum ( int id )
		{
			if ( onHairCheck != null )
			{
				onHairCheck ( id );
			}
			
			// The id is stored even when no avatar data is loaded, so a later save still sends it.
			hairTypeId = id;
			
			if ( avatars == null || avatars.hair_avatars == null )
			{
				return;
			}
			
			// The id is used directly as an index into hair_avatars.
			ReplaceAvatar ( avatars.hair_avatars[id].avatar );
		}
		
		public void CheckAvatarThum ( int id )
		{
			if ( onAvatarCheck != null )
			{
				onAvatarCheck ( id );
			}
			
			avatarTypeId = id;
			
			if ( avatars == null || avatars.face_avatars == null )
			{
				return;
			}
			
			ReplaceAvatar ( avatars.face_avatars[id].avatar );
		}
		
		public void CheckCordeThum ( int id )
		{
			if ( onCordeCheck != null )
			{
				onCordeCheck ( id );
			}
			
			cordeTypeId = id;
			
			if ( avatars == null || avatars.dress_avatars == null )
			{
				return;
			}
			
			ReplaceAvatar ( avatars.dress_avatars[id].avatar );
		}
		
		protected void ReplaceAvatar ( IBoxItem[] items )
		{
			if ( items == null )
			{
				return;
			}
			
			foreach ( IBoxItem item in items )
			{
				// Each item is put on by its type and item id as strings; DressUp then renders
				// once for all of them.
				closet.Puton ( item.type.ToString(), item.item_id.ToString () );
			}
			
			DressUp ();
		}
		
		public void CheckInteriorThum ( int id )
		{
			if ( onInteriorCheck != null )
			{
				onInteriorCheck ( id );
			}
			
			interiorTypeId = id;
			
			// The panel at index 4 must be an InteriorSetupView; otherwise the cast gives null and
			// Select throws.
			InteriorSetupView view = panelList[4] as InteriorSetupView;
			view.Select ( id );
		}
		
		public int GetGenderId ()
		{
			return genderId;
		}
		
		public int GetAvatarTypeId ()
		{
			return avatarTypeId;
		}
		
		public int GetHairTypeId ()
		{
			return hairTypeId;
		}
		
		public int GetInteriorTypeId ()
		{
			return interiorTypeId;
		}
		
		public int GetCordeTypeId ()
		{
			return cordeTypeId;
		}
		
		public string GetInputNickname ()
		{
			return nicknameLabel.text;
		}
		
		public string GetInputInvitecode ()
		{
			return inviteCodeLabel.text;
		}
		
		public void DressUp ()
		{
			// The callback is replaced, not added to, so repeated calls do not stack handlers.
			closetAvatar._onDressUpDone = ( AvatarViewBase view ) =>
			{
				view.gameObject.SetActive ( true );
				view.renderer.enabled = true;
			};
			closetAvatar.DressupAvatar( closet.FittingAvatar );
		}
		
		/// <summary>
		/// Every failure path calls OnNextFail and clears isTranslatePanel, so the button works
		/// again after an error.
		/// </summary>
		public IEnumerator OnClickProfileSaveButton ()
		{
			if ( isTranslatePanel )
			{
				yield break;
			}
			isTranslatePanel = true;
			
			OnNext ();
			
			string nickname = nicknameLabel.text.Trim ();
			
			// Trimmed input equal to the placeholder, or left empty, gives NICKNAME_NOINPUT.
			if ( nickname == defaultNicknameString ||
				nickname.Length == 0 )
			{
				yield return StartCoroutine ( CallErrorDialog ( TutorialErrorType.NICKNAME_NOINPUT ) );
				
				OnNextFail ();
				isTranslatePanel = false;
				yield break;
			}
			
			// Example: with a limit of 10, an 11-character nickname is rejected and one of 10
			// characters passes.
			if ( nickname.Length > NicknameMaxSleshold )
			{
				yield return StartCoroutine ( CallErrorDialog ( TutorialErrorType.NICKNAME_OVER ) );
				
				OnNextFail ();
				isTranslatePanel = false;
				yield break;
			}
			
			yield return StartCoroutine (
				Global.SceneManager.LoadDialogModel ( confirmDialog, ControllerRequest.Create ( "Nickname", nickname ) )
			);
			
			// A false Value means the user declined the nickname in the confirm dialog.
			if ( !confirmDialog.Value )
			{
				OnNextFail ();
				isTranslatePanel = false;
				yield break;
			}
			
			input.nickname = nickname;
			
			// In examination mode the invite input is hidden, so the code is sent empty; the
			// localized placeholder text also counts as empty input.
			string inviteCode = Sy.SyServerConfig.IsExamination ? string.Empty : inviteCodeLabel.text.Trim ();
			if ( inviteCode == defaultInvitecodeString )
			{
				inviteCode = string.Empty;
			}
			input.SetStatus ( nickname, inviteCode );
			
			yield return StartCoroutine ( service.RequestCheckInput ( input ) );
			
			// A null validateResult is treated as passing.
			if ( service.validateResult != null && !service.validateResult.result )
			{
				yield return StartCoroutine ( CallErrorDialog ( service.validateResult.error_type ) );
				
				OnNextFail ();
				isTranslatePanel = false;
				yield break;
			}
			
			error = false;
			// The request reports failure only through this callback, so its flag is checked after
			// the coroutine finishes.
			Action onError = ()=>
			{
				error = true;
				
				OnNextFail ();
			};
			
			yield return StartCoroutine ( service.RequestSaveInput ( input, onError ) );
			
			if ( error )
			{
				isTranslatePanel = false;
				yield break;
			}
			
			// The local own user takes the new nickname only after the save succeeds.
			Global.UserService.OwnUser.nickname = input.nickname;
			
			yield return StartCoroutine ( FadeToNext () );
			isTranslatePanel = false;
		}
		
		public IEnumerator OnClickAvatarSaveButton ()
		{
			if ( isTranslatePanel )
			{
				yield break;
			}
			isTranslatePanel = true;
			
			OnNext ();
			
			// The input returned by SetAvatar carries the gender string and the three chosen ids
			// to the service.
			TutorialInput avatarInput = input.SetAvatar ( GetGender (), avatarTypeId, hairTypeId, cordeTypeId );
			
			yield return StartCoroutine ( service.RequestSaveAvatar ( avatarInput, null ) );
			
			if ( Global.SceneManager.IsErrorChangeScene )
			{
				yield break;
			}
			
			Global.UserService.OwnUser.gender = GetGender ();
			
			yield return StartCoroutine ( FinishSaveAvatar () );
			
			// The screen is covered, then the panel changes, the preview avatar hides and the
			// reloaded own avatar is posed, and finally the screen is uncovered.
			yield return StartCoroutine ( PlayMask ( 0f, 1f, flashDulation ) );
			
			GoToNext ();
			
			closetAvatar.gameObject.SetActive ( false );
			
			yield return StartCoroutine ( ReloadMyAvatar () );
			// The own avatar is frozen on a frame of the FROLIC motion and drawn at depth 3.
			myAvatar.Stopmotion ( AvatarAnimation.FROLIC, 27f );
			myAvatar.SsSprite.depth_ = 3;
			
			yield return new WaitForSeconds ( 0.2f );
			
			yield return StartCoroutine ( PlayMask ( 1f, 0f, flashDulation ) );
			
			isTranslatePanel = false;
			
		}
		
		public IEnumerator FinishSaveAvatar ()
		{
			// The BGM is lowered while the voice and sound play; the 3.5 second wait matches the
			// volume fade.
			SyAudio.FadeInOutBgmVolume ( 0.1f, 3.5f, 0f, 100f );
			SyAudio.PlayCV ( "VC_020" );
			SyAudio.PlaySE ( "SE_026" );
			
			yield return new WaitForSeconds ( 3.5f );
		}
		
		public IEnumerator OnClickInteriorSaveButton ()
		{
			if ( isTranslatePanel )
			{
				yield break;
			}
			isTranslatePanel = true;
			
			OnNext ();
			
			TutorialInput interiorInput = input.SetInterior ( interiorTypeId );
			yield return StartCoroutine ( service.RequestSaveInterior ( interiorInput, null ) );
			
			if ( Global.SceneManager.IsErrorChangeScene )
			{
				yield break;
			}
			
			yield return StartCoroutine ( FadeToNext () );
			isTranslatePanel = false;
		}
		
		public IEnumerator ReloadMyAvatar ()
		{
			// The own user is fetched again so the avatar shown reflects the save just made.
			yield return StartCoroutine ( Global.UserService.RequestOwnUser () );
			
			if ( Global.SceneManager.IsErrorChangeScene )
			{
				yield break;
			}
			
			var isDressedUp = false;
			
			myAvatar.gameObject.SetActive ( true );
			// The handler is added with +=, so each call adds one more handler.
			myAvatar._onDressUpDone += ( AvatarViewBase view ) =>
			{
				view.gameObject.SetActive ( true );
				view.renderer.enabled = true;
				
				isDressedUp = true;
			};
			myAvatar.DressupAvatar( Global.UserService.OwnUser.avatar );
			
			// Waits until the dress-up callback fires; if it never fires, this loop does not end.
			while ( !isDressedUp )
			{
				yield return new WaitForFixedUpdate ();
			}
		}
		
		public IEnumerator CallErrorDialog ( TutorialErrorType errorType )
		{
			yield return StartCoroutine (
				Global.SceneManager.LoadDialogModel ( errorDialog, ControllerRequest.Create ( "ErrorType", errorType ) )
			);
		}
		
		public IEnumerator FadeToNext ()
		{
			// A call made while a fade is running returns at once and does not advance the panel.
			if ( isFading )
			{
				yield break;
			}
			
			isFading = true;
			yield return StartCoroutine ( PlayMask ( 0f, 1f, flashDulation ) );
			
			// The panel changes while the mask fully covers the screen.
			GoToNext ();
			
			yield return StartCoroutine ( PlayMask ( 1f, 0f, flashDulation ) );
			
			isFading = false;
		}
		
		/// <summary>
		/// SettingPanel reads label and canBack; isShow is not read in this class.
		/// </summary>
		[System.Serializable]
		protected class TitleData
		{
			public bool isShow;
			public string label;
			public bool canBack;
		}
		
		/// <summary>
		/// sequence is compared by its integer value with the current panel's sequence number.
		/// </summary>
		[System.Serializable]
		protected class ProgressData
		{
			public TUTORIAL_SEQUENCE sequence;
			public ProgressView targetView;
		}
	}
}
