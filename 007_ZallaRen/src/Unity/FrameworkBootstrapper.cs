using Unity;
using Unity.Lifetime;
using ZallaRen.Settings2;

namespace ZallaRen.Unity
{
	/// <summary>
	/// The bootstrapper of a program on the framework: it registers the program's application
	/// information and configurator and the settings repository, then has the settings registered
	/// from the configurator's sources.
	/// </summary>
	public abstract class FrameworkBootstrapper<TConfig, TAppInfo> : UnityBootstrapper
		where TConfig : IFrameworkConfigurator
		where TAppInfo : IApplicationInformation
	{
		protected override void ConfigureContainer()
		{
			base.ConfigureContainer();

			Container!.RegisterTypeIfMissing<IApplicationInformation, TAppInfo>(new ContainerControlledLifetimeManager());
			Container.RegisterSingleton<TConfig>();
			Container.RegisterFactory<IFrameworkConfigurator>(c => c.Resolve<TConfig>());
			Container.RegisterFactory<IUnitySettingsConfigurator>(c => c.Resolve<TConfig>());
			DefaultFrameworkRegistration.Register(Container);

			ConfigureSettings(Container.Resolve<ISettingsRepository>(), Container.Resolve<TConfig>());
		}

		/// <summary>
		/// Registers the framework's settings; a program adds its own after calling this.
		/// </summary>
		protected virtual void ConfigureSettings(ISettingsRepository settings, TConfig configurator)
		{
			DefaultFrameworkRegistration.RegisterSettings(settings, configurator);
		}
	}
}
