namespace ZallaRen.Clients.TokenExchange
{
	/// <summary>
	/// Route segments and query keys for the token exchange service; they are sent on the wire, so
	/// renaming them breaks the protocol.
	/// </summary>
	public static class TokenExchangeEndpoints
	{
		public const string Route = "tokenexchange";

        /// <summary>
        /// Returns a user's access token for a specific service.
        /// </summary>
		public static class ConnectAndGetToken
		{
			/// <summary>
			/// Route casing differs between endpoints, so each value must be kept exactly as shown.
			/// </summary>
			public const string Route = "connectandgettoken";
			/// <summary>
			/// The client id key is snake_case here, while SchemeInfoFromProviderAndClientId uses
			/// "clientId"; the two are not interchangeable.
			/// </summary>
			public const string ClientIdKey = "client_id";
			public const string ScopeKey = "scope";
		}

		/// <summary>
		/// Returns a user's access token for a specific service.
		/// </summary>
		public static class GetToken
		{
			public const string Route = "GetToken";
			public const string ClientIdKey = "client_id";
			public const string ScopeKey = "scope";
		}

        /// <summary>
        /// Returns information about a specific authentication scheme
        /// </summary>
        public static class SchemeInfo
        {
            public const string Route = "SchemeInfo";
            public const string SchemeNameKey = "schemeName";
        }

        /// <summary>
        /// Returns information about a specific authentication scheme
        /// </summary>
        public static class SchemeInfoFromProviderAndClientId
        {
            public const string Route = "SchemeInfoFromProviderAndClientId";

            public const string ProviderShortNameKey = "providerShortName";
            /// <summary>
            /// camelCase, unlike the "client_id" keys used by the token routes.
            /// </summary>
            public const string ClientIdKey = "clientId";
        }

        /// <summary>
        /// Returns information about the authentication scheme that is bound to a specific user name.
        /// </summary>
        public static class SchemeInfoFromUserName
        {
			public const string Route = "SchemeInfoFromUserName";
			public const string UserNameKey = "userName";
		}
	}
}
