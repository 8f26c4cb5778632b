using Belnetor.Excel.Core.Facades;

namespace Belnetor.Excel.Modules.Document
{
    /// <summary>
    /// Imports the channels of a Quanovel document as a data set, new or in the given object.
    /// </summary>
    public interface IImportDocumentController
    {
        void Import(IOleObjectFacade oleObjectFacade, IExcelWindowFacade excelWindow);
    }
}
