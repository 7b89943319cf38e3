/*
 * Status view for a table serving a dish. It shows the remaining portions on a badge, the rating
 * stars, the dish thumbnail and any bonus-rank effect, and it forwards clicks to the controller as
 * OnClickFood. While food is served or eaten, the delayed unlock event and the child
 * TriggerButtons are disabled; OnEatEnd turns them back on. TryTableSoldout fades the table out
 * and spawns a completion effect once no portions are left.
 */
using UnityEngine;
using System.Collections;
using Sy.Util;
using App.Model.Feature;
using App.Model;
using App.View.Common;
using App.View.Common.Bind;
using App.View.Common.Button;
using App.View.Floor;
using App.Model.Floor;

public class TableStatusServeView : TableStatusBaseView
{
	[SerializeField] private BindZippedTextureView _textureView;
	
	public BadgeView badge;
	[SerializeField] protected StarsView stars;

	[SerializeField] protected DelayTableEventButton eventButton;
	[SerializeField] protected GameObject foodCompPrefab;

	public GameObject bonusEffect;

	protected TriggerButton[] eventButtons;

	protected TableAnimation tableAnime;
	protected bool noDelayEvent;
	private bool isNotShownKfAlertAgain = false;

    private bool isEffectFlag = false;

	public TableStatusServeView()
	{
	}

	public override void Awake()
	{
		eventButtons = GetComponentsInChildren<TriggerButton>();
		tableAnime = GetComponent<TableAnimation>();
	}

	public override void Initialize(App.Model.ModelBase model)
	{
		base.Initialize(model);
		eventButtons.Initialize();
		eventButtons = GetComponentsInChildren<TriggerButton>();

		// Gold tables are drawn with the rare animation.
		tableAnime.isRare = table.is_gold;
	}

	public IEnumerator DrawSync()
	{
		table = table as Table;

		if(badge != null)
		{
			badge.LabelString = table.num.ToString();
		}

		stars.currentRating				= table.rating;
		stars.currentFeatureRating		= table.feature_rating;
		stars.Draw();

		tableAnime.SetCursol(true);

		// A food_id of 0 means no dish, so no thumbnail is loaded.
		if (table.food_id != 0)
		{
			_textureView.UpdateView("Recipe_Thumb_256", table.food_id.ToString());
		}

		FeatureBonusFood[] bonusFoodData = App.Global.FoodMasterService.getBonusFoods(); // ボーナスメニューを一括で取得
		if (bonusEffect != null)
		{
			// Sends a rank effect for each bonus entry whose foodId matches this dish, with the
			// rank taken from the dish's recipe level.
			for (int i = 0; i < bonusFoodData.Length; i++)
			{
				if (table.food_id != bonusFoodData[i].foodId)
				{
					continue;
				}

				bonusEffect.SendMessage("SetRankEffect", bonusFoodData[i].GetEffectRank(App.Global.UserRecipeService.createRecipesAddRequiredRecipes(table.food_id).level)); // 料理ランクを取得。一つでも判定が通ればランクエフェクトON
			}
		}

		// Everything runs in the coroutine's first step.
		yield break;
	}

	public override void Draw()
	{
		StartCoroutine(DrawSync());
	}


	protected override void ClickEvent()
	{
		ActiveUnlockAnimations(false);
		GetController().SendMessage("OnClickFood", gameObject);
	}

	protected override void DelayEvent()
	{
		// Set while serving, so the unlock popup cannot open until OnEatEnd clears it.
		if(noDelayEvent)
		{
			return;
		}

		LoadUnlockPopup(table as Table);
	}

	protected override void OnUnlockCompleted(App.Model.ModelBase model)
	{
		base.OnUnlockCompleted(model);
		GetController().SendMessage("UpdateHeader");
		ReloadTables(false);

		ReplaceTableModel(model);
	}

	public override void OnServeStart()
	{
		noDelayEvent = true;

		if (eventButton != null)
		{
			eventButton.DisableEvent(DelayTableEventButton.EVENT_TYPE_DELAY);
		}
	}

	public override void OnCloseClosh()
	{
		SwitchButtonEnable(false);
	}

	public override void OnEatEnd()
	{
		base.OnEatEnd();
		noDelayEvent = false;

		if (eventButton != null)
		{
			eventButton.EnableEvent(DelayTableEventButton.EVENT_TYPE_DELAY);
		}

		SwitchButtonEnable(true);
	}

	public override bool TryTableSoldout()
	{
		base.TryTableSoldout();
		// The table counts as sold out at zero or fewer portions.
		if(table.num <= 0)
		{
			Soldout();
			return true;
		}

		return false;
	}

	public void Soldout()
	{
		fadeAnimation.Play(FadeAnimation.FadeType.OUT);
		if (foodCompPrefab == null)
		{
			return;
		}

		GameObject obj = NGUITools.AddChild(gameObject, foodCompPrefab);
		obj.SetActive(true);

		// The effect is placed at the table's world position.
		obj.transform.position = transform.position;
	}

	protected void SwitchButtonEnable(bool enable)
	{
		foreach (TriggerButton button in eventButtons)
		{
			// Destroyed buttons compare equal to null and are skipped.
			if (button == null)
			{
				continue;
			}

			button.enabled = enable;
		}
	}

	protected override void ActiveKfLevelupAlert(bool active)
	{
		// Once any call has run, later requests to show the alert are ignored, so it appears at
		// most once and never after it has been hidden.
		if (this.isNotShownKfAlertAgain)
		{
			if (active) return;
		}

		isNotShownKfAlertAgain = true;

		if (active)
		{
			base.ActiveKfLevelupAlert(true);
			return;
		}

		if (kfLevelupAlertCache != null)
		{
			Destroy(kfLevelupAlertCache);
			kfLevelupAlertCache = null;
		}
	}

}
