/*
 * Declares the SDK's service contracts. Almost every call returns void and reports later through
 * callbacks: one for success, an Action<Error> for failure, and for sign-in and age checks a third
 * for cancel or not verified. Nothing about the outcome is known when the call returns.
 * AppProfilesMockService and FriendMockService implement two of these contracts in memory.
 */
using System;
using System.Collections.Generic;

namespace Sollevik
{
	public interface IActionLogService
	{
		/// <summary>
		/// These calls take no callbacks, so a caller never learns whether an entry was recorded.
		/// </summary>
		void LogBoot();
		void SetUserId(string userId);
		void LogTap(string src, string dst);
		void LogEvent(string type, Dictionary<string, string> parameters);
	}

	public interface IAdminService
	{
		void DeleteUser(Action onSuccess, Action<Error> onError);
	}

	public interface IAgeVerificationService
	{
		/// <summary>
		/// Verify keeps "not verified" (onNotVerified, no payload) apart from failure (onError);
		/// Register answers with an AgeVerification.
		/// </summary>
		void Verify(Action<AgeVerification> onVerified, Action onNotVerified, Action<Error> onError);
		void Register(string birthmonth, Action<AgeVerification> onSuccess, Action<Error> onError);
	}

	public interface IAgreementService
	{
		/// <summary>
		/// The Get* calls answer with an Agreement; the Show* calls below report only through
		/// onClose, with a plain Model.
		/// </summary>
		void GetUsePolicy(Action<Agreement> onSuccess, Action<Error> onError);
		void GetTradeLaw(Action<Agreement> onSuccess, Action<Error> onError);
		void GetPrivacyPolicy(Action<Agreement> onSuccess, Action<Error> onError);
		void GetCurrency(Action<Agreement> onSuccess, Action<Error> onError);
		void ShowUsePolicy(Action<Model> onClose, Action<Error> onError);
		void ShowTradeLaw(Action<Model> onClose, Action<Error> onError);
		void ShowPrivacyPolicy(Action<Model> onClose, Action<Error> onError);
		void ShowCurrency(Action<Model> onClose, Action<Error> onError);
	}

	public interface IAppProfilesService
	{
		/// <summary>
		/// In the mock, Get fails with NOT_FOUND for an unknown guid, while GetList silently leaves
		/// unknown guids out.
		/// </summary>
		void Get(string guid, string appId, Action<AppProfile> onSuccess, Action<Error> onError);
		void GetList(string[] guids, string appId, Action<ModelList<AppProfile>> onSuccess, Action<Error> onError);
		/// <summary>
		/// Update names no guid: the mock writes the profile of the current session.
		/// </summary>
		void Update(string level, string nickname, string url, string avatarUrl, string birthday, List<AppProfileModel.Param> paramList, Action<AppProfile> onSuccess, Action<Error> onError);
	}

	public interface IAuthorizationService
	{
		/// <summary>
		/// Every sign-in call answers with a Session and also takes onCancel; Reset takes a
		/// resetToken and no language.
		/// </summary>
		void AuthorizeWithDevice(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError);
		void AuthorizeWithAccount(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError);
		void AuthorizeWithCode(string code, string password, string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError);
		void Reset(string resetToken, Action<Session> onSuccess, Action onCancel, Action<Error> onError);
		void LoginByFacebook(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError);
		void LoginByTwitter(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError);
		void LoginByMailAddress(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError);
		void AccountSetting(Action onSuccess, Action onCancel, Action<Error> onError);
	}

	public interface ICommunityService
	{
		void Open(Action<Model> onSuccess, Action<Error> onError);
		/// <summary>
		/// Close takes no callback, so its outcome is never reported.
		/// </summary>
		void Close();
	}

	public interface IFriendService
	{
		/// <summary>
		/// The mock matches friendId against Friend.FriendGuid; GetList instead filters by the
		/// owner's guid and pages with limit and offset.
		/// </summary>
		void Add(string friendId, Action<Friend> onSuccess, Action<Error> onError);
		void Get(string friendId, Action<Friend> onSuccess, Action<Error> onError);
		void Remove(string friendId, Action<Delete> onSuccess, Action<Error> onError);
		void GetList(string guid, int limit, int offset, string filter, Action<ModelList<Friend>> onSuccess, Action<Error> onError);
	}

	public interface IInheritCodeService
	{
		void CreateWithPassword(string password, Action<InheritCode> onSuccess, Action<Error> onError);
		void UpdatePassword(string inhertCode, string password, Action<InheritCode> onSuccess, Action<Error> onError);
	}

	public interface ILicenseService
	{
		/// <summary>
		/// GetLicenses returns its map directly; it is the only call declared here with a return
		/// value.
		/// </summary>
		Dictionary<string, string> GetLicenses();
		void ShowLicenses(Action onClose, Action<Error> onError);
	}

	public interface IPurchaseService
	{
		void GetProductList(Action<ModelList<Product>> onSuccess, Action<Error> onError);
		/// <summary>
		/// Create answers with a CurrencyInfo, as the wallet's Deposit and Withdraw do.
		/// </summary>
		void Create(string productId, Action<CurrencyInfo> onSuccess, Action<Error> onError);
	}

	public interface IPushService
	{
	}

	public interface IRmsService
	{
	}

	public interface ISnsService
	{
		void ConnectToTwitter(Action<Model> onSuccess, Action<Error> onError);
		void DisconnectTwitter(Action<Delete> onSuccess, Action<Error> onError);
		void GetTwitterInfo(Action<UserSNS> onSuccess, Action<Error> onError);
		void PostToTwitter(string message, Action<Model> onSuccess, Action<Error> onError);
	}

	public interface ITermsService
	{
		void GetStatus(Action<Terms> onSuccess, Action<Error> onError);
		void Agree(Action<Terms> onSuccess, Action<Error> onError);
	}

	public interface IUserService
	{
	}

	public interface IWalletService
	{
		void Balance(Action<Balance> onSuccess, Action<Error> onError);
		void Deposit(string itemId, Action<CurrencyInfo> onSuccess, Action<Error> onError);
		void Withdraw(int amount, string productName, string orderId, Action<CurrencyInfo> onSuccess, Action<Error> onError);
	}

	public interface IWebViewService
	{
	}
}
