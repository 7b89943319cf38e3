/*
 * Shows one floor table by instantiating a child prefab chosen from the bound Table model's status
 * string, and replaces that child when the status changes. It overrides IsChangeStatus, GetPrefab
 * and OnReplace from the base container. OnReplace records the previous status, points the four
 * animation callbacks at the new child's TableStatusBaseView, plays a steam effect on certain
 * transitions and initializes the child. While an eat animation runs, IsChangeStatus reports no
 * change. Start must have run before PlaySteam or OnAppearRareClosh, because it looks up the steam
 * parent and list manager from the transform hierarchy.
 */
using App.Controller;
using App.Model.Floor;
using System;
using UnityEngine;

namespace App.View.Floor
{
	public class TableContainerView : App.View.Common.ContainerViewBase
	{
		[SerializeField]
		protected TableStatusBaseView emptyPrefab;
		[SerializeField]
		protected TableStatusBaseView freePrefab;
		[SerializeField]
		protected TableStatusBaseView servePrefab;
		[SerializeField]
		protected TableStatusBaseView serveRarePrefab;
		[SerializeField]
		protected TableStatusBaseView addPrefab;
		[SerializeField]
		protected TableStatusBaseView upgradePrefab;
		[SerializeField]
		protected TableStatusBaseView serveupgradePrefab;
		[SerializeField]
		protected GameObject steamPrefab;
		[SerializeField]
		protected FadeAnimation fadeAnimation;
		protected Table table;
		protected GameObject steamParent;
		protected TableListManager manager;
		protected string currentStatus;
		protected string oldStatus;
		public Action onServeStart;
		public Action onCloseClosh;
		public Action onEatStart;
		public Action onEatEnd;
		[SerializeField]
		protected float fadeInDulation = 0.3f;
		[SerializeField]
		protected float fadeOutDulation = 0.3f;
		private bool isEating;

		public Table Table
		{
			get
			{
				return this.table;
			}
			protected set
			{
				this.table = value;
			}
		}

		public override void Start()
		{
			// Steam effects are parented to this view's grandparent, and the direct parent must
			// carry the TableListManager.
			this.steamParent = base.transform.parent.parent.gameObject;
			this.manager = base.transform.parent.GetComponent<TableListManager>();
		}

		public void SetEatAnimation(TableContainerView.AnimationState state)
		{
			switch (state)
			{
			case TableContainerView.AnimationState.CLOSE_CLOSH:
				this.CloseClosh();
				break;
			case TableContainerView.AnimationState.EAT_START:
				this.EatStart();
				break;
			case TableContainerView.AnimationState.EAT_END:
				this.EatEnd();
				break;
			}
		}

		protected override bool IsChangeStatus()
		{
			// Between EatStart and EatEnd a status change is held back, so the child view showing
			// the eat animation is not swapped out.
			if (this.isEating)
			{
				return false;
			}
			return this.table != null && this.table.status != this.currentStatus;
		}

		public string GetStatus()
		{
			return this.table.status;
		}

		public int GetFoodId()
		{
			return this.table.food_id;
		}

		public bool isOnFood()
		{
			return this.table.status == "serve";
		}

		public override void UpdateWidget(App.Model.ModelBase model)
		{
			this.table = model as Table;
			this.ReplaceContent(false);
			// currentStatus is assigned again here after ReplaceContent, so it matches the model
			// even if no replacement happened.
			this.currentStatus = this.table.status;
		}

		public override void Awake()
		{
			base.Awake();
		}

		public void Initialize(Table tableModel)
		{
			this.table = tableModel;
		}

		protected override GameObject GetPrefab()
		{
			if (this.table == null)
			{
				// With no model bound, a new empty GameObject is returned instead of one of the
				// prefabs.
				return new GameObject();
			}
			string status = this.table.status;
			switch (status)
			{
			case "free":
				return this.freePrefab.gameObject;
			case "serve":
				// A gold table uses the rare serve prefab.
				return (!this.table.is_gold) ? this.servePrefab.gameObject : this.serveRarePrefab.gameObject;
			case "adding":
				return this.addPrefab.gameObject;
			case "upgrading":
				// For "upgrading", a nonzero food_id selects serveupgradePrefab; for example
				// food_id 0 gives upgradePrefab.
				if (this.table.food_id != 0)
				{
					return this.serveupgradePrefab.gameObject;
				}
				return this.upgradePrefab.gameObject;
			default:
				return this.emptyPrefab.gameObject;
			}
		}

