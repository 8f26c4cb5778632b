namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// Describes which group an analysis / feature belong to, designating the kind of handling that should be applied
    /// upon conversion to time series data.
    /// </summary>
    public enum AnalysisGroupKind
    {
        /// <summary>
        /// Analysis is a presentation. This is usually final, although there could be chain of presentations (for
        /// instance a chart that passes its source to an html table). Some tabular provider can also provide statistical
        /// functions, such as an allocation by month.
        /// </summary>
        Presentations = 0,
        /// <summary>
        /// Analysis is a time series transformation which can not operate on result of an incomplete function call. Examples
        /// could be moving averages, year-over-year displays, etc.
        /// </summary>
        Transformations = 1,
        /// <summary>
        /// Analysis combines multiple series and can only operate once for each combination of series. Examples could
        /// be mathematical calculations, subtracting or adding series together, etc.
        /// </summary>
        Calculus = 2,
        /// <summary>
        /// Analysis combines multiple series, but can operate iteratively on any series.
        /// </summary>
        SeriesOperations = 3,
        /// <summary>
        /// Analysis filters the object, i.e. generates a sort of sub-series with some mask. This could generates a selection
        /// of dates where particular conditions occur, or a vector of true or false. Depending on circumstances, the result
        /// does not necessarily have to be time series.
        /// </summary>
        Filters = 4,
        /// <summary>
        /// Analysis generates another kind of ordinal or not ordinal data set, perhaps applying distribution or regression
        /// methodology.
        /// </summary>
        Statistical = 5,
        /// <summary>
        /// The value 6 is not assigned; the numbers are explicit, so keep existing values stable
        /// when adding members.
        /// </summary>
        FixedIncome = 7,
    }

}
