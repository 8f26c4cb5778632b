using System.Collections.Generic;
using Belnetor.Excel.EmbeddedDataStore.Reports;
using ZallaRen.Common.Entities;
using ZallaRen.Templates;

namespace Belnetor.Excel.Modules.ReportBrowser
{
    /// <summary>
    /// The reports being edited, the active one among them, and adding entities to a report.
    /// </summary>
    public interface IReportDataManager
    {
        IReportsStoreDefinition ReportsDataStore { get; }

        ReportTemplate ActiveReport { get; set; }

        bool CanAddToActiveReport(MetaAttributeCollection collection);

        void AddToReport(IEnumerable<MetaAttributeCollection> metaData, TemplateReference templateReference, bool forceNewReport, bool preferActive);
    }
}
