namespace ZallaRen.Communication.LinkedIn
{
    /// <summary>
    /// Specifies the interface for the LinkedIn configuration.
    /// </summary>
    public interface ILinkedInConfiguration
    {
        /// <summary>
        /// Gets a value indicating whether LinkedIn is enabled at all.
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Gets the LinkedIn web UI URL to revoke the app access.
        /// </summary>
        string LinkedInRevokeUrl { get; }

        /// <summary>
        /// Gets the maximum number of characters allowed in a post.
        /// </summary>
        /// <remarks>Initially, the value was 350, however, at some point in June 2020 it was changed
        /// to 1300.</remarks>
        int LinkedInMaxCharacterCount { get; }
    }
}
