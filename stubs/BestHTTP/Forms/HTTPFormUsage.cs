// Stand-in for BestHTTP's form kinds: every form is sent url-encoded, as a Unity WWWForm without binary fields is.
namespace BestHTTP.Forms
{
	public enum HTTPFormUsage
	{
		Unity,
	}
}
