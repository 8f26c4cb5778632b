/*
 * LinkedIn share settings on top of the spellchecker state: image size, share mode, a default text
 * suffix, filling transparency with white, uploading a video thumbnail, and a draft flag.
 */
using ZallaRen.WpfClient.Modules.SocialMediaShareUtilities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.SendToLinkedIn
{
    public interface ISendToLinkedInState : ISpellcheckerState
    {
        LinkedInImageSize ImageSize { get; set; }
        LinkedInShareMode Mode { get; set; }
        string DefaultTextSuffix { get; set; }
        bool FillTransparentWithWhite { get; set; }
        bool UploadVideoThumbnail { get; set; }
        bool IsDraft { get; set; }
    }
}
