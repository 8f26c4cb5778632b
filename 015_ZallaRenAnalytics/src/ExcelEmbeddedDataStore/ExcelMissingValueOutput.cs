/*
 * Missing values are written as Empty (zero) or NotAvailable.
 */
namespace ZallaRen.Analytics.ExcelEmbeddedDataStore
{
    public enum ExcelMissingValueOutput
    {
        Empty = 0,
        NotAvailable = 1
    }
}
