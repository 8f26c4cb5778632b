/*
 * Standard Windows clipboard format numbers, counting up from Text (1), plus owner-display and
 * display formats at 0x80 and above. The Windows clipboard API fixes these values, so none may
 * change.
 */
namespace ZallaRen.Analytics.Interop
{
    public enum ClipFormat
    {
        Text = 1,
        Bitmap = 2,
        Metafile = 3,
        Sylk = 4,
        Dif = 5,
        Tiff = 6,
        OemText = 7,
        Dib = 8,
        Palette = 9,
        PenData = 10,
        Riff = 11,
        Wave = 12,
        UnicodeText = 13,
        EnhancedMetafile = 14,
        HDrop = 15,
        Local = 16,
        Max = 17,
        OwnerDisplay = 128, // 0x00000080
        DisplayText = 129, // 0x00000081
        DisplayBitmap = 130, // 0x00000082
        DisplayMetafile = 131, // 0x00000083
        DisplayEnhancedMetafile = 142, // 0x0000008E
    }
}
