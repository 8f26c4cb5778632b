using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesReportGenerator;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeriesReportGenerator;

/// <summary>
/// Contains the results of series report generation, used internally within report generation.
/// </summary>
public sealed class InternalReportGeneratorResult
{
	/// <summary>
	/// Initializes a new instance of the <see cref="InternalReportGeneratorResult"/> class.
	/// </summary>
	/// <param name="inputSeries">The input series.</param>
	public InternalReportGeneratorResult(IEnumerable<ReportInputSeries> inputSeries)
	{
		// The sequence is kept as passed, so a lazy sequence is enumerated again on each read.
		this.InputSeries = inputSeries;
	}

	/// <summary>
	/// Gets the input series.
	/// </summary>
	/// <value>The input series.</value>
	public IEnumerable<ReportInputSeries> InputSeries { get; }

	/// <summary>
	/// Gets or sets the analysis properties.
	/// </summary>
	/// <value>The analysis properties.</value>
	public AnalysisProperties AnalysisProperties { get; set; }

	/// <summary>
	/// Gets or sets the properties.
	/// </summary>
	/// <value>The properties.</value>
	public SeriesReportGeneratorProperties Properties { get; set; }

	/// <summary>
	/// Gets or sets the data.
	/// </summary>
	/// <value>The data.</value>
	public Trellis<ReportCellInformation> Data { get; set; }
}
