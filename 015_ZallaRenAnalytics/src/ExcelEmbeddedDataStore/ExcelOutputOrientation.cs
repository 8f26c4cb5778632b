/*
 * Output is laid out by Column, the zero value, or by Row.
 */
namespace ZallaRen.Analytics.ExcelEmbeddedDataStore
{
    public enum ExcelOutputOrientation
    {
        Column = 0,
        Row = 1
    }
}
