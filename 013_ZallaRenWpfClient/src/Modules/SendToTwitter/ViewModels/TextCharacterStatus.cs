/*
 * Remaining-character band for text: more than ten left, or ten or fewer.
 */
namespace ZallaRen.WpfClient.Modules.SendToTwitter.ViewModels
{
    public enum TextCharacterStatus
    {
        MoreThan10Left,
        TenOrLessLeft
    }
}
