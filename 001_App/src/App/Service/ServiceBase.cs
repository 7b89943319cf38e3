using System.Net;

namespace App.Service
{
    /// <summary>
    /// Base of the services that call the game server through HttpClient.
    /// </summary>
    public abstract class ServiceBase
    {
        protected ServiceBase()
        {
        }

        /// <summary>
        /// Escapes a value for a query string, e.g. "a b&c" becomes "a+b%26c".
        /// </summary>
        protected static string UrlEncode(string value)
        {
            return WebUtility.UrlEncode(value);
        }
    }
}
