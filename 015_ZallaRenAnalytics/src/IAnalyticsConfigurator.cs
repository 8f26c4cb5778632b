using ZallaRen.Settings2;
using ZallaRen.Unity;

namespace ZallaRen.Analytics;

/// <summary>
/// Configures the settings used by the analytics.
/// </summary>
public interface IAnalyticsConfigurator : IFrameworkConfigurator, IUnitySettingsConfigurator
{
    /// <summary>
    /// Configures the settings sources for the Excel definition configuration.
    /// </summary>
    /// <returns>The settings sources.</returns>
    ISettingsSource[] ConfigureExcelDefinitionConfiguration();

    /// <summary>
    /// Configures the settings sources for the analysis cache configuration.
    /// </summary>
    /// <returns>The settings sources.</returns>
    ISettingsSource[] ConfigureAnalysisCacheConfiguration();
}
