using Belnetor.Excel.EmbeddedDataStore.Reports;
using Belnetor.Excel.Modules.ReportBrowser;

namespace Belnetor.Excel.Utilities
{
    /// <summary>
    /// Saves a report's data through the report data manager.
    /// </summary>
    public interface IEmbeddedReportDataSaver
    {
        void Save(ReportTemplate report, IReportDataManager reportDataManager);
    }
}
