/*
 * Writes one report into its OLE object's embedded data store as unformatted XML under the report
 * data manager's root element, replacing any data stored there before.
 */
using Belnetor.Excel.EmbeddedDataStore.Reports;
using Belnetor.Excel.Modules.ReportBrowser;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.Utilities
{
  public class EmbeddedReportDataSaver : IEmbeddedReportDataSaver
  {
    public void Save(ReportTemplate report, IReportDataManager reportDataManager)
    {
      var oleObject = report.OleObject;
      // Reports without an OLE object, or whose object has no data store, are left unsaved.
      if (oleObject == null)
        return;

      var embeddedDataStore = oleObject.DataStore;
      if (embeddedDataStore != null)
      {
        var def = new ReportsStoreDefinition();

        def.CurrentReports.Add(report);
        def.DataStoreName = oleObject.Name;
        def.DataStoreSheetName = oleObject.Parent.Name;

        var doc = new System.Xml.Linq.XDocument();
        doc.Add(
          new System.Xml.Linq.XElement(reportDataManager.ReportsDataStore.XmlRootName)
          );
        def.SaveToXml(doc.Root);
        embeddedDataStore.Data = doc.ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
      }
    }
  }
}
