namespace ZallaRen.Communication.Search
{
    /// <summary>
    /// Search operation mode.
    /// </summary>
    public enum SearchMode
    {
        #region Values

        /// <summary>
        /// Search for activity default:
        /// Filters: text, released since, released before
        /// OR
        /// Filters: text, updated since, updated before.
        /// </summary>
        Default,

        /// <summary>
        /// Search using all properties and filters:
        /// AND
        /// Filters: text, updated since, updated before,
        /// OR
        /// Filters: name, access type, last release, last update, history type, schedule, entities, price index, release description, data source.
        /// </summary>
        FullBody,

        /// <summary>
        /// Search using text filter for only these properties:
        /// AND
        /// Filters: text, updated since, updated before.
        /// </summary>
        NoMeta,

        /// <summary>
        /// Search for release schedule:
        /// AND
        /// Filters: text, updated since, updated before,
        /// OR
        /// Filters: history type, schedule, holidays.
        /// </summary>
        ReleaseSchedule,

        /// <summary>
        /// Search for documents updated after or on a given date.
        /// </summary>
        UpdatedAtOrAfter,

        /// <summary>
        /// Search for documents updated before a given date.
        /// </summary>
        UpdatedBefore
        #endregion Values
    }
}
