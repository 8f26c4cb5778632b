/*
 * Builds the web addresses for an asset page and for the password-reset page.
 */
using System;

namespace ZallaRen.Common
{
    public static class WellKnownUriPaths
    {
        public static Uri GetAssetUri(Mri path)
        {
            // Only an Mri that IsId can be turned into an asset page address; anything else throws
            // InvalidOperationException.
            if (!path.IsId)
            {
                throw new InvalidOperationException("Path must have an id to convert to amplify url.");
            }

            return new Uri("https://app.analytics.example/amplify/asset/" + path.Id);
        }

        public static Uri GetResetPasswordUri(string emailOrUserName)
        {
            // A null or blank login gives the page with no query; otherwise the login is escaped
            // into a "login" parameter.
            if (string.IsNullOrWhiteSpace(emailOrUserName))
            {
                return new Uri("https://password.analytics.example");
            }

            return new Uri("https://password.analytics.example/?login=" + Uri.EscapeDataString(emailOrUserName));
        }
    }
}
