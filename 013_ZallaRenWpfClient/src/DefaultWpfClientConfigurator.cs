/*
 * Extends the analytics configurator with the WPF client's settings sources, using the Resolver
 * inherited from the base class. Each method builds and returns the array of ISettingsSource for
 * one settings area.
 */
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Settings;
using ZallaRen.Analytics;

namespace ZallaRen.WpfClient
{
	public class DefaultWpfClientConfigurator : DefaultAnalyticsConfigurator, IWpfClientConfigurator
	{
		public DefaultWpfClientConfigurator(IResolver resolver) : base(resolver)
		{
		}

		public virtual ISettingsSource[] ConfigureColorFavoriteSettings()
		{
			var serverSource = Resolver.Resolve<ServerSettingsSource>();

			serverSource.Configure(SettingsFileLocation.ColorFavorites);

			return new ISettingsSource[] { serverSource };
		}

		public virtual ISettingsSource[] ConfigureDocumentOleSettings()
		{
			return SettingsUtilities.CreateRegistrySources(Resolver, false, "Document\\OLE");
		}

		/// <summary>
		/// Returns exactly what the base class returns.
		/// </summary>
		public override ISettingsSource[] ConfigureDictionaryAttributeCollectionConfiguration()
		{
			return base.ConfigureDictionaryAttributeCollectionConfiguration();
		}
	}
}
