namespace ZallaRen.WindowsClient.OAuth
{
    /// <summary>
    /// Class containing common well known OAuth2 provider names for use with the <see cref="OAuth2Client"/>
    /// </summary>
    public static class WellKnownOAuth2Providers
    {
        /// <summary>
        /// CyveLia OAuth2 provider
        /// </summary>
        public const string CyveLia = @"cyvelia";
    }
}
