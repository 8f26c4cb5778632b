/*
 * Builds absolute Uri values for two fixed web pages: an asset page addressed by an Mri's Id, and
 * a password-reset page with an optional escaped login query.
 */
using System;

using JetBrains.Annotations;

namespace ZallaRen.Common
{
    /// <summary>
    /// A set of well known paths
    /// </summary>
    [PublicAPI]
    public static class WellKnownUriPaths
    {
        /// <summary>
        ///     Converts Mrins that have an Id to an Uri like "https://app.dataportal.example/amplify/asset/ABCD".
        /// </summary>
        /// <param name="path">Mri to convert</param>
        /// <exception cref="InvalidOperationException">Mri has no id</exception>
        public static Uri GetAssetUri(Mri path)
        {
            // An Mri without an Id is refused with InvalidOperationException before any Uri is
            // built. Id is appended to the path as it is, without escaping.
            if (!path.IsId)
            {
                throw new InvalidOperationException("Path must have an id to convert to amplify url.");
            }

            return new Uri("https://app.dataportal.example/amplify/asset/" + path.Id);
        }

        /// <summary>
        ///     Gets the Uri of the password reset page, with the login filled in when given.
        /// </summary>
        /// <param name="emailOrUserName">optional</param>
        public static Uri GetResetPasswordUri(string emailOrUserName)
        {
            // Null, empty or whitespace-only input gives the reset page with no query. Otherwise
            // EscapeDataString percent-encodes the login, so "user name" is sent as "user%20name".
            if (string.IsNullOrWhiteSpace(emailOrUserName))
            {
                return new Uri("https://password.dataportal.example");
            }

            return new Uri("https://password.dataportal.example/?login=" + Uri.EscapeDataString(emailOrUserName));
        }
    }
}
