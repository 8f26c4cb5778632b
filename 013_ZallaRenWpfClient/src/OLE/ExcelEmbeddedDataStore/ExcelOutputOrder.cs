/*
 * Order of values in Excel output: old values first or new values first.
 */
namespace ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore
{
    public enum ExcelOutputOrder
    {
        OldValuesFirst,
        NewValuesFirst,
    }
}
