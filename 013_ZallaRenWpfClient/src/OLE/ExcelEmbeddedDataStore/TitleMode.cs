/*
 * Title display choices with explicit values 0 to 3, so each number stays fixed even if the
 * members are reordered.
 */
namespace ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore
{
    public enum TitleMode
    {
        Automatic = 0,
        Long = 1,
        Hidden = 2,
        Custom = 3,
    }
}
