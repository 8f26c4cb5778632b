/*
 * Tells how a value was read as a date: none, native, or string.
 */
namespace ZallaRen.Analytics.Providers.Excel
{
    public enum ExcelDateKind
    {
        NoDate,
        Normal,
        StringDate,
        StringOA
    }
}
