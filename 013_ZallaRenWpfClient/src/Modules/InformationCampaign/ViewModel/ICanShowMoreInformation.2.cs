/*
 * Contract for showing more information, plus a flag about full-banner clicks.
 */
namespace ZallaRen.WpfClient.Modules.InformationCampaign.ViewModel
{
    public interface ICanShowMoreInformation
    {
        bool FullBannerClick { get; }
        void ShowMoreInformation();
    }
}
