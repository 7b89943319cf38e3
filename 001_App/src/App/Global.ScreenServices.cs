/*
 * Adds app-wide service instances to the partial Global class; each is created once with the type
 * and never reassigned. Some are still used at startup: AppInitialize.LoadRoutine loads
 * IceBoxService, SettingNoticeService and TutorialFuncService, and Global.CacheManager fills
 * ThumbnailManager.
 */
using App.Service;

namespace App
{
	/// <summary>
	/// 起動時には使わない各画面のサービス
	/// </summary>
	public partial class Global
	{
		public static readonly IceBoxService IceBoxService = new IceBoxService();
		public static readonly GachaFeverService GachaFeverService = new GachaFeverService();
		public static readonly StarCoinService StarCoinService = new StarCoinService();
		public static readonly LoginBonusService LoginBonusService = new LoginBonusService();
		public static readonly TutorialFuncService TutorialFuncService = new TutorialFuncService();
		public static readonly RoomsMasterService RoomsMasterService = new RoomsMasterService();
		public static readonly App.Util.ThumbnailManager ThumbnailManager = new App.Util.ThumbnailManager();
		public static readonly SettingNoticeService SettingNoticeService = new SettingNoticeService();
		public static readonly AdService AdService = new AdService();
		public static readonly RecipeService RecipeService = new RecipeService();
		public static readonly CastleTeamService CastleTeamService = new CastleTeamService();
	}
}
