/*
 * Declares one static class of events per service, each event typed like a service callback: a
 * success event takes what onSuccess, onClose or onCancel would take, and each class has a failure
 * event taking Error. Because the events are static, they hold their subscribers for the life of
 * the app, so a subscriber that does not remove itself stays referenced.
 */
using System;

namespace Sollevik
{
	// The native SDK answers the Android services through these events.

	public static class AdminHandler
	{
		public static event Action didDeleteUserEvent;
		public static event Action<Error> didDeleteUserFailEvent;
	}

	public static class AgeVerificationHandler
	{
		public static event Action<AgeVerification> verifiedEvent;
		/// <summary>
		/// Pairs with Verify's onNotVerified, which also carries no payload.
		/// </summary>
		public static event Action notVerifiedEvent;
		public static event Action<AgeVerification> didRegisterEvent;
		public static event Action<Error> didFailEvent;
	}

	public static class AgreementHandler
	{
		/// <summary>
		/// didGet matches the Agreement that the Get* calls return, and didClose matches the Model
		/// passed to the onClose of the Show* calls.
		/// </summary>
		public static event Action<Agreement> didGet;
		public static event Action<Model> didClose;
		public static event Action<Error> didFailEvent;
	}

	public static class AppProfilesHandler
	{
		public static event Action<AppProfile> didGetEvent;
		public static event Action<ModelList<AppProfile>> didGetListEvent;
		public static event Action<AppProfile> didUpdateEvent;
		public static event Action<Error> didFailEvent;
	}

	public static class AuthorizationHandler
	{
		public static event Action<Session> didAuthorizeEvent;
		/// <summary>
		/// Answers the onCancel that every sign-in call takes; didAccountSettingEvent answers
		/// AccountSetting's parameterless onSuccess.
		/// </summary>
		public static event Action didCancelEvent;
		public static event Action didAccountSettingEvent;
		public static event Action<Error> didFailEvent;
	}

	public static class CommunityHandler
	{
		public static event Action<Model> didOpenEvent;
		public static event Action<Error> didFailEvent;
	}

	public static class FriendHandler
	{
		public static event Action<Friend> didAddEvent;
		public static event Action<Friend> didGetEvent;
		public static event Action<Delete> didRemoveEvent;
		public static event Action<ModelList<Friend>> didGetListEvent;
		public static event Action<Error> didFailEvent;
	}

	public static class InheritCodeHandler
	{
		public static event Action<InheritCode> didCreateWithPasswordEvent;
		public static event Action<InheritCode> didResetPasswordEvent;
		public static event Action<Error> didFailEvent;
	}

	public static class LicenseHandler
	{
		public static event Action didClose;
		public static event Action<Error> didFailEvent;
	}
}
