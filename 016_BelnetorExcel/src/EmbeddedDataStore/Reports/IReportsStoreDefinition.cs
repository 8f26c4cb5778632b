using System.Collections.Generic;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.EmbeddedDataStore.Reports
{
    /// <summary>
    /// A report data set: the reports it holds, in order.
    /// </summary>
    public interface IReportsStoreDefinition : IEmbeddedData
    {
        IList<ReportTemplate> CurrentReports { get; }
    }
}
