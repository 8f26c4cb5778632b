using Unity;
using ZallaRen.Communication;
using ZallaRen.Logging;
using ZallaRen.Services.Events;
using ZallaRen.Settings2;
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
			container.RegisterSingleton<ISettingsRepository, SettingsRepository>();
			DefaultEventAgencyRegistration.Register(container);
			container.RegisterSingleton<IProfileManagerService, ProfileManagerService>();
			DefaultCommunicationRegistration.Register(container);
		}

		public static void RegisterSettings(ISettingsRepository settings, IFrameworkConfigurator configurator)
		{
			settings.RegisterSetting<IErrorConfiguration, ErrorConfiguration>(null!, configurator.ConfigureErrorConfiguration(), null!);
			settings.AddTypeMapping<IErrorSettings, ErrorConfiguration>();
			DefaultCommunicationRegistration.RegisterConfiguration(settings);
		}
	}
}
