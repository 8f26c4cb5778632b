/*
 * Describes an analysis offered in Excel: its information, untyped channel properties and an
 * active flag.
 */
using ZallaRen.AnalyticsProperties;

namespace Belnetor.Excel.Core.EmbeddedDataStore
{
    public interface IExcelSupportedAnalysis
    {
        IAnalysisInformation AnalysisInformation { get; }

        object ChannelProperties { get; }

        bool IsActive { get; }
    }
}
