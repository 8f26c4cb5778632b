/*
 * Date shown for a period: First (zero), Last, or AsDisplayed.
 */
namespace ZallaRen.Analytics.ExcelEmbeddedDataStore
{
    public enum ExcelPeriodDateType
    {
        First = 0,
        Last = 1,
        AsDisplayed = 2
    }
}
