namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// Defines the update mode.
    /// </summary>
    public enum UpdateMode
    {
        /// <summary>
        /// Updates only the titles.
        /// </summary>
        Incremental,

        /// <summary>
        /// Updates also the indexing.
        /// </summary>
        Full
    }
}
