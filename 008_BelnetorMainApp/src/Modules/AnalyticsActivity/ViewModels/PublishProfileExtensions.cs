/*
 * Treats a publish profile as empty only when it neither uses the current size nor lists any
 * sizes; a null profile is not empty.
 */
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.WpfClient.Modules.PublishedAsset;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    public static class PublishProfileExtensions
    {
        public static bool IsEmpty(this PublishProfileSetting p)
        {
            return p is { UseCurrentSize: false, Sizes.Length: 0 };
        }
    }
}
