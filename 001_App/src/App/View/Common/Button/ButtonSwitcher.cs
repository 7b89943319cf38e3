/*
 * Switches a button between usable and unusable by toggling its collider and swapping the
 * background sprite name.
 */
using UnityEngine;

namespace App.View.Common.Button
{
	public class ButtonSwitcher : MonoBehaviour
	{
		[SerializeField] private Collider buttonCollider;
		[SerializeField] private UISprite buttonBG;
		[SerializeField] private string enableSpriteName;
		[SerializeField] private string disableSpriteName;
		
		public bool defaultButtonState = true;
		
		/// <summary>
		/// Applies the inspector default once, on Start; later changes come only from calls to
		/// Enable or Disable.
		/// </summary>
		private void Start ()
		{
			if(defaultButtonState){
				Enable();
			}else{
				Disable();
			}
		}
		
		public void Enable()
		{
			buttonCollider.enabled = true;
			buttonBG.spriteName = enableSpriteName;
		}

		public void Disable()
		{
			buttonCollider.enabled = false;
			buttonBG.spriteName = disableSpriteName;
		}
	}
}