		public void PlaySteam()
		{
			// NGUITools.AddChild instantiates the steam prefab under steamParent, and the next
			// line moves it to this table's world position.
			GameObject gameObject = NGUITools.AddChild(this.steamParent, this.steamPrefab);
			gameObject.transform.position = base.transform.position;
			Sy.Util.SyAudio.PlaySE("SE_052");
		}

		protected override void OnReplace(GameObject obj)
		{
			// oldStatus keeps the status from before this replacement so the transition checks
			// below can compare the two.
			this.oldStatus = this.currentStatus;
			this.currentStatus = this.table.status;
			TableStatusBaseView component = obj.GetComponent<TableStatusBaseView>();
			// The public callbacks now forward to the newly created child, so earlier child views
			// no longer receive them.
			this.onServeStart = new Action(component.OnServeStart);
			this.onCloseClosh = new Action(component.OnCloseClosh);
			this.onEatStart = new Action(component.OnEatStart);
			this.onEatEnd = new Action(component.OnEatEnd);
			if (this.oldStatus == "serve" && this.currentStatus == "free")
			{
				this.PlaySteam();
			}
			if (this.oldStatus == "adding" && this.currentStatus == "free")
			{
				this.PlaySteam();
			}
			// Entering "upgrading" from "free" or "serve" resets the remaining upgrade time to
			// unlock.time * 60; for example, unlock.time 5 gives 300.
			if (this.currentStatus == "upgrading")
			{
				if (this.oldStatus == "free" || this.oldStatus == "serve")
				{
					this.PlaySteam();
					this.table.upgrade_remain_time = this.table.unlock.time * 60;
				}
			}
			if (this.oldStatus == "upgrading")
			{
				if (this.currentStatus == "free" || this.currentStatus == "serve")
				{
					this.PlaySteam();
				}
			}
			if (component == null)
			{
				return;
			}
			component.Initialize(this.table);
			component.Draw();
		}

		public void OnAppearRareClosh()
		{
			this.manager.OnAppearRareClosh();
		}

		public void OnServeStart()
		{
			if (this.onServeStart != null)
			{
				this.onServeStart();
			}
		}

		public void CloseClosh()
		{
			if (this.onCloseClosh != null)
			{
				this.onCloseClosh();
			}
		}

		public void EatStart()
		{
			// The flag is set before the child callback runs, so IsChangeStatus already blocks
			// replacement during it.
			this.isEating = true;
			if (this.onEatStart != null)
			{
				this.onEatStart();
			}
		}

		public void EatEnd()
		{
			// Clearing the flag lets the next status check replace the content again.
			this.isEating = false;
			if (this.onEatEnd != null)
			{
				this.onEatEnd();
			}
		}

		public bool isTableFree()
		{
			return this.table.status == "free";
		}

		public void FadeOut()
		{
			if (this.fadeAnimation == null)
			{
				return;
			}
			this.fadeAnimation.Play(FadeAnimation.FadeType.OUT, this.fadeOutDulation, 0f);
			// Tweeners in active children are disabled while fading out and re-enabled by FadeIn.
			UITweener[] componentsInChildren = base.GetComponentsInChildren<UITweener>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				UITweener uITweener = componentsInChildren[i];
				if (!(uITweener == null))
				{
					uITweener.enabled = false;
				}
			}
		}

		public void FadeIn()
		{
			if (this.fadeAnimation == null)
			{
				return;
			}
			this.fadeAnimation.Play(FadeAnimation.FadeType.IN, this.fadeInDulation, 0f);
			UITweener[] componentsInChildren = base.GetComponentsInChildren<UITweener>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				UITweener uITweener = componentsInChildren[i];
				if (!(uITweener == null))
				{
					uITweener.enabled = true;
				}
			}
		}

		public enum AnimationState
		{
			/// <summary>
			/// NONE matches no case in SetEatAnimation, so it triggers nothing.
			/// </summary>
			NONE,
			CLOSE_CLOSH,
			EAT_START,
			EAT_END
		}
	}
}
