/*
 * Holds a roulette spin's choices with the winning index and reward. It also pairs a bonus type
 * with a display color, where the constructor overwrites the white default.
 */
using System;

using UnityEngine;

using App.Model.Master;

namespace App.Model.Floor.Events
{
	public class Roulette : ModelBase
	{
        /// <summary>
        /// 当たりのインデックス
        /// </summary>
		public int index;

        /// <summary>
        /// 当たり
        /// </summary>
        public RouletteReward reward;

		public RouletteReward[] choices;
	}

	[Serializable]
	public class RouletteColor
	{
		public RouletteBonusType type;
		public Color32 color = Color.white;

		public RouletteColor (RouletteBonusType type, Color32 color) {
			this.type = type;
			this.color = color;
		}
	}
}
