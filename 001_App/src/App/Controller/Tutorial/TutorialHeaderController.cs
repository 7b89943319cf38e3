/*
 * Tutorial header that shows a locally built level-1 user instead of the server's own user. OnLoad
 * waits until the own user exists, builds the local user from the inspector start values, and
 * pushes it through headerData and the dispatcher. Stamina and experience changes go through
 * headerData and are copied back into that local user. The inherited automatic level-up is
 * emptied, so a level-up happens only when TutorialLevelupRoutine is called.
 */
using System.Collections;
using UnityEngine;
using Sy.Util;
using App.Util;
using App.View.Common;
using App.Controller;
using App.Controller.Common;
using App.Model;
using App.Service;

namespace App.Controller.Tutorial
{
	public class TutorialHeaderController : CommonHeaderController
	{
		public int startPecoValue = 3000;
		public int startExpValue;
		public int startStamina = 10;
		[SerializeField] protected int increaseStamina;
		[SerializeField] protected int increaseExp;
		protected User user;

		public override IEnumerator OnLoad ( ControllerRequest request )
		{
			staminaBar.HasAnimation = false;
			expBar.HasAnimation = false;
			
			// Only the presence of the own user is awaited; none of its values are copied into the
			// local user.
			while ( Global.UserService.OwnUser == null )
			{
				yield return 0;
			}
			
			user = new User()
			{
				level = 1,
				stamina = startStamina,
				max_stamina = 10,
				next_exp = 5,
				exp = startExpValue,
				peco = startPecoValue
			};
			headerData = new HeaderData ( user );
			DispatchUser ();
			Dispatcher.Notify ();
			
			// Animations are re-enabled one frame after the first notify, so the initial values
			// appear without animating.
			yield return 0;
			
			staminaBar.HasAnimation = true;
			expBar.HasAnimation = true;
			
			UIAnchor anchor = GetComponent<UIAnchor>();
			if ( anchor.uiCamera == null )
			{
				anchor.uiCamera = anchor.transform.parent.GetComponent<Camera>();
			}
		}
		
		public override void DecreaseStamina ( int stamina )
		{
			if ( stamina == 0 )
			{
				return;
			}
			
			// The amount is negated before it goes to headerData, and a result below zero is
			// clamped to 0.
			user.Stamina = headerData.UpdateStamina( stamina * -1 );
			if ( user.Stamina < 0 )
			{
				user.Stamina = 0;
			}
			
			UpdateStamina ();
			
		}
		
		public override void IncreaseExp ( int exp )
		{
			if ( exp == 0 )
			{
				return;
			}
			
			SyAudio.PlaySE ( "SE_015" );
			user.level = headerData.level;
			user.exp = headerData.UpdateExp ( exp );
			UpdateExp ();
			
		}
		
		protected override IEnumerator LevelupRoutine ()
		{
			yield break;
		}
		
		/// <summary>
		/// Example: with max_stamina 10 and increaseStamina 5, the user becomes level 2 with 15 of
		/// 15 stamina and 0 experience.
		/// </summary>
		public void TutorialLevelupRoutine ()
		{
			PlayStaminaFullAnimation ();
			
			user.level++;
			user.max_stamina += increaseStamina;
			user.Stamina = user.max_stamina;
			user.exp = 0;
			
			// The experience bar is scaled straight to zero before UpdateExp, so it does not
			// animate back down.
			expBar.ScaleZero ();
			
			UpdateExp ();
			UpdateStamina ();
			
			level.text = user.level.ToString ();
		}
	}
}
