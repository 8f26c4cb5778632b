/*
 * Declares the hooks through which the framework collects settings sources for each configuration
 * area, on top of the Unity settings configurator, plus two hooks that override default values.
 */
using ZallaRen.Settings2;
using ZallaRen.Unity;
using System.Collections.Generic;

namespace ZallaRen;

/// <summary>
/// Settings for the framework (SECOND GEN)
/// </summary>
public interface IFrameworkConfigurator : IUnitySettingsConfigurator
{
	ISettingsSource[] AccountProfileConfiguration();

	/// <summary>
	/// Profile defaults to 0, so callers that leave it out get the connector sources for profile 0.
	/// </summary>
	ISettingsSource[] ConfigureConnectorConfiguration(int profile = 0);

	ISettingsSource[] ConfigureCommunicationState();

	ISettingsSource[] ConfigureCommunicationProfiles();

	ISettingsSource[] ConfigureDictionaryAttributeCollectionConfiguration();

	/// <summary>
	/// Returns string-keyed values that replace the defaults of the dictionary attribute collection
	/// configuration.
	/// </summary>
	IDictionary<string, object> OverrideDictionaryAttributeCollectionConfigurationDefaults();

	ISettingsSource[] ConfigureSeriesDocumentUsageConfiguration();

	/// <summary>
	/// Same override pattern as above, for the series document usage configuration defaults.
	/// </summary>
	IDictionary<string, object> OverrideSeriesDocumentUsageConfigurationDefaults();

	ISettingsSource[] ConfigureAccountTypeState();

	ISettingsSource[] ConfigureInMemoryCacheConfiguration();

	ISettingsSource[] ConfigureOnDiskCacheConfiguration();

	ISettingsSource[] ConfigureSeriesMemoryCacheConfiguration();

	ISettingsSource[] ConfigureAttributeDefinitionMemoryCacheConfiguration();

	ISettingsSource[] ConfigureTwitterSettings();

	ISettingsSource[] ConfigureLinkedInSettings();

	ISettingsSource[] ConfigureLocalFileStorageConfiguration();

	ISettingsSource[] ConfigureLocalStylesheetStorageLocationConfiguration();

	ISettingsSource[] ConfigureUsageStatisticsConfiguration();

	ISettingsSource[] ConfigureTokenStore();

	ISettingsSource[] ConfigureDbLanguageConfiguration();
}
