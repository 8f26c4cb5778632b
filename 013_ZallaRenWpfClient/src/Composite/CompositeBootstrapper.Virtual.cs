/*
 * Sets up the Prism and Unity composition for a WPF client. The static constructor fixes Telerik
 * palette fonts and a thread check once per process, ConfigureContainer fills the container, and
 * RunCore resolves from those registrations to build the shell and start the modules. Most
 * registrations use the IfMissing forms, so a type already registered by a subclass or host keeps
 * its registration, while plain RegisterType, RegisterInstance and RegisterSingleton calls replace
 * it. Dispose clears the global ServiceLocator provider that ConfigureContainer points at this
 * container.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ZallaRen.Analytics.Analyses.AnalysisCache;
using ZallaRen.Services.Events;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Chart;
using ZallaRen.WpfClient.Communication;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.ErrorNotification;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.Modules.ProgressTracker;
using ZallaRen.WpfClient.Modules.ProgressTracker.View;
using ZallaRen.WpfClient.Modules.Sharing;
using ZallaRen.WpfClient.Utilities;
using CommonServiceLocator;
using Prism.Events;
using Prism.Ioc;
using Prism.Logging;
using Prism.Modularity;
using Prism.Regions;
using Prism.Regions.Behaviors;
using Prism.Unity;
using Prism.Unity.Ioc;
using Telerik.Windows.Automation.Peers;
using Telerik.Windows.Controls.GridView;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;

namespace ZallaRen.WpfClient.Composite
{
	/// <summary>
	/// Based on the classic Composite UI Application Block (Unity) setup used in Prism.
	/// </summary>
	public abstract class CompositeBootstrapper : UnityBootstrapper
	{
		/// <summary>
		/// Runs once per process, before the first instance is created or a static member is used,
		/// so these settings apply to every Telerik control that reads them afterwards.
		/// </summary>
		static CompositeBootstrapper()
		{
			// The comma-separated family is a WPF fallback list: Segoe UI where present, otherwise
			// Tahoma. The three size properties that follow all receive 12, so small, normal and
			// large palette text share one size.
			Telerik.Windows.Controls.Office2013Palette.Palette.FontFamily = new FontFamily("Segoe UI,Tahoma");
			Telerik.Windows.Controls.Office2013Palette.Palette.FontSizeS = 12d;
			Telerik.Windows.Controls.Office2013Palette.Palette.FontSize = 12d;
			Telerik.Windows.Controls.Office2013Palette.Palette.FontSizeL = 12d;
			AutomationManager.AutomationMode = AutomationMode.Basic;
			// VerifyAccess throws when the calling thread is not the application's dispatcher
			// thread; Application.Current is read each time the check runs, not when this
			// constructor runs.
			TaskUtilities.ConfigureVerify(() => Application.Current.VerifyAccess());
		}

		/// <summary>
		/// Creates the shell of the application.
		/// </summary>
		/// <returns>The shell or null.</returns>
		protected abstract DependencyObject? CreateShell();

		/// <summary>
		/// Gets the module catalog used for initializing the modules.
		/// </summary>
		/// <returns>The module catalog or null.</returns>
		protected abstract IModuleCatalog? GetModuleCatalog();

		/// <summary>
		/// Region adapters and behaviors are set up before the shell exists, and the shell's
		/// regions are created before modules start, so regions declared in the shell are available
		/// to module code.
		/// </summary>
		protected override void RunCore()
		{
			// The server addresses stored under "ServerUrls" are read before the shell and the
			// modules read them.
			Container.Resolve<IServerUrlConfiguration>().Load().Wait();

			// The returned mappings and factory are discarded; the calls matter only for the
			// changes they make to the instances the container resolves.
			Logger.LogDebug("Configuring region adapters");
			ConfigureRegionAdapterMappings();
			ConfigureDefaultRegionBehaviors();

			Logger.LogDebug("Creating shell");
			DependencyObject? shell = CreateShell();
			if (shell != null)
			{
				// Attaching the container's region manager to the shell lets regions in the
				// shell's tree register with it; UpdateRegions processes those pending
				// registrations immediately.
				RegionManager.SetRegionManager(shell, Container.Resolve<IRegionManager>());
				RegionManager.UpdateRegions();
			}

			Logger.LogDebug("Initializing modules");
			InitializeModules();

			// A static Telerik property, so this provider serves every GridView in the process.
			GridViewDataControl.GlobalClipboardProvider = Container.Resolve<BelnetorClipboardProvider>();

			// The true argument keeps a strong reference to the lambda, so the subscription
			// survives although nothing else holds the delegate; each daily event scavenges the
			// singleton AnalysisResultCache on a background thread.
			Container.Resolve<IEventAggregator>()
				.GetEvent<DailyTaskEvent>()
				.Subscribe(async _ => await Container.Resolve<AnalysisResultCache>().ScavengeFiles().ConfigureAwait(false),
					ThreadOption.BackgroundThread, true);
		}

		protected override void ConfigureContainer()
		{
			// Placed ahead of base.ConfigureContainer, so this registration already exists while
			// the base registrations run.
			Container.RegisterInstanceIfMissing<IForeground>(() => new DispatcherForeground());

			base.ConfigureContainer();

			// Unconditional RegisterType replaces any earlier registration, as do the IKeyboard,
			// ILoggerFacade and IMessageBoxFacade calls below. ContainerControlledLifetimeManager
			// gives one instance per container, TransientLifetimeManager a new one per resolve.
			Container.RegisterType<IClipboardAccessor, ClipboardAccessor>(new ExternallyControlledLifetimeManagerEx());
			Container.RegisterTypeIfMissing<IClipboardConfigurationHandler, ClipboardConfigurationHandler>(new TransientLifetimeManager());
			Container.RegisterTypeIfMissing<IShareData, ShareData>(new ContainerControlledLifetimeManager());
			Container.RegisterTypeIfMissing<IShowHelpTopic, ShowHelpTopic>(new ContainerControlledLifetimeManager());
			Container.RegisterTypeIfMissing<Svg.IRenderToSvg, Svg.RenderToSvg>(new ContainerControlledLifetimeManager());
			DefaultEventAgencyRegistration.Register(Container);
			Container.RegisterType<IKeyboard, WpfKeyboard>(new ExternallyControlledLifetimeManagerEx());
			Container.RegisterType<ILoggerFacade, CompositeLoggerAdapter>();

			// Captures the context of the thread running this method; when that thread has none,
			// nothing is registered.
			if (SynchronizationContext.Current != null)
				Container.RegisterInstance<SynchronizationContext>(SynchronizationContext.Current);

			Container.RegisterType<IMessageBoxFacade, MessageBoxFacade>(new ExternallyControlledLifetimeManagerEx());
			Container.RegisterTypeIfMissing<IOpenDialogFacade, OpenDialogFacade>(new TransientLifetimeManager());
			Container.RegisterTypeIfMissing<ISaveDialogFacade, SaveDialogFacade>(new TransientLifetimeManager());
			Container.RegisterTypeIfMissing<ISendDocumentAsEmailController, SendDocumentAsEmailController>(new ContainerControlledLifetimeManager());

			// A null catalog is not registered; resolving IModuleManager may then fail, which
			// InitializeModules reports as a missing IModuleCatalog.
			IModuleCatalog? moduleCatalog = GetModuleCatalog();
			if (moduleCatalog != null)
				Container.RegisterInstance<IModuleCatalog>(moduleCatalog);

			Container.RegisterInstance<IContainerExtension>(new UnityContainerExtension(Container));
			Container.RegisterTypeIfMissing<IServiceLocator, UnityServiceLocatorAdapter>(new ContainerControlledLifetimeManager());
			Container.RegisterTypeIfMissing<IModuleInitializer, ModuleInitializer>(new ContainerControlledLifetimeManager());
			Container.RegisterTypeIfMissing<IModuleManager, ModuleManager>(new ContainerControlledLifetimeManager());
			Container.RegisterTypeIfMissing<RegionAdapterMappings, RegionAdapterMappings>(new ContainerControlledLifetimeManager());
			Container.RegisterTypeIfMissing<IRegionManager, RegionManager>(new ContainerControlledLifetimeManager());
			Container.RegisterInstanceIfMissing<IEventAggregator>(() => new EventAggregator());
			Container.RegisterTypeIfMissing<IRegionViewRegistry, RegionViewRegistry>(new ContainerControlledLifetimeManager());
			Container.RegisterTypeIfMissing<IRegionBehaviorFactory, RegionBehaviorFactory>(new ContainerControlledLifetimeManager());

			ExceptionExtensions.RegisterFrameworkExceptionType(typeof(ActivationException));
			// ServiceLocator is process-wide; the provider resolves IServiceLocator from this
			// container on each access until Dispose sets it to null.
			ServiceLocator.SetLocatorProvider(() => Container.Resolve<IServiceLocator>());

			// Always replaces earlier registrations and yields one instance, so RunCore's daily
			// subscription scavenges the same cache each time.
			Container.RegisterSingleton<AnalysisResultCache>();
			Container.RegisterTypeIfMissing<IChartPermissions, DefaultChartPermissions>(new ContainerControlledLifetimeManager());
			Container.RegisterSingleton<CuratedRegionsSource>();
			Container.RegisterTypeIfMissing<Modules.SeriesEditor.IInHouseAttributeValueProvider, Modules.SeriesEditor.SortedAttributeValueProvider>(new ContainerControlledLifetimeManager());
			Container.RegisterTypeIfMissing<ICuratedAttributeValueProvider, CuratedAttributeValueProvider>(new ContainerControlledLifetimeManager());

			// Dialogs, the progress tracker and the errors dialog; a program that hosts them otherwise
			// registers its own.
			Container.RegisterTypeIfMissing<IModalDialogHost, ModalDialogHost>(new ContainerControlledLifetimeManager());
			Container.RegisterTypeIfMissing<IProgressTrackerView, ProgressTrackerView>(new TransientLifetimeManager());
			Container.RegisterTypeIfMissing<IProgressTrackerController, ProgressTrackerController>(new ContainerControlledLifetimeManager());
			Container.RegisterTypeIfMissing<IErrorsDialogView, ErrorsDialogView>(new TransientLifetimeManager());
			Container.RegisterTypeIfMissing<IErrorNotificationController, ErrorNotificationController>(new ContainerControlledLifetimeManager());
			Container.RegisterTypeIfMissing<Modules.ClosingDialog.IClosingDialogController, Modules.ClosingDialog.ClosingDialogController>(new TransientLifetimeManager());
			Container.RegisterTypeIfMissing<Modules.ClosingDocumentsDialog.IClosingDocumentsDialogController, Modules.ClosingDocumentsDialog.ClosingDocumentsDialogController>(new TransientLifetimeManager());
			Container.RegisterTypeIfMissing<Modules.ClosingDialog.IClosingDialogView, Modules.ClosingDialog.ClosingDialogView>(new TransientLifetimeManager());
			Container.RegisterTypeIfMissing<Modules.ClosingDocumentsDialog.IClosingDocumentsDialogView, Modules.ClosingDocumentsDialog.ClosingDocumentsDialogView>(new TransientLifetimeManager());
			Container.RegisterTypeIfMissing<Modules.ClosingDocumentsDialog.IClosingReadOnlyDocumentsDialogView, Modules.ClosingDocumentsDialog.ClosingReadOnlyDocumentsDialogView>(new TransientLifetimeManager());
			Container.RegisterTypeIfMissing<Modules.CommonDialogs.ICommonDialogController, Modules.CommonDialogs.CommonDialogController>(new TransientLifetimeManager());
			Container.RegisterTypeIfMissing<Controls.IGridViewColumnSelectionController, Controls.GridViewColumnSelectionController>(new TransientLifetimeManager());
		}

		protected virtual RegionAdapterMappings? ConfigureRegionAdapterMappings()
		{
			// Returns null without mapping anything when RegionAdapterMappings cannot be resolved.
			// Prism looks up a control's own type before its base types, so TabControl keeps its
			// own adapter rather than the Selector one; RegisterMapping throws for an already
			// mapped type, so a second call on the same instance throws.
			if (Container.TryResolve(out RegionAdapterMappings? mappings))
			{
				// Select suitable mappings for UserControl content, since no such default mapping is available
				mappings.RegisterMapping(typeof(TabControl), Container.Resolve<TabControlRegionAdapter>());
				mappings.RegisterMapping(typeof(Selector), Container.Resolve<NoSortSelectorRegionAdapter>());
				mappings.RegisterMapping(typeof(ItemsControl), Container.Resolve<NoSortItemsControlRegionAdapter>());
				mappings.RegisterMapping(typeof(ContentControl), Container.Resolve<ContentControlRegionAdapter>());
				mappings.RegisterMapping(typeof(ToolBarTray), Container.Resolve<ToolBarTrayRegionAdapter>());
			}

			return mappings;
		}

		protected virtual IRegionBehaviorFactory? ConfigureDefaultRegionBehaviors()
		{
			// AddIfMissing leaves a behavior already added under the same key in place, so earlier
			// additions keep their type.
			if (Container.TryResolve(out IRegionBehaviorFactory? behaviors))
			{
				behaviors.AddIfMissing(BindRegionContextToDependencyObjectBehavior.BehaviorKey, typeof(BindRegionContextToDependencyObjectBehavior));
				behaviors.AddIfMissing(RegionActiveAwareBehavior.BehaviorKey, typeof(RegionActiveAwareBehavior));
				behaviors.AddIfMissing(SyncRegionContextWithHostBehavior.BehaviorKey, typeof(SyncRegionContextWithHostBehavior));
				behaviors.AddIfMissing(RegionManagerRegistrationBehavior.BehaviorKey, typeof(RegionManagerRegistrationBehavior));
				behaviors.AddIfMissing(RegionMemberLifetimeBehavior.BehaviorKey, typeof(RegionMemberLifetimeBehavior));
				behaviors.AddIfMissing(ClearChildViewsRegionBehavior.BehaviorKey, typeof(ClearChildViewsRegionBehavior));
				behaviors.AddIfMissing(AutoPopulateRegionBehavior.BehaviorKey, typeof(AutoPopulateRegionBehavior));
			}

			return behaviors;
		}

		/// <summary>
		/// Initializes the modules through the module manager.
		/// </summary>
		protected virtual void InitializeModules()
		{
			IModuleManager moduleManager;
			try
			{
				moduleManager = Container.Resolve<IModuleManager>();
			}
			catch (ResolutionFailedException ex)
			{
				// Only a failure whose message names IModuleCatalog becomes an
				// InvalidOperationException, keeping the original as inner exception; any other
				// failure is rethrown with its stack trace intact.
				if (ex.Message.Contains("IModuleCatalog"))
					throw new InvalidOperationException("Required type IModuleCatalog is not registered.", ex);

				throw;
			}

			moduleManager.Run();
		}

		/// <summary>
		/// Base disposal runs first; the global provider is cleared only on explicit disposal, not
		/// on the finalizer path.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing)
				ServiceLocator.SetLocatorProvider(null);
		}
	}
}
