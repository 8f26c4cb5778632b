/*
 * Combines analytics, framework and Unity settings configuration, and adds settings sources for
 * color favorites and document OLE.
 */
namespace ZallaRen.WpfClient {
    public interface IWpfClientConfigurator : Analytics.IAnalyticsConfigurator, IFrameworkConfigurator, Unity.IUnitySettingsConfigurator {
        Settings2.ISettingsSource[] ConfigureColorFavoriteSettings();
        Settings2.ISettingsSource[] ConfigureDocumentOleSettings();

    }
}
