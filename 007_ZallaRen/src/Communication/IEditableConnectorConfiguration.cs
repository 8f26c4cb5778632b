namespace ZallaRen.Communication
{
	/// <summary>
	/// The configuration for the connector
	/// </summary>
	public interface IEditableConnectorConfiguration : IConnectorConfiguration
	{
		/// <summary>
		/// Gets a value indicating whether this configuration is dirty (and should be saved/applied).
		/// </summary>
		/// <value><c>true</c> if this configuration is dirty (and should be saved/applied); otherwise, <c>false</c>.</value>
		bool IsAnyPropertyDirty { get; }

		/// <summary>
		/// Gets a value indicating whether this instance are credentials dirty. Used for writing a new windows account passwords in a Windows Service environment for example.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance are credentials dirty; otherwise, <c>false</c>.
		/// </value>
		bool AreCredentialsDirty { get; }

		/// <summary>
		/// The username to be used when connecting
		/// This will be used in combination with the password
		/// </summary>
		/// <value> The user name </value>
		string UserName { get; set; }

		/// <summary>
		/// The password to be used when connecting
		/// This will be used in combination with the username
		/// </summary>
		/// <value> The password </value>
		string Password { get; set; }

        /// <summary>
        /// How to use the <see cref="ProxyServerAddress"/> member for proxy usage.
        /// </summary>
        /// <remarks>The default value is: <see cref="ProxyUsage.Default"/></remarks>
        ProxyUsage ProxyUsage { get; set; }

        /// <summary>
        /// The proxy server and port Eg: webproxy:3128
        /// </summary>
        /// <value> The proxy server address. </value>
        string ProxyServerAddress { get; set; }

        /// <summary>
        /// The username used when connecting to the proxy server to be used when
        /// downloading data.
        /// </summary>
        /// <value> The proxy user name. </value>
        string ProxyUserName { get; set; }

        /// <summary>
        /// The password used when connecting to the proxy server to be used when
        /// downloading data.
        /// </summary>
        /// <value> The proxy password. </value>
        string ProxyPassword { get; set; }

        /// <summary>
        /// Specify if network authentication should be used when downloading - currently
        /// only supports Windows authentication with the current logged on user
        /// (Kerberos or NTLM)
        /// </summary>
        /// <value><c>true</c> if network authentication should be used; otherwise, <c>false</c>.</value>
        bool UseWindowsCredentials { get; set; }

        /// <summary>
        /// The timeout in seconds to wait for setup of the download (may be in seconds)
        /// </summary>
        /// <value> The request timeout. </value>
        int RequestTimeout { get; set; }

        /// <summary>
        /// The timeout in seconds to wait for the response of a request
        /// </summary>
        /// <value> The response timeout. </value>
        int ResponseTimeout { get; set; }

        /// <summary>
        /// Resets to default the RequestTimeout value.
        /// </summary>
        void ResetRequestTimeout();

        /// <summary>
        /// The delay in seconds before a retry is attempted after a failure - also used on
        /// server too many requests. Eg if this is set to 5 will wait 5, 15, 30 seconds etc
        /// for each retray attempt.
        /// </summary>
        /// <value> The retry delay. </value>
        int RetryDelay { get; set; }

        /// <summary>
        /// Resets to default the RetryDelay value.
        /// </summary>
        void ResetRetryDelay();

        /// <summary>
        /// The maximum number of retries to attempt before giving up on a download
        /// </summary>
        /// <value> The maximum retries. </value>
        int MaxRetries { get; set; }

        /// <summary>
        /// Resets to default the MaxRetries value.
        /// </summary>
        void ResetMaxRetries();

        /// <summary>
        /// The maximum number of connections that can be used to download
        /// </summary>
        /// <value> The maximum connections. </value>
        int MaxConnections { get; set; }

        /// <summary>
        /// Resets to default the MaxConnections value.
        /// </summary>
        void ResetMaxConnections();

        /// <summary>
        /// Resets to default the MaxConcurrentPerType value.
        /// </summary>
        void ResetMaxConcurrentPerType();

        /// <summary>
        /// The maximum number of (regular) connections that can be used to download. 
        /// Handles an upload to the wrong prefix causing upload and each
        /// server abort polling to use MaxConnections each.
        /// </summary>
        /// <value> The maximum concurrent connections per type. </value>
        int MaxConcurrentPerType { get; set; }

        /// <summary>
        /// Specifies that the regular Belnetor session should not be used and each download
        /// should create its own session.
        /// </summary>
        /// <value><c>true</c> if the regular session is not to be used; otherwise, <c>false</c>.</value>
        bool DisablePersistentCommunicationSession { get; set; }

        /// <summary>
        /// Resets to default the DisablePersistentCommunicationSession value.
        /// </summary>
        void ResetDisablePersistentCommunicationSession();

        /// <summary>
        /// Specifies that the regular Belnetor session should not be compressed. Intended for
        /// diagnostic purposes and may go out of compatibility with future versions.
        /// </summary>
        /// <value><c>true</c> if compression is to be disabled; otherwise, <c>false</c>.</value>
        bool DisableCompression { get; set; }

        /// <summary>
        /// Resets to default the DisableCompression value.
        /// </summary>
        void ResetDisableCompression();

        /// <summary>
        /// Specifies that the regular Belnetor session should not compress the POSTdata request.
        /// 
        /// Intended for diagnostic purposes and may go out of compatibility with future versions.
        /// </summary>
        /// <value><c>true</c> if compression of the POSTdata request is to be disabled; otherwise, <c>false</c>.</value>
        bool DisablePostCompression { get; set; }

        /// <summary>
        /// Resets to default the DisablePostCompression value.
        /// </summary>
        void ResetDisablePostCompression();

        /// <summary>
        /// Specifies whether the Expect: 100 continue option of HTTP should be
        /// used.
        /// </summary>
        /// <value>whether the the Expect: 100 continue options of HTTP should be used.</value>
        bool Expect100Continue { get; set; }

        /// <summary>
        /// Resets to default the Expect100Continue value.
        /// </summary>
        void ResetExpect100Continue();

        /// <summary>
        /// The name of the server to use to connect to if no default server name is 
        /// available from Belnetor Analytics configuration registry in this user context 
        /// (eg across domains etc).
        /// </summary>
        /// <value>The default server name.</value>
        string DefaultServer { get; set; }

        /// <summary>
        /// Resets to default the DefaultServer value.
        /// </summary>
        void ResetDefaultServer();

        /// <summary>
        /// Gets or sets the user agent.
        /// </summary>
        /// <value>The user agent.</value>
        string UserAgent { get; set; }

        /// <summary>
        /// Resets to default the UserAgent value.
        /// </summary>
        void ResetUserAgent();

        /// <summary>
        /// Gets or sets a value indicating whether the certificate from the 
        /// server is to be verified.
        /// </summary>
        /// <value>
        /// <c>true</c> if the certificate from the server is to be verified; otherwise, <c>false</c>.
        /// </value>
        bool VerifyServerCertificate { get; set; }

        /// <summary>
        /// Resets to default the VerifyServerCertificate value.
        /// </summary>
        void ResetVerifyServerCertificate();

        /// <summary>
        /// Specifies whether IPv4 or IPv6 or whatever gets used
        /// </summary>
        IPTypeUsage IPTypeUsage { get; set; }

        /// <summary>
        /// Resets to default the IPTypeUsage value.
        /// </summary>
        void ResetIPTypeUsage();

        /// <summary>
        /// Reports whether DefaultServer has been explicitly set, as opposed to holding a default
        /// value.
        /// </summary>
        bool IsDefaultServerAssigned();

        /// <summary>
        /// A bit combination of enabled protocols stored as an int; the value must be cast to its
        /// flag set and not treated as a count.
        /// </summary>
        int SecurityProtocols { get; set; }

        /// <summary>
        /// Each Reset method restores only its own setting; ResetAllToDefault resets all of them
        /// together.
        /// </summary>
        void ResetSecurityProtocols();



		#region Clone
		/// <summary>
		/// Returns a separate editable copy, so changes to the copy do not affect this
		/// configuration until it is applied.
		/// </summary>
		IEditableConnectorConfiguration Clone();


		/// <summary>
		/// Resets all to default.
		/// <remarks>Useful when constructing from XML directly to avoid corrupting the registry values.</remarks>
		/// </summary>
		void ResetAllToDefault();
		#endregion Clone
	}
}
