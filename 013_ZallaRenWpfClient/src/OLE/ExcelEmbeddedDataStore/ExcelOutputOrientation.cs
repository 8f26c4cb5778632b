/*
 * Lays out Excel output along a column or along a row.
 */
namespace ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore
{
    public enum ExcelOutputOrientation
    {
        Column,
        Row,
    }
}
