/*
 * Base for tutorial scenes built from a list of panels, addressed by a 1-based sequence. Init
 * builds the analytics key table, reads the panel count and first sequence from overridable
 * methods and shows that panel. GoToNext sends an analytics event, then shows the next panel or
 * runs Finish after the last. GoToPrevios steps back unless isTranslatePanel is set. ShowCamera
 * and HideCamera add or remove the mask layers from the camera, and debug builds draw Skip and
 * Reset buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.View;
using App.Controller;
using App.Model.Tutorial;
using App.Service;
using Sy;

namespace App.Controller.Tutorial
{
	public class TutorialControllerBase : SceneController 
	{
		#region フィールド
		[SerializeField]
		protected Camera mCamera;
		[SerializeField]
		protected List<TutorialPanelViewBase> panelList;
		[SerializeField]
		protected TweenAlpha maskTexture;
		protected TutorialService service;
		protected int panelCount;
		protected int sequence;
		protected int mask;
		protected bool isTranslatePanel;

		/// <summary>
		/// Maps a tutorial sequence to its analytics event key; it is filled in Init, so
		/// GetAdjustKey needs Init to have run first.
		/// </summary>
		private Dictionary<TUTORIAL_SEQUENCE, string> convertAdjustKey;

		private void InitConvertAdjustKey()
		{
			convertAdjustKey = new Dictionary<TUTORIAL_SEQUENCE, string>
			{
				{ TUTORIAL_SEQUENCE.POST                , "paowi5" },
				{ TUTORIAL_SEQUENCE.LETTER              , "5upphv" },
				{ TUTORIAL_SEQUENCE.INPUT_PROFILE       , "pnc8jw" },
				{ TUTORIAL_SEQUENCE.OPEN_LETTER         , "y3zvlw" },
				{ TUTORIAL_SEQUENCE.SETTING_INTERIOR    , "c7pd7c" },
				{ TUTORIAL_SEQUENCE.SETTING_GENDER      , "fzgyeq" },
				{ TUTORIAL_SEQUENCE.SETTING_BASE_AVATAR , "1091ej" },
				{ TUTORIAL_SEQUENCE.SETTING_HAIR        , "ebgh78" },
				{ TUTORIAL_SEQUENCE.SETTING_CORDE       , "fbyi3r" },
				{ TUTORIAL_SEQUENCE.APPLOVE_AVATAR      , "1s38xm" },
				{ TUTORIAL_SEQUENCE.PICTURE             , "dwnnto" },
				{ TUTORIAL_SEQUENCE.FINISH_INITIALIZE   , "cextwp" },
			};
		}

		/// <summary>
		/// Sequences without an entry all share one fallback key.
		/// </summary>
		private string GetAdjustKey(TUTORIAL_SEQUENCE type)
		{
			if(convertAdjustKey.ContainsKey(type))
			{
				return convertAdjustKey[type];
			}
			else
			{
				return "vk9heo";
			}
		}
		#endregion

		#region 初期化
		public override IEnumerator OnLoad(ControllerRequest request)
		{	
			service = new TutorialService();
			yield break;
		}
		#endregion

		#region UI
		protected void ShowCamera()
		{
			// mask holds layer bits; OR adds them to the rendered layers, e.g. mask 0b100 with
			// cullingMask 0b011 gives 0b111.
			mCamera.cullingMask |= mask;
		}

		protected void HideCamera()
		{
			// AND with the complement clears only mask's bits, so 0b111 goes back to 0b011 and
			// other layers stay as they were.
			mCamera.cullingMask &= ~mask;
		}

		protected virtual int GetFirstSequence(){
			return 1;
		}

		/// <summary>
		/// Waits the given duration, not for the tween to end. A callback runs on the tween's next
		/// finish only.
		/// </summary>
		protected IEnumerator PlayMask(float from, float to, float dulation, EventDelegate.Callback callback = null)
		{
			if(maskTexture == null) yield break;
			
			if(callback != null){
				EventDelegate.Add(maskTexture.onFinished, callback, true);
			}
			
			maskTexture.from = from;
			maskTexture.to = to;
			maskTexture.Reset();
			maskTexture.Play();
			
			yield return new WaitForSeconds(dulation);
		}

		#endregion

		#region パネル遷移
		protected virtual int GetPanelCount()
		{
			return 1;
		}

		protected virtual IEnumerator Init()
		{
			InitConvertAdjustKey();
			
			panelCount = GetPanelCount();
			int firstSequence = GetFirstSequence();
			sequence = (firstSequence > 0 || firstSequence < panelCount) ? firstSequence : 1;

			SettingPanel(sequence);
			yield return true;
		}
		protected void OnNext()
		{
			// panelList is 0-based while sequence starts at 1, hence sequence - 1.
			panelList[sequence - 1].OnNext();
		}
		protected void OnNextFail()
		{
			panelList[sequence - 1].OnNextFail();
		}
		public void GoToNext()
		{
			// The event is keyed by the enum value equal to sequence and sent before moving, so it
			// records the panel being left, the last one included.
			SyAnalyticsManager.SendEventCommon(GetAdjustKey((TUTORIAL_SEQUENCE)sequence));			
			// With panelCount 3, sequences 1 and 2 advance to the next panel and sequence 3 runs
			// Finish.
			if(sequence + 1 <= panelCount)
			{
				panelList[sequence - 1].Hide();
				sequence++;
				SettingPanel(sequence);
			}
			else
			{
				StartCoroutine(Finish());
			}
		}

		public void GoToPrevios()
		{
			if(isTranslatePanel) return;

			// Going back stops at sequence 1.
			if(0 < sequence - 1)
			{
				panelList[sequence-1].Hide();
				sequence--;
				SettingPanel(sequence);
			}
		}
		protected virtual void SettingPanel(int sequence)
		{
			var panel = panelList[sequence - 1];

			// All panels are turned off first, the chosen one included, which is then turned back
			// on and loaded, so only it stays active.
			panelList.ForEach((panelView) => 
			{
				panelView.gameObject.SetActive(false);
			});
			
			panel.gameObject.SetActive(true);
			StartCoroutine(panel.Load());
		}
		protected virtual IEnumerator Finish()
		{
			yield return true;
		}
		#endregion
		
		void OnGUI(){
			// Release builds draw nothing; the requests below are started without waiting for them
			// before the scene changes.
			if(!Debug.isDebugBuild){
				return;
			}
			if(GUI.Button(new Rect(40,50,60,60), "Skip")){
				StartCoroutine(service.RequestOpen());
				Global.SceneManager.LoadScene("My");
			}
			if(GUI.Button(new Rect(120,50,60,60), "Reset")){
				StartCoroutine(service.RequestReset());
				Global.SceneManager.LoadScene("Tutorial_Initialize");
			}
		}
	}
}
