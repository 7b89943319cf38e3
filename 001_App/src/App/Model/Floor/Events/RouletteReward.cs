/*
 * Converts a roulette reward's string reward_type to and from RouletteBonusType. The bonusType
 * property reads through GetBonusType, and when a subclass sets it, the matching string is written
 * back through ToRewardType, so reward_type remains the only stored value.
 */
namespace App.Model.Floor.Events
{
    public class RouletteReward : ModelBase
    {
		public const string ROULETTE_REWARD_STAMINA_RECOVER = "recover";
		public const string ROULETTE_REWARD_PECO = "peco";
		public const string ROULETTE_REWARD_EXP = "exp"; // プレイヤー経験値のこと
		public const string ROULETTE_REWARD_DIAMOND = "diamond";

        /// <summary>
        /// ルーレットの報酬の種類
        /// </summary>
        public string reward_type;
        public int reward_num;
        public string comments;
		/// <summary>
		/// テスト用の抽選確率
		/// </summary>
        public float weight;
		public int recover;

		public RouletteReward()
		{
		}

		public RouletteBonusType bonusType { get{ return GetBonusType(); } protected set{ reward_type = ToRewardType(value); } }

		/// <summary>
		/// Returns null for Default or any other value not listed, so setting bonusType to Default
		/// clears reward_type.
		/// </summary>
		private static string ToRewardType(RouletteBonusType type)
		{
			switch(type)
			{
				case RouletteBonusType.StaminaRecover: return ROULETTE_REWARD_STAMINA_RECOVER;
				case RouletteBonusType.Exp: return ROULETTE_REWARD_EXP;
				case RouletteBonusType.Peco: return ROULETTE_REWARD_PECO;
				case RouletteBonusType.Diamond: return ROULETTE_REWARD_DIAMOND;
			}
			return null;
		}

		/// <summary>
		/// A null or unrecognised reward_type matches no case and falls through to Default, because
		/// a C# string switch never matches null against a constant.
		/// </summary>
		public RouletteBonusType GetBonusType()
		{
			switch(reward_type)
			{
				case ROULETTE_REWARD_STAMINA_RECOVER:
				{
					return RouletteBonusType.StaminaRecover;

				}
				case ROULETTE_REWARD_EXP:
				{
					return RouletteBonusType.Exp;

				}
				case ROULETTE_REWARD_PECO:
				{
					return RouletteBonusType.Peco;

				}
				case ROULETTE_REWARD_DIAMOND:
				{
					return RouletteBonusType.Diamond;

				}
			}

			return RouletteBonusType.Default;
		}

		public bool IsStaminaRecover()
		{
			return reward_type == ROULETTE_REWARD_STAMINA_RECOVER;
		}
    }
}
