namespace Sy
{
	/// <summary>
	/// HTTP statuses, plus the negative codes of failures that never got an HTTP answer.
	/// </summary>
	public enum HttpStatusCode
	{
		Unknown = -1,
		ConnectionFailed = -2,
		EmptyResponse = -3,
		ParserFailed = -4,
		ApplicationError = -5,

		Ok = 200,
		Unauthorized = 401,
		NotFound = 404,
		RequestTimeout = 408,
		InternalServerError = 500,
		ServiceUnavailable = 503,
	}
}
