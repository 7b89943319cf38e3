/*
 * Tracks the castle event: whether a playable castle feature exists in the master list, whether
 * the user is in a team whose event is active, and the recipe panel cells with their row width.
 * Flags and panels keep their last successful values, since failed requests leave them unchanged.
 * The panel starts empty with scale 1, so the panel button stays hidden before the first fetch.
 */
using System.Collections;
using System.Collections.Generic;

using App.Model.Feature;

namespace App.Service
{
	/// <summary>
	/// お城イベント（野望の勲章）のチーム参加状況とレシピパネル（作ると埋まるレシピのマス）
	/// </summary>
	public class CastleTeamService : ServiceBase
	{
		private static readonly string joinStatusUrl = ServerConfig.ServerApiUrl + "/castle/joinstatus";
		private static readonly string recipePanelUrl = ServerConfig.ServerApiUrl + "/castle/recipepanel";

		/// <summary>
		/// レシピパネルのマス1つ
		/// </summary>
		public class RecipePanel
		{
			public int foodId;
			public bool isOpen;

			public bool isRecipePanelOpen()
			{
				return isOpen;
			}
		}

		private class JoinStatusResponse
		{
			public bool is_join_team;
			public bool is_event_active;
		}

		private class RecipePanelResponse
		{
			// 1列に並べるマスの数
			public int scale;
			public List<RecipePanel> list;
		}

		public List<RecipePanel> recipePanel { get; private set; }
		public int recipePanelScale { get; private set; }

		private bool isJoinTeam;
		private bool isEventActive;

		public CastleTeamService() : base()
		{
			recipePanel = new List<RecipePanel>();
			recipePanelScale = 1;
		}

		/// <summary>
		/// お城イベントに参加していて開催中か
		/// </summary>
		public bool IsCastleOnEvents()
		{
			if (Global.MasterService.featureList == null) {
				return false;
			}
			foreach (FeatureBase feature in Global.MasterService.featureList) {
				// A feature counts only if it has a master of the castle type and is playable, and
				// one match is enough.
				if (feature.master != null && feature.master.type == FeatureMaster.TYPE_CASTLE && feature.IsPlayable()) {
					return true;
				}
			}
			return false;
		}

		public bool IsTeamJoin()
		{
			return isJoinTeam;
		}

		// チームに入っていて、チームのイベントが動いているか
		public bool IsTeamJoinEventActive()
		{
			// Both flags come from RequestCastleGetJoinStatus and stay false until it succeeds.
			return isJoinTeam && isEventActive;
		}

		// レシピパネルを取得済みでマスがあるか
		public bool IsRecipePanelButtonShow()
		{
			return recipePanel.Count > 0;
		}

		/// <summary>
		/// まだ埋まっていないマスのレシピか（作ったらパネルを取得し直す）
		/// </summary>
		public bool IsCategoryRecipePanel(int food_id)
		{
			// True only for a food that is in the panel and not yet opened, so a food outside the
			// panel returns false.
			return recipePanel.Exists(panel => panel.foodId == food_id && !panel.isRecipePanelOpen());
		}

		public IEnumerator RequestCastleGetJoinStatus()
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(joinStatusUrl, null);
			JoinStatusResponse response = client.GetResult<JoinStatusResponse>();
			if (response == null) {
				yield break;
			}
			isJoinTeam = response.is_join_team;
			isEventActive = response.is_event_active;
		}

		public IEnumerator RequestCastleRecipePanel()
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(recipePanelUrl, null);
			RecipePanelResponse response = client.GetResult<RecipePanelResponse>();
			if (response == null) {
				yield break;
			}
			// A missing list becomes empty and a zero or negative scale becomes 1, so the width is
			// always at least 1.
			recipePanel = response.list ?? new List<RecipePanel>();
			recipePanelScale = response.scale > 0 ? response.scale : 1;
		}
	}
}
