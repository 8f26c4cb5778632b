/*
 * Encodes and decodes the denial reason for a user who must sign in through a third-party
 * authenticator. The description is a fixed prefix plus the username, and TryGetUsername reads it
 * back from the "error_description" entry of a dictionary.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.Common.Dtos
{
	// ReSharper disable once InconsistentNaming
	public static class IdentityServer8
	{
		public static class DenyAuthorizationDetails
		{
			public static class UserShouldLoginWithThirdPartyAuthenticator
			{
				public const string AuthorizationError = "interaction_required";
				private const string AuthorizationErrorDescription = "ThirdPartyAuthentication:";

				public static string BuildErrorDescription(string username)
				{
					return AuthorizationErrorDescription + username;
				}

				public static bool TryGetUsername(
					IDictionary data,
					[NotNullWhen(true)] out string username)
				{
					if (data != null && data.Contains(Keys.AuthorizationErrorDescription))
					{
						var errorDescription = data[Keys.AuthorizationErrorDescription] as string;

						// Anything after the prefix is the username; a non-string value fails the
						// as-cast and ends in false.
						if (errorDescription != null && errorDescription.StartsWith(AuthorizationErrorDescription, StringComparison.InvariantCulture))
						{
							username = errorDescription.Substring(AuthorizationErrorDescription.Length);
							// A description that is only the prefix, or the prefix plus
							// whitespace, yields false with a null username.
							if (string.IsNullOrWhiteSpace(username))
							{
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

			public static class Keys
			{
				public const string AuthorizationError = "error";
				public const string AuthorizationErrorDescription = "error_description";
			}
		}
	}
}
