using ZallaRen.Settings2;
using ZallaRen.Unity;
using System.Collections.Generic;

namespace ZallaRen;

/// <summary>
///     Provide custom registration for dependency injection.
/// </summary>
public interface IFrameworkConfigurator : IUnitySettingsConfigurator
{
    /// <summary>
    ///     Get settings sources for account configuration.
    /// </summary>
    /// <returns>Settings sources.</returns>
    ISettingsSource[] AccountProfileConfiguration();

    /// <summary>
    /// Get settings sources for connector configuration.
    /// </summary>
    /// <param name="profile"></param>
    /// <returns>Settings sources.</returns>
    ISettingsSource[] ConfigureConnectorConfiguration(int profile = 0);

    /// <summary>
    ///     Get settings sources for communication state.
    /// </summary>
    /// <returns>Settings sources.</returns>
    ISettingsSource[] ConfigureCommunicationState();

    /// <summary>
    ///     Get settings sources for dictionary attribute collection configuration.
    /// </summary>
    /// <returns>Settings sources.</returns>
    ISettingsSource[] ConfigureDictionaryAttributeCollectionConfiguration();

    /// <summary>
    ///     Configure defaults for dictionary attribute collection configuration.
    /// </summary>
    /// <returns>Defaults; unmatched are ignored.</returns>
    IDictionary<string, object?> OverrideDictionaryAttributeCollectionConfigurationDefaults();

    /// <summary>
    ///     Get settings sources for series document usage configuration.
    /// </summary>
    /// <returns>Settings sources.</returns>
    ISettingsSource[] ConfigureSeriesDocumentUsageConfiguration();

    /// <summary>
    ///     Configure defaults for series document usage configuration.
    /// </summary>
    /// <returns>Defaults; unmatched are ignored.</returns>
    IDictionary<string, object?> OverrideSeriesDocumentUsageConfigurationDefaults();

    /// <summary>
    ///     Get settings sources for account type.
    /// </summary>
    /// <returns>Settings sources.</returns>
    ISettingsSource[] ConfigureAccountTypeState();

    /// <summary>
    ///     Get settings sources for in memory cache configuration.
    /// </summary>
    /// <returns>Settings sources.</returns>
    ISettingsSource[] ConfigureInMemoryCacheConfiguration();

    /// <summary>
    ///     Get settings sources for on disk cache configuration.
    /// </summary>
    /// <returns>Settings sources.</returns>
    ISettingsSource[] ConfigureOnDiskCacheConfiguration();

    /// <summary>
    ///     Get settings sources for series memory cache configuration.
    /// </summary>
    /// <returns>Settings sources.</returns>
    ISettingsSource[] ConfigureSeriesMemoryCacheConfiguration();

    /// <summary>
    ///     Get settings sources for attribute definition memory cache configuration.
    /// </summary>
    /// <returns>Settings sources.</returns>
    ISettingsSource[] ConfigureAttributeDefinitionMemoryCacheConfiguration();

    /// <summary>
    /// Returns the settings sources for Twitter integration, in the same array form as the other
    /// configure methods.
    /// </summary>
    ISettingsSource[] ConfigureTwitterSettings();

    /// <summary>
    /// Returns the settings sources for LinkedIn integration; each configurator supplies its own
    /// sources for this section.
    /// </summary>
    ISettingsSource[] ConfigureLinkedInSettings();

    /// <summary>
    /// Returns the settings sources that configure local file storage.
    /// </summary>
    ISettingsSource[] ConfigureLocalFileStorageConfiguration();

    /// <summary>
    /// Returns the settings sources for where local stylesheets are stored, kept apart from general
    /// local file storage.
    /// </summary>
    ISettingsSource[] ConfigureLocalStylesheetStorageLocationConfiguration();

    /// <summary>
    /// Returns the settings sources for usage statistics configuration.
    /// </summary>
    ISettingsSource[] ConfigureUsageStatisticsConfiguration();

    /// <summary>
    /// Returns the settings sources for the token store; the session reset clears client side token
    /// storage, so these sources back state that a reset may wipe.
    /// </summary>
    ISettingsSource[] ConfigureTokenStore();

    /// <summary>
    /// Returns the settings sources for the database language configuration.
    /// </summary>
    ISettingsSource[] ConfigureDbLanguageConfiguration();
}
