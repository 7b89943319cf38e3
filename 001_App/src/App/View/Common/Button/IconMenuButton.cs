/*
 * Opens and closes a slide-out icon menu. Execute toggles the slide tween and fades a dimming
 * background; OnTweenFinish then sets the badges, the background and the arrow to match the new
 * state. The box collider stays off between the two, so a toggle cannot start while a slide is
 * running.
 */
using UnityEngine;
using App.View.Animation;
using System.Collections.Generic;
using Holoville.HOTween;

namespace App.View.Common.Button
{
	public class IconMenuButton : TriggerButton
	{

		[SerializeField] private TweenPosition menuSlide;
		[SerializeField] private TweenRotation arrowRotation;
		[SerializeField] private BoxCollider boxCollider;
		[SerializeField] private UITexture background;
		
		[SerializeField] private List<UIWidget> badgeWidgets;
		[SerializeField] private List<UIWidget> buttonWidgets;
		
		private bool _isActive;
		
		public override void Awake ()
		{
			base.Awake ();
			
			menuSlide.enabled = false;
			arrowRotation.enabled = false;
			
			SetActiveBackground(_isActive);
		}

		public void OnTweenFinish() {

			boxCollider.enabled = true;
			
			SetActiveBackground(_isActive);
			
			SetActiveBadge(!_isActive);
			
			ArrowRotation();
		}
		
		public void OnToggle(){
			if(boxCollider.enabled){
				Execute();
			}
		}

		/// <summary>
		/// Flips the open state. When opening, the background is shown at once and faded to alpha
		/// 0.5; when closing, it fades to 0 and is hidden in OnTweenFinish.
		/// </summary>
		protected override void Execute ()
		{
			
			boxCollider.enabled = false;
			
			_isActive = !_isActive;
			
			menuSlide.Toggle();
			
			if(_isActive){
				SetActiveBackground(true);
				HOTween.To(background, menuSlide.duration, new TweenParms().Prop("alpha", 0.5f, false));
			}
			else{
				HOTween.To(background, menuSlide.duration, new TweenParms().Prop("alpha", 0.0f, false));
			}
		}
		
		/// <summary>
		/// Turns the arrow about z: from 180 to 0 degrees once the menu is open, and from 0 to 180
		/// once it is closed.
		/// </summary>
		private void ArrowRotation(){
			
			if(_isActive){
				arrowRotation.from = Vector3.forward*180.0f;
				arrowRotation.to = Vector3.zero;
			}
			else{
				arrowRotation.from = Vector3.zero;
				arrowRotation.to = Vector3.forward*180.0f;
			}
			
			arrowRotation.Reset();
			arrowRotation.Play();
		}
		
		private void SetActiveBadge(bool active){
			foreach(UIWidget badge in badgeWidgets){
				badge.gameObject.SetActive(active);
			}
		}
		
		/// <summary>
		/// Open places the buttons above the background and closed places them below. With
		/// background depth 10 and three buttons, open gives 11, 12, 13 and closed gives 7, 8, 9.
		/// </summary>
		private void SetActiveBackground(bool isActive){
			if(isActive){
				background.gameObject.SetActive(true);
			}
			else{
				background.gameObject.SetActive(false);
			}
			
			int size = buttonWidgets.Count;
			for(int i=0;i<buttonWidgets.Count;i++){
				
				if(isActive){
					buttonWidgets[i].depth = background.depth+(i+1);
				}
				else{
					buttonWidgets[i].depth = background.depth-(size-i);
				}
			}
		}

		/// <summary>
		/// Snaps an open menu shut without animating the slide or fading the background.
		/// </summary>
		public void ForceClose()
		{
			if (_isActive)
			{
				SetActiveBadge(true);

				arrowRotation.from = Vector3.forward*180.0f;
				arrowRotation.to = Vector3.zero;
				arrowRotation.Reset();
				
				boxCollider.enabled = true;
				_isActive = false;
				SetActiveBackground(false);
				
				menuSlide.Reset();
			}
		}
	}
}
