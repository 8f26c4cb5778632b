
/*
 * Defines a fixed set of analysis-type names as public string constants in one static class. Most
 * values come from nameof, so each equals its own identifier, but a few hold a literal that
 * differs from it. Because these are const, C# copies each value into any assembly that references
 * it at compile time, so a changed value reaches that assembly only after it is rebuilt.
 */
namespace ZallaRen.Analytics.Analyses
{
	/// <summary>
	/// Provides the canonical names of WellKnown Analysis types.
	/// </summary>
	public static class WellKnownAnalysisNames
	{
        /// <summary>
        /// nameof yields the identifier text, so this value is "Formula", and renaming any
        /// nameof-based constant also changes its string.
        /// </summary>
        public const string Formula = nameof(Formula);
        public const string SeriesList = nameof(SeriesList);
	    public const string RateOfChange = nameof(RateOfChange);
	    public const string Lag = nameof(Lag);
	    public const string Rebase = nameof(Rebase);
	    public const string Smoothing = nameof(Smoothing);
	    public const string TimeChart = nameof(TimeChart);
	    /// <summary>
	    /// The value is the literal "CategoryChart", so renaming this constant leaves the string
	    /// unchanged, while editing the literal changes the name itself.
	    /// </summary>
	    public const string OrdinalChart = "CategoryChart";
	    public const string ScatterChart = nameof(ScatterChart);
	    public const string OrdinalScatterChart = nameof(OrdinalScatterChart);
	    public const string Variables = nameof(Variables);
	    /// <summary>
	    /// The value is "Table", not the identifier. The next line's value is "OrdinalTable", so
	    /// the two table names differ only by that prefix.
	    /// </summary>
	    public const string TimeSeriesTable = "Table";
	    public const string OrdinalSeriesTable = "OrdinalTable";
        public const string OrdinalBarChart = nameof(OrdinalBarChart);
        public const string OrdinalPieChart = nameof(OrdinalPieChart);
	    public const string SeriesReportGenerator = nameof(SeriesReportGenerator);
	    public const string Report = nameof(Report);
	    public const string SeasonalAdjustment = nameof(SeasonalAdjustment);
	    public const string SeasonalAdjustmentX13 = nameof(SeasonalAdjustmentX13);
	    public const string Aggregate = nameof(Aggregate);
	    public const string Arithmetic = nameof(Arithmetic);
        public const string Statistics = nameof(Statistics);
        public const string Regression = nameof(Regression);
        public const string Performance = nameof(Performance);
        public const string Correlation = nameof(Correlation);
        public const string Slice = nameof(Slice);
        public const string Scalar = nameof(Scalar);
        public const string Scalar2 = nameof(Scalar2);
        public const string Covariation = nameof(Covariation);
        public const string CrossSection = nameof(CrossSection);
        public const string Forecast = nameof(Forecast);
        public const string IndexBuilder = nameof(IndexBuilder);
        public const string FrequencyConversion = nameof(FrequencyConversion);
        public const string YieldCurve = nameof(YieldCurve);
        public const string ZeroRate = nameof(ZeroRate);
        public const string Statistics2 = nameof(Statistics2);
        public const string Detrend = nameof(Detrend);
        public const string MyCalculatedSeries = nameof(MyCalculatedSeries);
        public const string CrossVariance = nameof(CrossVariance);
        public const string MatrixTable = nameof(MatrixTable);
        public const string Sorting  = nameof(Sorting);
        public const string Histogram  = nameof(Histogram);
        public const string RollingRegression  = nameof(RollingRegression);
        public const string PrincipalComponent  = nameof(PrincipalComponent);
        public const string VectorAutoregression  = nameof(VectorAutoregression);
        public const string Binder = nameof(Binder);
        public const string UnitRootTest  = nameof(UnitRootTest);
        public const string RollingPrincipalComponent  = nameof(RollingPrincipalComponent);
        /// <summary>
        /// The value ends in "Analysis" rather than "Presentation".
        /// </summary>
        public const string MacroOutputPresentation  = "MacroOutputAnalysis";
        /// <summary>
        /// The casing comes from the literal, so the value is "ARIMA", not "Arima".
        /// </summary>
        public const string Arima  = "ARIMA";
        public const string Transpose = nameof(Transpose);
        /// <summary>
        /// The value is "Debug", following the same nameof rule.
        /// </summary>
        public const string Debug = nameof(Debug);
    }
}
