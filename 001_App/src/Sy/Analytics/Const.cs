namespace Sy.Analytics.CommonData
{
	public static class Const
	{
		/// <summary>
		/// Event tokens of the routes into the coin shop.
		/// </summary>
		public static class CoinRouteType
		{
			public const string GACHA_TOP = "gacha_top";
			public const string GACHA_FIVER = "gacha_fiver";
		}
	}
}
