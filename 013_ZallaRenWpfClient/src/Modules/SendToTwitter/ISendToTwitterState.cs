/*
 * Spellchecker state extended with Twitter share settings: image size, a default text suffix, and
 * whether transparent areas are filled white.
 */
using ZallaRen.WpfClient.Modules.SocialMediaShareUtilities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.SendToTwitter
{
    public interface ISendToTwitterState : ISpellcheckerState
    {
        TwitterImageSize ImageSize { get; set; }
        string DefaultTextSuffix { get; set; }
        bool FillTransparentWithWhite { get; set; }
    }
}
