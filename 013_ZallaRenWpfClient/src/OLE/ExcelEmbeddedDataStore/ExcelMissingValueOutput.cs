/*
 * Chooses whether a missing value is written to Excel as empty or as not available.
 */
using System.Xml.Serialization;

namespace ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore
{
    public enum ExcelMissingValueOutput
    {
        Empty,
        NotAvailable,
    }
}
