using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

using JetBrains.Annotations;

namespace ZallaRen.Common.Dtos
{
    /// <summary>
    /// Defines constants specific to the IdentityServer 8 implementation of OpenId Connect.
    /// </summary>
    [PublicAPI]
    public static class IdentityServer8
    {
        /// <summary>
        /// Common constants regarding IS8 DenyAuthorizationDetails error details.
        /// </summary>
        public static class DenyAuthorizationDetails
        {
            /// <summary>
            /// Constants regarding "User should login with third party authenticator" detail.
            /// </summary>
            public static class UserShouldLoginWithThirdPartyAuthenticator
            {
                /// <summary>
                /// The "error" value.
                /// </summary>
                public const string AuthorizationError = "interaction_required";

                /// <summary>
                /// Prefix of the error_description value. BuildErrorDescription writes it and
                /// TryGetUsername reads it, so both always use the same prefix.
                /// </summary>
                private const string AuthorizationErrorDescription = "ThirdPartyAuthentication:";

                /// <summary>
                /// Builds a detail description string using the <paramref name="username"/>.
                /// </summary>
                /// <param name="username">The username.</param>
                /// <returns>The description.</returns>
                public static string BuildErrorDescription(string username)
                {
                    // No separator or escaping is added. "user1" gives
                    // "ThirdPartyAuthentication:user1". A null username gives just the prefix,
                    // which TryGetUsername then rejects.
                    return AuthorizationErrorDescription + username;
                }

                /// <summary>
                /// <para>
                /// Tries to parse the username from the <paramref name="data"/> dictionary, which must contain
                /// at least one key-value pair with the key "error_description" with a value that starts with
                /// <see cref="AuthorizationErrorDescription"/>.
                /// </para>
                /// <para>
                /// The remainder of the value string is used as the username to use when logging in with a third
                /// party authenticator.
                /// </para>
                /// </summary>
                /// <param name="data">The dictionary.</param>
                /// <param name="username">The username parsed from the <paramref name="data"/> dictionary if any.</param>
                /// <returns><see langword="bool"/> indicating success or failure.</returns>
                public static bool TryGetUsername(IDictionary data, [NotNullWhen(true)] out string username)
                {
                    // A null dictionary or a missing "error_description" key returns false.
                    if (data != null && data.Contains(Keys.AuthorizationErrorDescription))
                    {
                        // A value that is not a string is treated as missing.
                        var value = data[Keys.AuthorizationErrorDescription] as string;
                        // The prefix comparison is case-sensitive.
                        if (value != null && value.StartsWith(AuthorizationErrorDescription, StringComparison.InvariantCulture))
                        {
                            // The remainder is kept as is, including any whitespace around it.
                            username = value.Substring(AuthorizationErrorDescription.Length);
                            if (string.IsNullOrWhiteSpace(username))
                            {
                                // An empty or whitespace-only remainder fails and sets username to
                                // null, which keeps the NotNullWhen(true) contract.
                                username = null;
                                return false;
                            }

                            return true;
                        }
                    }

                    username = null;
                    return false;
                }
            }

            /// <summary>
            /// The well-known keys.
            /// </summary>
            public static class Keys
            {
                /// <summary>
                /// The key "error"
                /// </summary>
                public const string AuthorizationError = "error";

                /// <summary>
                /// The key "error_description"
                /// </summary>
                public const string AuthorizationErrorDescription = "error_description";
            }
        }
    }
}
