/*
 * Image size choices for Twitter: normal, large, or the current size.
 */
namespace ZallaRen.WpfClient.Modules.SendToTwitter
{
    public enum TwitterImageSize
    {
        Normal,
        Large,
        Current,
    }
}
