/*
 * Checks how ErrorProvider turns a SyApiError into the error dialog's action and code, and how
 * SyServerConfig decides from the server's app_version that the app is too old.
 */
using System.Collections;
using App.Util;
using Sy;
using Xunit;

namespace App.Tests
{
	public class ErrorRuleTests
	{
		/// <summary>
		/// Codes chosen at the edges of each range: 110000 and 110100 restart, 110101 and 110500
		/// reload, and 100001 and 110501, one on either side, retry the URL.
		/// </summary>
		[Theory]
		[InlineData(100001, ErrorActionState.RetryUrl)]
		[InlineData(110000, ErrorActionState.AppRestart)]
		[InlineData(110100, ErrorActionState.AppRestart)]
		[InlineData(110101, ErrorActionState.ReloadScene)]
		[InlineData(110500, ErrorActionState.ReloadScene)]
		[InlineData(110501, ErrorActionState.RetryUrl)]
		public void TheServersCodeChoosesWhatTheErrorDialogDoes(int appCode, ErrorActionState expected)
		{
			var error = new SyApiError(appCode, HttpStatusCode.ApplicationError, "from the server");
			var provider = new ErrorProvider(error, "/user/get", null);
			Assert.Equal(expected, provider.ErrorActionState);
			Assert.Equal(appCode, provider.ErrorCode);
		}

		[Fact]
		public void AMissingAnswerRestartsTheApp()
		{
			// A not-found answer with no app code reports the HTTP status, 404, as its code and
			// restarts the app.
			var provider = new ErrorProvider(new SyApiError(HttpStatusCode.NotFound, "no data"), "/user/get", null);
			Assert.Equal(ErrorActionState.AppRestart, provider.ErrorActionState);
			Assert.Equal(404, provider.ErrorCode);
		}

		[Theory]
		[InlineData("1.0.1", true)]
		[InlineData("1.0.0", false)]
		[InlineData("0.9.99", false)]
		public void AServerVersionAboveTheAppsAsksForTheVersionUp(string serverVersion, bool low)
		{
			// Replaces the shared static config with one holding only app_version, so later
			// readers of SyServerConfig.config in the same process see this value; only 1.0.1,
			// above 1.0.0, counts as low.
			SyServerConfig.config = new Hashtable { { "app_version", serverVersion } };
			Assert.Equal(low, SyServerConfig.IsLowVersion);
		}
	}
}
