/*
 * Gives static, app-wide access to managers and services. Plain services are readonly fields
 * created with the type. The MonoBehaviour managers are added lazily as components of one "Global"
 * GameObject that is kept across scene loads, so they exist only after their first access, which
 * AppInitialize.Boot forces.
 */
using UnityEngine;
using App.Controller;
using App.Service;
using App.Util;

namespace App
{
	/// <summary>
	/// アプリ全体で共有するマネージャーとサービス
	/// </summary>
	public partial class Global
	{
		public static readonly App.Util.SceneManager SceneManager = new App.Util.SceneManager();
		public static readonly ControllerHistory History = new ControllerHistory();
		public static readonly VersionManager VersionManager = new VersionManager();

		public static readonly UserService UserService = new UserService();
		public static readonly MasterService MasterService = new MasterService();
		public static readonly ConsumeMasterService ConsumeMasterService = new ConsumeMasterService();
		public static readonly AvatarMasterService AvatarMasterService = new AvatarMasterService();
		public static readonly FoodMasterService FoodMasterService = new FoodMasterService();
		public static readonly ShopMasterService ShopMasterService = new ShopMasterService();
		public static readonly UserRecipeService UserRecipeService = new UserRecipeService();
		public static readonly UserClosetService UserClosetService = new UserClosetService();
		public static readonly UserConsumeService UserConsumeService = new UserConsumeService();
		public static readonly TipsService TipsService = new TipsService();

		public static InteriorItemService InteriorItemService
		{
			// Forwards to InteriorItemService's own singleton rather than holding a separate
			// instance.
			get { return InteriorItemService.Instance; }
		}

		// 規約の同意状況（未取得ならnull）
		public static Sollevik.Terms Terms;
		// プラットフォームのセッション
		public static Sollevik.Session bridgeSession;

		public static bool IsMaintenanceMode = false;
		/// <summary>
		/// Starts as whether this is a development build; it is a plain field that any code may
		/// change.
		/// </summary>
		public static bool CanDisplayDebugObject = UnityEngine.Debug.isDebugBuild;
		public static bool BlockDebugViewButton = false;
		public static bool isBannerShow = false;

		public static GameObject AppLocalizationObj;

		// シーンをまたいで残るマネージャーの置き場
		private static GameObject globalObject;
		private static CacheManager cacheManager;
		private static TimerManager timerManager;

		private static GameObject GlobalObject
		{
			get
			{
				// Unity's == null is also true for a destroyed object, so a holder that was
				// destroyed is recreated here.
				if (globalObject == null) {
					globalObject = new GameObject("Global");
					// DontDestroyOnLoad keeps the holder, and every component added to it, alive
					// across scene changes.
					Object.DontDestroyOnLoad(globalObject);
				}
				return globalObject;
			}
		}

		// シーンのAwakeから使われるので、Bootより前でも作る
		public static CacheManager CacheManager
		{
			get
			{
				if (cacheManager == null) {
					cacheManager = GlobalObject.AddComponent<CacheManager>();
					// When the cache is first created, its room thumbnail cache is handed to
					// ThumbnailManager.
					ThumbnailManager.ReadRooms(cacheManager.Get<int, Texture2D>(CommonEnum.Category.Thumbnail_Room));
				}
				return cacheManager;
			}
		}

		public static TimerManager TimerManager
		{
			get
			{
				if (timerManager == null) {
					timerManager = GlobalObject.AddComponent<TimerManager>();
					// Initialize runs only when the component is first added.
					timerManager.Initialize();
				}
				return timerManager;
			}
		}
	}
}
