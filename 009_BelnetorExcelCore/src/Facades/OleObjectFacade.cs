/*
 * Wraps an embedded OLE object on a sheet, exposing its name, position, the data store it hosts,
 * and facades for its parent worksheet and application.
 */
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Utilities;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

using Microsoft.Office.Interop.Excel;

namespace Belnetor.Excel.Core.Facades
{
    public sealed class OleObjectFacade : IOleObjectFacade
    {
        private readonly IExcelWorksheetFacade m_sheet;
        private readonly _OLEObject m_oleObject;

        public OleObjectFacade(_OLEObject oleObject)
        {
            oleObject.ThrowIfNull(nameof(oleObject));
            m_oleObject = oleObject;

            // Parent stays null when the object's parent is not a worksheet.
            var parent = oleObject.Parent as _Worksheet;
            if (parent != null)
            {
                m_sheet = new ExcelWorksheetFacade(parent);
            }
        }

        IExcelWorksheetFacade IOleObjectFacade.Parent => m_sheet;

        string IOleObjectFacade.Name => m_oleObject.Name;

        /// <summary>
        /// Spaces are removed, so "Data Store 1" becomes "DataStore1".
        /// </summary>
        string IOleObjectFacade.RangeName => m_oleObject.Name.Replace(" ", string.Empty);

        int IOleObjectFacade.StartColumn => m_oleObject.TopLeftCell.Column;

        int IOleObjectFacade.StartRow => m_oleObject.BottomRightCell.Row;

        /// <summary>
        /// The embedded object is cast to IEmbeddedDataStore, and any other object throws
        /// InvalidCastException.
        /// </summary>
        IEmbeddedDataStore IOleObjectFacade.DataStore => (IEmbeddedDataStore)m_oleObject.Object;

        IExcelApplicationFacade IOleObjectFacade.Application
        {
            get => new ExcelApplicationFacade((_Application)m_oleObject.Application);
        }
    }
}
