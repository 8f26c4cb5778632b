/*
 * Register fills a Unity container with the framework's services, mostly as singletons, and lets
 * the data release, event agency, data series and communication helpers add theirs.
 * RegisterSettings then registers the framework's settings against the configurator's sources.
 * Register must run first, because RegisterSettings works on the settings repository that Register
 * maps; FrameworkBootstrapper follows this order by resolving the repository after Register.
 */
using Unity;
using ZallaRen.Communication;
using ZallaRen.Logging;
using ZallaRen.Services.Events;
using ZallaRen.Settings2;
using ZallaRen.DataRelease;
using ZallaRen.UsageStatistics;
using ZallaRen.WindowsClient.Profile;

namespace ZallaRen.Unity
{
	/// <summary>
	/// The framework's registrations and settings, shared by FrameworkBootstrapper and the
	/// bootstrappers that cannot derive from it.
	/// </summary>
	public static class DefaultFrameworkRegistration
	{
		public static void Register(IUnityContainer container)
		{
			container.RegisterSingleton<IResetManager, ResetManager>();
			container.RegisterSingleton<IRuntimeInformation, OperatingSystemInformationProvider>();
			container.RegisterSingleton<Common.Utilities.IMonotonicClock, Common.Utilities.MonotonicClock>();
			container.RegisterSingleton<Utilities.IDefaultBrowser, Utilities.DefaultBrowser>();
			container.RegisterSingleton<Utilities.IOpenLinkInBrowser, Utilities.DefaultBrowser>();
			container.RegisterSingleton<Browse.Actions.IActionGroupsLoader, Browse.Actions.ActionGroupsLoader>();
			container.RegisterSingleton<Browse.Actions.IActionGroupsSource, Browse.Actions.ActionGroupsSource>();
			DefaultReleaseRegistration.Register(container);
			// The concrete UsageCounterContainer is the singleton, and the two factories resolve
			// it, so IUsageCounter and IUsageCounterContainer both give that one instance.
			container.RegisterSingleton<CounterLoggerService>();
			container.RegisterSingleton<UsageCounterContainer>();
			container.RegisterFactory<IUsageCounter>(c => c.Resolve<UsageCounterContainer>());
			container.RegisterFactory<IUsageCounterContainer>(c => c.Resolve<UsageCounterContainer>());

			container.RegisterSingleton<ISettingsRepository, SettingsRepository>();
			container.RegisterSingleton<IDataProtector, ProtectedDataProtector>();
			DefaultEventAgencyRegistration.Register(container);
			container.RegisterSingleton<IProfileManagerService, ProfileManagerService>();
			DataSeries.DefaultDataSeriesRegistration.Register(container);
			DefaultCommunicationRegistration.Register(container);
			container.RegisterSingleton<EntityList.IEntityListManager, EntityList.EntityListManager>();
			container.RegisterSingleton<AccountSettings.IAccountRoleSource, AccountSettings.AccountRoleSource>();
			container.RegisterSingleton<IStatusMessageManager, StatusMessageManager>();
			container.RegisterSingleton<Communication.Entity.IMetaAttributeSerializer, Communication.Entity.MetaAttributeSerializer>();
		}

		public static void RegisterSettings(ISettingsRepository settings, IFrameworkConfigurator configurator)
		{
			// Each settings interface is bound to its class with the sources the configurator
			// returns for that area, so a derived configurator changes where the area is stored.
			settings.RegisterSetting<IUsageStatisticsConfiguration, UsageStatisticsConfiguration>(null!, configurator.ConfigureUsageStatisticsConfiguration(), null!);

			settings.RegisterSetting<IErrorConfiguration, ErrorConfiguration>(null!, configurator.ConfigureErrorConfiguration(), null!);
			// IErrorSettings is served by ErrorConfiguration as well, through a type mapping that
			// takes no sources of its own.
			settings.AddTypeMapping<IErrorSettings, ErrorConfiguration>();
			DefaultCommunicationRegistration.RegisterConfiguration(settings);
		}
	}
}
