/*
 * Plays one serving at a table. The first half of Play moves the food to the side table, plays
 * avatar animations, voice and sound, lowers stamina, runs the eating animation and drops the
 * GainChefExp and GainPeco objects through Gain. The second half plays those drops through
 * PlayGain and calls OnNext 2.5 seconds later. With WaitOnDrop off, both halves run in one call.
 * With WaitOnDrop on, the first call stops after the drops, and every later call runs only the
 * second half.
 */
using System.Collections.Generic;
using System.Collections;
using App.Controller;
using App.Model;
using App.Model.Floor;
using App.Model.Kitchen;
using App.Util;
using App.View.Common;
using App.View.Floor;
using App.View.Kitchen;
using Sy.Util;
using UnityEngine;
using App.View.Common.Bind;
using App.View.Navi;

namespace App.View.Tutorial.Floor
{
	public class TableMock : MockAnimation
	{
		[SerializeField]
		protected TableContainerView	tableContainer;
		[SerializeField]
		protected AvatarViewBase		myAvatar;
		[SerializeField]
		protected AvatarViewBase		visitorAvatar;
		[SerializeField]
		protected GainChefExp			expPrefab;
		[SerializeField]
		protected GainPeco				pecoPrefab;
		[SerializeField]
		protected StepView				stepView;
		[SerializeField]
		protected HoldingFoodsView		subTable;
		[SerializeField]
		protected UIPlayTween			subTableAnimation;
		[SerializeField]
		protected bool					WaitOnDrop;
		/// <summary>
		/// Once set, this stays true, so every later Play skips the serving and runs only the
		/// finish.
		/// </summary>
		private bool 					WaitingOnDrop;

		[SerializeField]
		protected int					decreaseStamina = 2;
		[SerializeField]
		protected int					increaseExp		= 2;
		[SerializeField]
		protected int					increasePeco	= 16;

		/// <summary>
		/// These are filled in by the first half of Play. Gain needs anime, and PlayGain needs exp
		/// and peco, so neither may run before that half has.
		/// </summary>
		private TableAnimation			anime;
		private GainChefExp				exp;
		private GainPeco				peco;

		public override System.Collections.IEnumerator	Play()
		{
			if (!WaitingOnDrop)
			{
				anime = tableContainer.transform.GetChild(0).gameObject.GetComponent<TableAnimation>();
				anime.SetConsumeFood();
				anime.ChangeNumber();
				ShowSubTable();
				yield return new WaitForSeconds(1f);
				anime.CloseCloche(1, false);
				yield return StartCoroutine(anime.MoveFood(subTable.gameObject));
				myAvatar.PlayOneShot(AvatarAnimation.DOUZO);
				string cvName = ListHelper.GetOnItem(new []{"VC_008", "VC_018", "VC_021", });
				SyAudio.PlayCV(cvName);	
				SyAudio.PlaySE("SE_014");
				HeaderNavi.GetInstance<TutorialMainHeaderNavi>().DecreaseStamina(decreaseStamina);
				yield return new WaitForSeconds(1f);
				subTable.Fadeout();
				visitorAvatar.PlayOneShot(AvatarAnimation.TABERU_FLOOR);
				anime.EatAnime();
				yield return new WaitForSeconds(0.8f);
				subTable.CleanUp();
				Gain();
			}

			if (WaitOnDrop && !WaitingOnDrop)
			{
				WaitingOnDrop = true;
				yield break;
			}
			
			yield return new WaitForSeconds(1f);
			myAvatar.PlayOneShot(AvatarAnimation.FROLIC2);
			visitorAvatar.PlayOneShot(AvatarAnimation.DELICIOUS);
			HideSubTable();
			PlayGain();
			// Invoke finds OnNext by its name, so renaming that method breaks the step advance
			// without a compile error.
			Invoke("OnNext", 2.5f);
		}

		public override System.Collections.IEnumerator	PlayReverse()
		{
			yield break;
		}

		public void		Gain()
		{
			// The GainPeco drop gets the animation's grandparent object, and the GainChefExp drop
			// gets the visitor avatar. The two drops are placed 30 units to the left and right of
			// the animation's local position.
			GameObject chefCharacter = anime.transform.parent.parent.gameObject;
			exp = expPrefab.Drop<GainChefExp>(visitorAvatar.gameObject, increaseExp, anime.gameObject.transform.localPosition - Vector3.right * 30f);
			Vector3 expPosition = exp.transform.localPosition;
			// Shifts the experience drop a further 70 left and 130 down; for example, a drop at
			// (10, 0) ends at (-60, -130).
			expPosition = expPosition + new Vector3(-70f, -130f);
			exp.transform.localPosition = expPosition;
			peco = pecoPrefab.Drop<GainPeco>(chefCharacter, increasePeco, anime.gameObject.transform.localPosition + Vector3.right * 30f);
		}

		public void		PlayGain()
		{
			// Moves the root to where its first child is and zeroes the child's offset, so the
			// visible part stays where it is while the root moves onto it.
			exp.transform.position = exp.transform.GetChild(0).position;
			exp.transform.GetChild(0).localPosition = Vector3.zero;
			exp.Play();
			peco.Play();
		}

		public void		ShowSubTable()
		{
			subTable.gameObject.SetActive(true);
			subTableAnimation.playDirection = AnimationOrTween.Direction.Forward;
			subTableAnimation.Play(true);
		}

		public void		HideSubTable()
		{
			subTable.gameObject.SetActive(true);
			subTableAnimation.playDirection = AnimationOrTween.Direction.Reverse;
			subTableAnimation.Play(true);
		}

		public void OnNext()
		{
			// With the default options, SendMessage needs some component on the step view's object
			// to have an OnClick method.
			stepView.SendMessage("OnClick");
		}
	}
}
