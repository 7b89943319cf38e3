/*
 * Platform queries; the mock services treat a null GetSession as logged out.
 */
namespace Sollevik
{
	public interface IPlatform
	{
		void Init();
		Session GetSession();
		string GetGuid();
		string GetLanguage();
		string GetStore();
		string GetAppVersion();
		string GetCountry();
	}
}
