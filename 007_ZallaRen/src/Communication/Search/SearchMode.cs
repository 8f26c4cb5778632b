namespace ZallaRen.Communication.Search
{
    /// <summary>
    /// Defines the special search mode that is used for the search engine's Contains or RegEx search.
    /// </summary>
    public enum SearchMode
    {
        /// <summary>
        /// No special mode.
        /// </summary>
        None,

        /// <summary>
        /// Use "contains" mode, i.e., a contains search is done on the fields with the terms belonging to the search phrases.
        /// </summary>
        Contains,

        /// <summary>
        /// Use regular expression "contains" mode, i.e., parts of the words in the search phrases shall be matched.
        /// </summary>
        RegExContains
    }
}
