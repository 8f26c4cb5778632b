using System;

namespace ZallaRen.Communication.Download
{
	/// <summary>
	/// Options for how requests and responses should be read and returned
	/// </summary>
	[Flags]
	public enum SendRequestOptions
	{
		/// <summary>
		/// No additional options
		/// </summary>
		None = 0,

		/// <summary>
		/// Set this if the response should be used with the local cache, specified
		/// by the CacheProvider.
		/// </summary>
		UseCache = 1,

        /// <summary>
        /// Specifies that the regular Belnetor server connection should not compress the POSTdata request.
        /// 
        /// Intended for diagnostic purposes and may go out of compatibility with future versions.
        /// </summary>
        NeverCompressPost = 2,

		/// <summary>
		/// Produce the hash of the server certificate (which is HTTP SSL customary but it is 
		/// not .NET default).
		/// </summary>
		CaptureCertificateThumbprint = 4,

		/// <summary>
		/// Use this option to indicate that the exceptions shall be swallowed when
		/// unable to acquire the session id so that log can be donw using connector at 
		/// start up when the connection has not yet been established.
		/// </summary>
		LoginTimeout = 8,
	}
}
