using System.Net;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    /// <summary>
    /// URL-encodes a query value for the central database, spaces becoming '+'.
    /// </summary>
    internal static class UrlEncodeWithSpaceAddition
    {
        public static string EncodeString(string value) => WebUtility.UrlEncode(value ?? string.Empty);
    }
}
