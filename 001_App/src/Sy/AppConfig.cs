/*
 * The three deployment environments, as an enum nested in AppConfig.
 */
namespace Sy
{
	public static class AppConfig
	{
		public enum Environment
		{
			DEVELOPMENT,
			STAGING,
			PRODUCTION,
		}
	}
}
