/*
 * Acts as a pass-through analysis step that presents a report already produced upstream.
 * Announcing succeeds at once without input data. Calculating copies the grid and HTML report from
 * the input result into the output result without changing them. The accompanying information
 * class declares report data as both input and output, with nothing carried through transitively.
 */
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.Analyses.Report
{
    public sealed class ReportPresentation : IAnalysis
    {
        /// <summary>
        /// All instances share one static information object.
        /// </summary>
        IAnalysisInformation IAnalysis.AnalysisInformation => ReportPresentationInformation;
        public static ReportPresentationInformation ReportPresentationInformation { get; } = new ReportPresentationInformation();

        /// <summary>
        /// Announcement needs no input data, since it only completes with true.
        /// </summary>
        bool IAnalysis.NeedDataForAnnouncement => false;

        Task<bool> IAnalysis.DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData,
            CalculationResult result) => TaskUtilities.CompletedTrue;

        Task<bool> IAnalysis.DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData,
            CalculationResult result)
        {
            // The same grid and HTML objects are assigned to the result, so the input and output
            // results share them.
            result.ReportGridData = inputData.ReportGridData;
            result.HtmlReport = inputData.HtmlReport;
            return TaskUtilities.CompletedTrue;
        }
    }

    /// <summary>
    /// Places the step in the Presentations group and limits it to report data in and out.
    /// </summary>
    public sealed class ReportPresentationInformation : AnalysisInformationBase
    {
        public override string AnalysisName => "Report";
        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Presentations;
        public override string DisplayName => "Report";
        public override string Description => "Presents a report";
        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.Report;
        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Report;
        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
    }
}
