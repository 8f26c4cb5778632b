namespace ZallaRen.Communication.LinkedIn
{
    using System;

    /// <summary>
    /// Defines a settings class for LinkedIn.
    /// </summary>
    public interface ILinkedInSettings
    {
        /// <summary>
        /// Gets or sets the LinkedIn user token.
        /// </summary>
        string UserToken { get; set; }

        /// <summary>
        /// Gets or sets the LinkedIn user token expiration.
        /// </summary>
        DateTime? UserTokenExpiration { get; set; }

        /// <summary>
        /// Resets all settings to default.
        /// </summary>
        void ResetAllToDefault();
    }
}
