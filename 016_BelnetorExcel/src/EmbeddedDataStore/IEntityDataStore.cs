using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.Facades;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.EmbeddedDataStore
{
    /// <summary>
    /// The embedded data store objects of the workbook: creating one, storing a definition in it
    /// (UpdateDataStore also counts the use and queues its calculation in Tasks; SimpleSave only
    /// stores).
    /// </summary>
    public interface IEntityDataStore
    {
        CalculationTaskCollection Tasks { get; }

        IOleObjectFacade CreateDataStore(IEmbeddedData dataStoreDefinition, IExcelWindowFacade window);

        void UpdateDataStore(IOleObjectFacade oleObject, IEmbeddedData dataStoreDefinition, bool resetDiscontinuedState = true);

        void SimpleSave(IOleObjectFacade oleObject, IEmbeddedData dataStoreDefinition);
    }
}
