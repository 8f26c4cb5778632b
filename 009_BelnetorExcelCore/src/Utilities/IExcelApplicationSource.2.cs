using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using Microsoft.Office.Interop.Excel;
using MetaAttributeCollection = ZallaRen.Common.Entities.MetaAttributeCollection;
using Belnetor.Excel.Core.Facades;

namespace Belnetor.Excel.Core.Utilities
{
    /// <summary>
    /// Excel access for creating the embedded data store objects.
    /// </summary>
    public interface IExcelApplicationSource
    {
        /// <summary>
        /// Gets the current excel application.
        /// </summary>
        Application ExcelApplication { get; }

        /// <summary>
        /// Create an embedded data store ole object, i.e. a cell which stores the Embedded DataStore.
        /// </summary>
        /// <param name="newTarget">whether this target is new or already existing</param>
        _OLEObject CreateOleDataStore(ILogger logger, IExcelWindowFacade window, bool newTarget);

        /// <summary>
        /// Create an embedded data store ole object, i.e. a cell which stores the Embedded DataStore.
        /// </summary>
        /// <param name="target">If this has a range, it's the range into which data is written. It it doesn't have a range, its address is used as name</param>
        _OLEObject CreateOleDataStore(ILogger logger, Microsoft.Office.Interop.Excel.Range target);

        /// <summary>
        /// Returns a sheet name that is not already taken, built from the requested one.
        /// </summary>
        string FindNextValidSheetName(string sheetName);
    }
}
