/*
 * Image size choices for LinkedIn: normal, large, or the current size.
 */
namespace ZallaRen.WpfClient.Modules.SendToLinkedIn
{
    public enum LinkedInImageSize
    {
        Normal,
        Large,
        Current,
    }
}
