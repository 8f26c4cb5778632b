using System.Runtime.InteropServices;

namespace Belnetor.Excel
{
    /// <summary>
    /// The commands that an embedded data store object sends to the add-in through COM, naming
    /// itself and passing its client site, from which the add-in finds the sheet.
    /// </summary>
    [ComVisible(true)]
    [Guid("2E8B7C41-5D09-4F3A-A6B2-91C4E7D3F058")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IBelnetorExcelAddInCommand
    {
        void Refresh(string objectName, dynamic clientSite);

        void Edit(string objectName, dynamic clientSite);

        void SelectRange(string objectName, dynamic clientSite);

        void RefreshAsync(dynamic clientSite);
    }
}
