/*
 * Kind of media shared to LinkedIn: an image, a video or a GIF.
 */
namespace ZallaRen.WpfClient.Modules.SendToLinkedIn
{
    public enum LinkedInShareMode
    {
        Image,
        Video,
        GIF
    }
}
