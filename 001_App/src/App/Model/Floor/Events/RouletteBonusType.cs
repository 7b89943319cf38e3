/*
 * Lists the roulette bonus kinds; Default, the first member, has the value zero.
 */
namespace App.Model.Floor.Events
{
	/// <summary>
	/// ルーレットのボーナスの種類
	/// </summary>
	public enum RouletteBonusType
	{
		Default,
		StaminaRecover,
		Exp,
		Peco,
		Diamond,
	}
}
