/*
 * Carries a failed API call's HTTP status, app code and message, which are read-only after
 * construction.
 */
namespace Sy
{
	public class SyApiError
	{
		public const int VERSION_CHANGE_APP_CODE = 980000;

		public HttpStatusCode Code { get; private set; }
		public int AppCode { get; private set; }
		public string Message { get; private set; }

		/// <summary>
		/// AppCode stays 0 with this constructor, so IsVersionChange is false for such errors.
		/// </summary>
		public SyApiError(HttpStatusCode code, string message)
		{
			Code = code;
			Message = message;
		}

		public SyApiError(int appCode, HttpStatusCode code, string message)
		{
			AppCode = appCode;
			Code = code;
			Message = message;
		}

		// The server answers 503 while it is down for maintenance.
		public bool IsMaintenance()
		{
			return Code == HttpStatusCode.ServiceUnavailable;
		}

		public bool IsVersionChange()
		{
			// Only AppCode decides this; the HTTP status is not consulted.
			return AppCode == VERSION_CHANGE_APP_CODE;
		}
	}
}
