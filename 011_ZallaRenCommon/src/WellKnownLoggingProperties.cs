namespace ZallaRen.Common
{
    /// <summary>
    /// Well-known logging property names.
    /// </summary>
    public static class WellKnownLoggingProperties
    {
        /// <summary>
        /// The value equals the member name.
        /// </summary>
        public const string EntityId = "EntityId";
    }
}
