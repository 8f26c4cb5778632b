/*
 * Holds the string names that identify analysis node types as compile-time constants, plus two
 * helpers that classify a name as a time or ordinal chart, or as a scatter chart. Because the
 * members are const, their values are copied into calling assemblies at build time, so changing a
 * value needs those callers rebuilt too. Several stored values differ from their member names:
 * OrdinalChart is "CategoryChart", TimeSeriesTable is "Table", OrdinalSeriesTable is
 * "OrdinalTable", MacroOutputPresentation is "MacroOutputAnalysis" and Arima is "ARIMA".
 * Comparisons must therefore use the constant, never the member name as text. Both helpers use a
 * switch over the constants, which is an exact, case-sensitive match.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.Common
{
    /// <summary>
    ///     Contains a list of well-known analyses names used in
    ///     <see cref="AbstractGraphDocument" /> for example.
    /// </summary>
    public static class WellKnownAnalysisNames
    {
        /// <summary>
        ///     Gets the name of the Formula Analysis node - <seealso cref="FormulaNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Formula = "Formula";

        /// <summary>
        ///     Gets the name of the Series List Analysis node <seealso cref="SeriesListNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string SeriesList = "SeriesList";

        /// <summary>
        ///     Gets the name of the Rate Of Change Analysis node
        ///     <seealso cref="RateOfChangeNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string RateOfChange = "RateOfChange";

        /// <summary>
        ///     Gets the name of the Lag Analysis node <seealso cref="LagNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Lag = "Lag";

        /// <summary>
        ///     Gets the name of the Rebase Analysis node <seealso cref="RebaseNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Rebase = "Rebase";

        /// <summary>
        ///     Gets the name of the Smoothing Analysis node <seealso cref="SmoothingNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Smoothing = "Smoothing";

        /// <summary>
        ///     Gets the name of the Time Chart Output Analysis node
        ///     <seealso cref="TimeChartNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string TimeChart = "TimeChart";

        /// <summary>
        ///     Gets the name of the Ordinal Chart Output Analysis node
        ///     <seealso cref="OrdinalChartNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string OrdinalChart = "CategoryChart";

        /// <summary>
        ///     Gets the name of the Scatter Chart Output Analysis node
        ///     <seealso cref="ScatterChartNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string ScatterChart = "ScatterChart";

        /// <summary>
        ///     Gets the name of the Ordinal Scatter Chart Output Analysis
        ///     node <seealso cref="OrdinalScatterChartNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string OrdinalScatterChart = "OrdinalScatterChart";

        /// <summary>
        ///     Gets the name of the Variables Analysis node
        ///     <seealso cref="TimeSeriesTableNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Variables = "Variables";

        /// <summary>
        ///     Gets the name of the Table Output Analysis node
        ///     <seealso cref="TimeSeriesTableNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string TimeSeriesTable = "Table";

        /// <summary>
        ///     Gets the name of the Ordinal Table Output Analysis node
        ///     <seealso cref="OrdinalSeriesTableNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string OrdinalSeriesTable = "OrdinalTable";

        /// <summary>
        ///     Gets the name of the Bar Chart Output Analysis node
        ///     <seealso cref="BarChartNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string OrdinalBarChart = "OrdinalBarChart";

        /// <summary>
        ///     Gets the name of the Pie Chart Output Analysis node
        ///     <seealso cref="PieChartNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string OrdinalPieChart = "OrdinalPieChart";

        /// <summary>
        ///     Gets the name of the Report Generator Analysis node
        ///     <seealso cref="SeriesReportGeneratorNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string SeriesReportGenerator = "SeriesReportGenerator";

        /// <summary>
        ///     Gets the name of the Report Output Analysis node
        ///     <seealso cref="ReportNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Report = "Report";

        /// <summary>
        ///     Gets the name of the Seasonal Adjustment Analysis node
        ///     <seealso cref="SeasonalAdjustmentNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string SeasonalAdjustment = "SeasonalAdjustment";

        /// <summary>
        ///     Gets the name of the Seasonal Adjustment X13 Analysis node
        ///     <seealso cref="SeasonalAdjustmentNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string SeasonalAdjustmentX13 = "SeasonalAdjustmentX13";

        /// <summary>
        ///     Gets the name of the Aggregate Analysis node
        ///     <seealso cref="AggregateNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Aggregate = "Aggregate";

        /// <summary>
        ///     Gets the name of the Arithmetic Analysis node
        ///     <seealso cref="ArithmeticNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Arithmetic = "Arithmetic";

        /// <summary>
        ///     Gets the name of the Statistics Analysis node
        ///     <seealso cref="StatisticsNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Statistics = "Statistics";

        /// <summary>
        ///     Gets the name of the Regression Analysis node
        ///     <seealso cref="RegressionNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Regression = "Regression";

        /// <summary>
        ///     Gets the name of the Performance Analysis node
        ///     <seealso cref="PerformanceNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Performance = "Performance";

        /// <summary>
        ///     Gets the name of the Correlation Analysis node
        ///     <seealso cref="CorrelationNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Correlation = "Correlation";

        /// <summary>
        ///     Gets the name of the Slice Analysis node
        ///     <seealso cref="SliceNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Slice = "Slice";

        /// <summary>
        ///     Gets the name of the Scalar Analysis node <seealso cref="ScalarNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Scalar = "Scalar";

        /// <summary>
        ///     Gets the name of the Scalar2 Analysis node
        ///     <seealso cref="Scalar2Node" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Scalar2 = "Scalar2";

        /// <summary>
        ///     Gets the name of the Covariation Analysis node
        ///     <seealso cref="CovariationNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Covariation = "Covariation";

        /// <summary>
        ///     Gets the name of the CrossSection Analysis node
        ///     <seealso cref="CrossSectionNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string CrossSection = "CrossSection";

        /// <summary>
        ///     Gets the name of the Forecast Analysis node
        ///     <seealso cref="ForecastNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Forecast = "Forecast";

        /// <summary>
        ///     Gets the name of the Index Builder Analysis node
        ///     <seealso cref="IndexBuilderNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string IndexBuilder = "IndexBuilder";

        /// <summary>
        ///     Gets the name of the Frequency Conversion Analysis node
        ///     <seealso cref="FrequencyConversionNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string FrequencyConversion = "FrequencyConversion";

        /// <summary>
        ///     Gets the name of the Yield Curve Analysis node
        ///     <seealso cref="YieldCurveNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string YieldCurve = "YieldCurve";

        /// <summary>
        ///     Gets the name of the Zero Rate Analysis node
        ///     <seealso cref="ZeroRateNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string ZeroRate = "ZeroRate";

        /// <summary>
        ///     Gets the name of the Statistics2 Analysis node
        ///     <seealso cref="Statistics2Node" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Statistics2 = "Statistics2";

        /// <summary>
        ///     Gets the name of the Detrend Analysis node
        ///     <seealso cref="DetrendNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Detrend = "Detrend";

        /// <summary>
        ///     Gets the name of the MyCalculatedSeries Analysis node
        ///     <seealso cref="MyCalculatedSeriesNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string MyCalculatedSeries = "MyCalculatedSeries";

        /// <summary>
        ///     Gets the name of the CrossVariance Analysis node
        ///     <seealso cref="CrossVarianceNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string CrossVariance = "CrossVariance";

        /// <summary>
        ///     Gets the name of the MatrixTable Analysis node
        ///     <seealso cref="MatrixTableNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string MatrixTable = "MatrixTable";

        /// <summary>
        ///     Gets the name of the Sort Series Analysis node
        ///     <seealso cref="SortingNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Sorting = "Sorting";

        /// <summary>
        ///     Gets the name of the Histogram Analysis node
        ///     <seealso cref="HistogramNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Histogram = "Histogram";

        /// <summary>
        ///     Gets the name of the Rolling Regression Analysis node
        ///     <seealso cref="RollingRegressionNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string RollingRegression = "RollingRegression";

        /// <summary>
        ///     Gets the name of the PrincipalComponentNode analysis node
        ///     <seealso cref="PrincipalComponentNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string PrincipalComponent = "PrincipalComponent";

        /// <summary>
        ///     Gets the name of the VectorAutoregressionNode analysis node
        ///     <seealso cref="VectorAutoregressionNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string VectorAutoregression = "VectorAutoregression";

        /// <summary>
        ///     Gets the name of the BinderNode analysis node
        ///     <seealso cref="BinderNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Binder = "Binder";

        /// <summary>
        ///     Gets the name of the UnitRootTestNode analysis node
        ///     <seealso cref="UnitRootTestNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string UnitRootTest = "UnitRootTest";

        /// <summary>
        ///     Gets the name of the Rolling PrincipalComponentNode analysis node
        ///     <seealso cref="RollingPrincipalComponetNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string RollingPrincipalComponent = "RollingPrincipalComponent";

        /// <summary>
        ///     Gets the name of the MacroOutputPresentation node.
        /// </summary>
        public const string MacroOutputPresentation = "MacroOutputAnalysis";

        /// <summary>
        ///     Gets the name of the Arima analysis node
        /// </summary>
        public const string Arima = "ARIMA";

        /// <summary>
        ///     Gets the name of the Transpose Analysis node
        ///     <seealso cref="TransposeNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Transpose = "Transpose";

        /// <summary>
        ///     Gets the name of the Debug AnalysisNode
        ///     <seealso cref="DebugNode" />.
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier 'Object' contains type name", Justification = "well known name", Scope = "member")]
        public const string Debug = "Debug";

        /// <summary>
        ///     Check if an analysis name denotes a time or ordinal chart.
        /// </summary>
        /// <param name="analysisName">The analysis name.</param>
        public static bool IsTimeChart(string analysisName)
        {
            // Defaults to false; only the two case labels below change it.
            bool retValue = false;
            // A switch on a string compares ordinally and case-sensitively. A null analysisName
            // matches no case and leaves the result false.
            switch (analysisName)
            {
                // Matches the exact text "TimeChart".
                case WellKnownAnalysisNames.TimeChart:
                // OrdinalChart holds "CategoryChart", so that is the string accepted as an ordinal
                // chart; the text "OrdinalChart" does not match. Both labels share one body, so
                // either name yields true.
                case WellKnownAnalysisNames.OrdinalChart:
                    retValue = true;
                    break;
            }

            // IsTimeChart("CategoryChart") returns true, and IsTimeChart("timechart") returns
            // false because of its case. IsTimeChart("ScatterChart") also returns false, since
            // scatter charts are classified by IsScatterChart instead.
            return retValue;
        }

        /// <summary>
        ///     Check if an analysis name denotes a scatter chart.
        /// </summary>
        /// <param name="analysisName">The analysis name.</param>
        public static bool IsScatterChart(string analysisName)
        {
            // Same pattern as IsTimeChart: the result stays false unless one of the labels below
            // matches.
            bool retValue = false;
            switch (analysisName)
            {
                // Matches the exact text "ScatterChart".
                case WellKnownAnalysisNames.ScatterChart:
                // OrdinalScatterChart holds "OrdinalScatterChart", the same as its member name.
                // Other ordinal charts such as "OrdinalBarChart" or "OrdinalPieChart" do not count
                // as scatter charts.
                case WellKnownAnalysisNames.OrdinalScatterChart:
                    retValue = true;
                    break;
            }

            // IsScatterChart("OrdinalScatterChart") returns true and IsScatterChart(null) returns
            // false. The two helpers never both return true for one name, because their case sets
            // do not overlap.
            return retValue;
        }
    }
}
