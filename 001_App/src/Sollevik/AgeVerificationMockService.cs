/*
 * Keeps at most one AgeVerification in this instance: Verify reports not verified until Register
 * has stored one, and after that it returns that same object.
 */
using System;

namespace Sollevik
{
	/// <summary>
	/// The player's registered birth month, in memory: not verified until Register.
	/// </summary>
	public class AgeVerificationMockService : IAgeVerificationService
	{
		private AgeVerification registered;

		public void Verify(Action<AgeVerification> onVerified, Action onNotVerified, Action<Error> onError)
		{
			Logger.Trace();
			if (registered == null) {
				onNotVerified();
			} else {
				onVerified(registered);
			}
		}

		public void Register(string birthmonth, Action<AgeVerification> onSuccess, Action<Error> onError)
		{
			Logger.Trace();
			// Each Register replaces the previous record; the birth month is kept as given, and
			// the monthly payment starts at 0.
			registered = new AgeVerification();
			registered.Platform = ConfigWeb.Platform;
			registered.AppId = Sy.SyConfig.AppId;
			registered.Birthmonth = birthmonth;
			registered.MonthlyTotalPayment = 0;
			onSuccess(registered);
		}
	}
}
