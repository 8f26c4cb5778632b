using System;
using Prism.Modularity;
using Unity;
using ZallaRen.WpfClient.Composite;
using ZallaRen.WpfClient.Modules;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.Modules.RecentSearches;
using ZallaRen.WpfClient.Modules.SettingsDialog;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.Modules.UsageStatistics;

namespace ZallaRen.WpfClient.ClientCommon
{
	/// <summary>
	/// Bootstrapper of a program hosted by another application (the Excel and EViews add-ins): the
	/// composite setup with the modules that every add-in uses. An add-in adds its own modules to
	/// the catalog of <see cref="GetModuleCatalog"/>, and may replace the progress tracker module and
	/// name an about box module. While the add-in runs, the background task events are published.
	/// </summary>
	public abstract class ApplicationBootstrapper<TApplicationInformation, TApplicationCapabilities, TConfigurator>
		: CompositeBootstrapper<TApplicationInformation, TApplicationCapabilities, TConfigurator>
		where TApplicationInformation : IApplicationInformation
		where TApplicationCapabilities : IApplicationCapabilities
		where TConfigurator : IWpfClientConfigurator
	{
		private BackgroundTaskService? m_backgroundTaskService;

		/// <summary>
		/// The module that registers the progress tracker.
		/// </summary>
		protected virtual Type ProgressTrackerModule => typeof(Modules.ProgressTracker.ProgressTrackerModule);

		/// <summary>
		/// The module that registers the about box; none unless the add-in has one.
		/// </summary>
		protected virtual Type? AboutBoxModule => null;

		/// <summary>
		/// The shared modules, which the add-ins' own modules name as dependencies.
		/// </summary>
		protected override IModuleCatalog GetModuleCatalog()
		{
			var catalog = new ModuleCatalog()
				.AddModule(ProgressTrackerModule)
				.AddModule(typeof(SettingsDialogModule))
				.AddModule(typeof(SeriesModule))
				.AddModule(typeof(UsageStatisticsModule))
				.AddModule(typeof(StyleSheetModule))
				.AddModule(typeof(RecentSearchesModule))
				.AddModule(typeof(FileStoreModule));

			return AboutBoxModule == null ? catalog : catalog.AddModule(AboutBoxModule);
		}

		protected override void RunCore()
		{
			base.RunCore();

			m_backgroundTaskService = Container!.Resolve<BackgroundTaskService>();
			m_backgroundTaskService.Run();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing)
			{
				m_backgroundTaskService?.Dispose();
				m_backgroundTaskService = null;
			}
		}
	}
}
