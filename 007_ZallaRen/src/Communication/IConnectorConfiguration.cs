namespace ZallaRen.Communication
{
	/// <summary>
	/// The configuration for the connector
	/// </summary>
	public interface IConnectorConfiguration
	{
        /// <summary>
        /// The username to be used when connecting
        /// This will be used in combination with the password
        /// </summary>
        /// <value> The user name </value>
        string UserName { get; }

        /// <summary>
        /// The password to be used when connecting
        /// This will be used in combination with the username
        /// </summary>
        /// <value> The password </value>
        string Password { get; }

        /// <summary>
        /// How to use the <see cref="ProxyServerAddress"/> member for proxy usage.
        /// </summary>
        /// <remarks>The default value is: <see cref="ProxyUsage.Default"/></remarks>
        ProxyUsage ProxyUsage { get; }


        /// <summary>
        /// The proxy server and port Eg: webproxy:3128
        /// </summary>
        /// <value> The proxy server address. </value>
        string ProxyServerAddress { get; }

        /// <summary>
        /// The username used when connecting to the proxy server to be used when
        /// downloading data.
        /// </summary>
        /// <value> The proxy user name. </value>
        string ProxyUserName { get; }

        /// <summary>
        /// The password used when connecting to the proxy server to be used when
        /// downloading data.
        /// </summary>
        /// <value> The proxy password. </value>
        string ProxyPassword { get; }

        /// <summary>
        /// Specify if network authentication should be used when downloading - currently
        /// only supports Windows authentication with the current logged on user
        /// (Kerberos or NTLM)
        /// </summary>
        /// <value><c>true</c> if network authentication should be used; otherwise, <c>false</c>.</value>
        bool UseWindowsCredentials { get; }

        /// <summary>
        /// The timeout in seconds to wait for setup of the download (may be in seconds)
        /// </summary>
        /// <value> The request timeout. </value>
        int RequestTimeout { get; }

        /// <summary>
        /// The timeout in seconds to wait while the client is redirected to the SSO portal
        /// </summary>
        /// <value> The login request timeout. </value>
        int LoginRequestTimeout { get; }

        /// <summary>
        /// The timeout in seconds to wait for the response of a request (may be in seconds)
        /// </summary>
        /// <value> The response timeout. </value>
        int ResponseTimeout { get; }

        /// <summary>
        /// The delay in seconds before a retry is attempted after a failure - also used on
        /// server too many requests. Eg if this is set to 5 will wait 5, 15, 30 seconds etc
        /// for each retray attempt.
        /// </summary>
        /// <value> The retry delay. </value>
        int RetryDelay { get; }

        /// <summary>
        /// The delay in seconds before a retry is attempted after a failure and a few attempts had already been made.
        /// This handles potential user permission issues that would take 10-15 minutes to resolve at worst.
        /// </summary>
        /// <value> The second retry delay. </value>
        int SecondRetryDelay { get; }

        /// <summary>
        /// The maximum number of retries to attempt before giving up on a download
        /// </summary>
        /// <value> The maximum retries. </value>
        int MaxRetries { get; }

        /// <summary>
        /// The maximum number of retries to attempt due to server too many requests error.
        /// Had to separate this from MaxRetries otherwise one can run into endless loops of
        /// retries if Too Many requests occurs repeatedly.
        /// </summary>
        int MaxTooManyRetries { get; }

        /// <summary>
        /// The maximum number of connections that can be used to download
        /// </summary>
        /// <value> The maximum connections. </value>
        int MaxConnections { get; }


        /// <summary>
        /// The maximum number of (regular) connections that can be used to download. 
        /// Handles an upload to the wrong prefix causing upload and each
        /// server abort polling to use MaxConnections each.
        /// </summary>
        /// <value> The maximum concurrent connections per type. </value>
        int MaxConcurrentPerType { get; }

        /// <summary>
        /// The maximum length of a URL accepted by the load balancer BEFORE the actual
        /// host path - taken from hostpath plus serable path (eg no name no url encoding) being longer
        /// than this value. A reserve of legend+query param is calculated and counted down on size 
        /// of a filerequest with high number of site codes. 
        /// 
        /// </summary>
        /// <value> The maximum URL length. </value>
        int MaxUrlLength { get; }

        /// <summary>
        /// Specifies that each persistent Belnetor session should not be used and each download
        /// should create its own session.
        /// </summary>
        /// <value><c>true</c> if the regular session is not to be used; otherwise, <c>false</c>.</value>
        bool DisablePersistentCommunicationSession { get; }


        /// <summary>
        /// Specifies that the regular Belnetor session should not be compressed. Intended for
        /// diagnostic purposes and may go out of compatibility with future versions.
        /// </summary>
        /// <value><c>true</c> if compression is to be disabled; otherwise, <c>false</c>.</value>
        bool DisableCompression { get; }


        /// <summary>
        /// Specifies that the regular Belnetor session should not compress the POSTdata request.
        /// 
        /// Intended for diagnostic purposes and may go out of compatibility with future versions.
        /// </summary>
        /// <value><c>true</c> if compression of the POSTdata request is to be disabled; otherwise, <c>false</c>.</value>
        bool DisablePostCompression { get; }


        /// <summary>
        /// Specifies whether the Expect: 100 continue option of HTTP should be
        /// used.
        /// </summary>
        /// <value>whether the the Expect: 100 continue options of HTTP should be used.</value>
        bool Expect100Continue { get; }

        /// <summary>
        /// Gets the user agent.
        /// </summary>
        /// <value>The user agent.</value>
        string UserAgent { get; }

        /// <summary>
        /// Gets the name of the server to use to connect to if no default server name is 
        /// available from Belnetor Analytics configuration registry in this user context 
        /// (eg across domains etc).
        /// </summary>
        /// <value>The default server name.</value>
        string DefaultServer { get; }

        /// <summary>
        /// True only when DefaultServer comes from an explicit assignment; callers use it to tell
        /// an assigned server from the fallback.
        /// </summary>
        bool IsDefaultServerAssigned();

        /// <summary>
        /// Gets IP protocol IPv4 or IPv6 or anything
        /// </summary>
        /// <returns>Type of IP protocol to use</returns>
        IPTypeUsage IPTypeUsage { get; }

        /// <summary>
        /// Gets a value indicating whether the server order should be tested.
        /// </summary>
        /// <returns><c>true</c> if [test for server order]; otherwise, <c>false</c>.</returns>
        bool TestForServerOrder { get; }

        /// <summary>
        /// Gets a value indicating whether the server certificate should be verified
        /// </summary>
        /// <value>
        /// <c>true</c> if [verify server certificate]; otherwise, <c>false</c>.
        /// </value>
        bool VerifyServerCertificate { get; }

        /// <summary>
        /// Gets a value Enabling the security Protocols like Sec 128, SSL3, TLS 1.0
        /// </summary>
        /// <value>
        /// The integer Value of it.
        /// </value>
        int SecurityProtocols { get; }
    }
}
