namespace ZallaRen.AnalyticsProperties
{
    using System;

    /// <summary>
    /// These are bit flags and may be combined. For example, Chart | Table equals 0x0C. New members
    /// need an unused power of two.
    /// </summary>
    [Flags]
    public enum AnalysisDataCapabilities
    {
        /// <summary>
        ///     No capabilities are needed.
        /// </summary>
        None = 0,
        /// <summary>
        ///     This analysis provides source data of the document.     
        /// </summary>
        Source = 0x1,
        /// <summary>
        ///     This analysis provides data to the document.
        /// </summary>
        TimeSeries = 0x2,
        /// <summary>
        ///     This analysis provides chart data.
        /// </summary>
        Chart = 0x4,
        /// <summary>
        ///     This analysis provides tabular data.
        /// </summary>
        Table = 0x8,
        /// <summary>
        ///     This analysis provides report data.
        /// </summary>
        Report = 0x10,
        /// <summary>
        ///     This analysis provides ordinal series data.
        /// </summary>
        OrdinalSeries = 0x20,
        /// <summary>
        ///     Analysis has a verb containing information about what it needs to get input from its incoming route.
        /// </summary>
        UsedFunctions = 0x40,
        /// <summary>
        ///     Analysis has a property that exposes calculated results.
        /// </summary>
        ExposedSeries = 0x80,
        /// <summary>
        ///     This analysis provides matrix data.
        /// </summary>
        Matrix = 0x100,
        /// <summary>
        ///     The presentation shows information about its input beyond the series values (a bar chart's columns).
        /// </summary>
        InterestingInputInformation = 0x4000,
        /// <summary>
        ///     One channel of this analysis takes several input series.
        /// </summary>
        MultipleInputsPerChannel = 0x8000,
        /// <summary>
        ///     Analysis generates and consumes discontinued series data.
        /// </summary>
        DiscontinuedSeries = 0x200,
        /// <summary>
        ///     Signals that the analysis provides the GetPresentationSize method to estimate the size that is needed
        ///     for displaying the analysis.
        /// </summary>
        ProvidesPresentationSize = 0x400,
        /// <summary>
        ///     This analysis provides a graphic of general nature to the user, not needing interpretation as a chart.
        /// </summary>
        Presentation = 0x800,
        /// <summary>
        ///     This analysis gives the series that a calculated document returns (a macro's output).
        /// </summary>
        SeriesResult = 0x1000,
        /// <summary>
        ///     This analysis puts out a series with its metadata as an entity (a macro document).
        /// </summary>
        EntityOutput = 0x2000,
        /// <summary>
        ///     This analysis gives analysis properties that can be copied to another document.
        /// </summary>
        AnalysisProperties = 0x10000,
        /// <summary>
        ///     This analysis gives a parameter set rather than data; it is never duplicated.
        /// </summary>
        ParameterSet = 0x20000,
        /// <summary>
        ///     This analysis is placed under a parent of its own that only carries it in the tree.
        /// </summary>
        NeedsFakeParent = 0x40000,
    }
}
