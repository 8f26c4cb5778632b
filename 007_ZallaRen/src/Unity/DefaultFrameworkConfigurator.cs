/*
 * Maps every settings area of the framework to registry sources under a key name, all built by
 * Registry through the resolver. Each area method is virtual, so a derived configurator can move
 * one area or return other sources while the rest stay as they are. The two defaults-override
 * methods give no overrides unless a derived class supplies them.
 */
using System.Collections.Generic;
using ZallaRen.Settings2;

namespace ZallaRen.Unity
{
	/// <summary>
	/// The framework's settings in the registry: each area under its own key below the suite's key
	/// (the user's values in HKCU, fixed values in HKLM). A program's configurator derives from it to
	/// put an area elsewhere.
	/// </summary>
	public class DefaultFrameworkConfigurator : IFrameworkConfigurator
	{
		public DefaultFrameworkConfigurator(IResolver resolver)
		{
			Resolver = resolver;
		}

		/// <summary>
		/// Open to derived configurators so that an override can build its sources the same way
		/// Registry does.
		/// </summary>
		protected IResolver Resolver { get; }

		public virtual ISettingsSource[] ConfigureErrorConfiguration() => Registry("Error");

		public virtual ISettingsSource[] AccountProfileConfiguration() => Registry(@"Communication\AccountProfile");

		/// <summary>
		/// Profile 0 is the default connection; profile n is stored under Connector{n}.
		/// </summary>
		public virtual ISettingsSource[] ConfigureConnectorConfiguration(int profile = 0)
			=> Registry(@"Communication\Connector" + (profile == 0 ? string.Empty : profile.ToString()));

		/// <summary>
		/// The communication areas share the Communication key, with State and Profiles as sibling
		/// subkeys beside AccountProfile and Connector.
		/// </summary>
		public virtual ISettingsSource[] ConfigureCommunicationState() => Registry(@"Communication\State");

		public virtual ISettingsSource[] ConfigureCommunicationProfiles() => Registry(@"Communication\Profiles");

		public virtual ISettingsSource[] ConfigureDictionaryAttributeCollectionConfiguration() => Registry("DictionaryAttributeCollection");

		/// <summary>
		/// Returns a new empty dictionary on each call, so entries a caller adds are not seen by
		/// later calls.
		/// </summary>
		public virtual IDictionary<string, object> OverrideDictionaryAttributeCollectionConfigurationDefaults() => new Dictionary<string, object>();

		public virtual ISettingsSource[] ConfigureSeriesDocumentUsageConfiguration() => Registry("SeriesDocumentUsage");

		public virtual IDictionary<string, object> OverrideSeriesDocumentUsageConfigurationDefaults() => new Dictionary<string, object>();

		public virtual ISettingsSource[] ConfigureAccountTypeState() => Registry("AccountType");

		/// <summary>
		/// The cache areas sit as subkeys of Cache, one for each cache kind.
		/// </summary>
		public virtual ISettingsSource[] ConfigureInMemoryCacheConfiguration() => Registry(@"Cache\InMemory");

		public virtual ISettingsSource[] ConfigureOnDiskCacheConfiguration() => Registry(@"Cache\OnDisk");

		public virtual ISettingsSource[] ConfigureSeriesMemoryCacheConfiguration() => Registry(@"Cache\SeriesMemory");

		public virtual ISettingsSource[] ConfigureAttributeDefinitionMemoryCacheConfiguration() => Registry(@"Cache\AttributeDefinitionMemory");

		public virtual ISettingsSource[] ConfigureTwitterSettings() => Registry("Twitter");

		public virtual ISettingsSource[] ConfigureLinkedInSettings() => Registry("LinkedIn");

		public virtual ISettingsSource[] ConfigureLocalFileStorageConfiguration() => Registry(@"FileStorage\Local");

		public virtual ISettingsSource[] ConfigureLocalStylesheetStorageLocationConfiguration() => Registry(@"FileStorage\Stylesheets");

		public virtual ISettingsSource[] ConfigureUsageStatisticsConfiguration() => Registry("UsageStatistics");

		public virtual ISettingsSource[] ConfigureTokenStore() => Registry("TokenStore");

		public virtual ISettingsSource[] ConfigureDbLanguageConfiguration() => Registry("DbLanguage");

		/// <summary>
		/// Key names are relative to the suite's key, with backslashes separating subkeys; for
		/// example, Cache\OnDisk is the OnDisk key inside Cache.
		/// </summary>
		protected ISettingsSource[] Registry(string keyName) => Resolver.CreateRegistrySources(false, keyName);
	}
}
