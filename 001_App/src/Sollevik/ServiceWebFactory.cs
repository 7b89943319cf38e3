/*
 * Resolves service interfaces to concrete implementations and caches one instance per requested
 * type.
 */
namespace Sollevik
{
	public class ServiceWebFactory : IServiceFactory
	{
		private System.Collections.Generic.Dictionary<System.Type, object> services;

		public ServiceWebFactory()
		{
			services = new System.Collections.Generic.Dictionary<System.Type, object>();
		}

		/// <summary>
		/// The first call for a type creates the object from the chain below and stores it under
		/// that type; later calls return that same instance without creating another.
		/// </summary>
		public T GetService<T>()
		{
			System.Type key = typeof(T);
			object obj = null;
			if (services.ContainsKey(key))
			{
				obj = services[key];
				return (T)obj;
			}
			// Only these exact interface types match. Any other T falls through with obj still
			// null, and that null is cached and returned on every later call.
			if (key == typeof(IPlatform)) { obj = new PlatformWeb(); }
			else if (key == typeof(IAuthorizationService)) { obj = new AuthorizationWebService(); }
			else if (key == typeof(IFriendService)) { obj = new FriendMockService(); }
			else if (key == typeof(IPurchaseService)) { obj = new PurchaseMockService(); }
			else if (key == typeof(IPushService)) { obj = new PushMockService(); }
			else if (key == typeof(ISnsService)) { obj = new SnsMockService(); }
			else if (key == typeof(IUserService)) { obj = new UserMockService(); }
			else if (key == typeof(IWalletService)) { obj = new WalletWebService(); }
			else if (key == typeof(IWebViewService)) { obj = new WebViewMockService(); }
			else if (key == typeof(IAdminService)) { obj = new AdminWebService(); }
			else if (key == typeof(ITermsService)) { obj = new TermsMockService(); }
			else if (key == typeof(IInheritCodeService)) { obj = new InheritCodeMockService(); }
			else if (key == typeof(IAgeVerificationService)) { obj = new AgeVerificationMockService(); }
			else if (key == typeof(IAppProfilesService)) { obj = new AppProfilesMockService(); }
			else if (key == typeof(IAgreementService)) { obj = new AgreementMockService(); }
			else if (key == typeof(IActionLogService)) { obj = new ActionLogMockService(); }
			else if (key == typeof(ICommunityService)) { obj = new CommunityMockService(); }
			else if (key == typeof(IRmsService)) { obj = new RmsMockService(); }
			services.Add(typeof(T), obj);
			return (T)obj;
		}
	}
}
