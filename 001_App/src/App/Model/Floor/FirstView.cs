/*
 * Bundles the floor screen's initial state: tables, the current visitor, the avatar and user,
 * feature recipe quests, any raid in progress (read from the "raid" key) and sale data.
 */
using App.Model.Feature.Recipe;
using App.Model.Feature;

using System.Collections.Generic;

namespace App.Model.Floor
{
	public class FirstView : ModelBase
	{
		public Table[]             tables;
		public FloorVisitor        visitor;
		public UserAvatar          avatar;
		public User                user;
		public List<FeatureRecipeQuestRow> feature_quests;
		/// <summary>
		/// レイド中データ
		/// </summary>
		[JsonFx.JsonName("raid")]
		public App.Model.Raid.Raid raid;

		/// <summary>
		/// フェアーデータ
		/// </summary>
		public FeatureSale           feature;

	}
}
