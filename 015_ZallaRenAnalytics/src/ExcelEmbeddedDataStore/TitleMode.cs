/*
 * Title style: Automatic (zero), Long, Hidden, or Custom.
 */
namespace ZallaRen.Analytics.ExcelEmbeddedDataStore
{
    public enum TitleMode
    {
        Automatic = 0,
        Long = 1,
        Hidden = 2,
        Custom = 3
    }
}
