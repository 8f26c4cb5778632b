/*
 * Output order by age: OldValuesFirst (zero) or NewValuesFirst.
 */
namespace ZallaRen.Analytics.ExcelEmbeddedDataStore
{
    public enum ExcelOutputOrder
    {
        OldValuesFirst = 0,
        NewValuesFirst = 1
    }
}
