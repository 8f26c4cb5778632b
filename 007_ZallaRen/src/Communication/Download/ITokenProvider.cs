using System.Threading.Tasks;

namespace ZallaRen.Communication.Download
{
	/// <summary>
	/// Provides an access token appropriate for HTTP authentication
	/// </summary>
	public interface ITokenProvider
	{
		/// <summary>
		/// Returns an HTTP Authorization header value that can be used as bearer token
		/// </summary>
		Task<(string authHeader, string sessionId)> FindToken();

		/// <summary>
		/// Invalidates the token
		/// </summary>
		bool InvalidateToken(string token);
	}
}
