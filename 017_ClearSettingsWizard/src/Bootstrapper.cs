/*
 * Sets up the dependency-injection container for a single-window tool. Stub services stand in for
 * error reporting and progress UI, and two registry accessors are registered under the names root
 * and state. The shell window is obtained by resolving its view-model, and the module catalog is
 * empty, so no modules are loaded.
 */
namespace ClearSettingsWizard
{
    using System.Windows;

    using ZallaRen.Logging;
    using ZallaRen.Unity;
    using ZallaRen.Utilities;
    using ZallaRen.WpfClient;
    using ZallaRen.WpfClient.Composite;
    using ZallaRen.WpfClient.Infrastructure;

    using Microsoft.Win32;

    using Prism.Modularity;

    using Unity;
    using Unity.Injection;

    internal sealed class Bootstrapper : CompositeBootstrapper<ApplicationInformation, ApplicationCapabilities, DefaultWpfClientConfigurator>
    {
        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();

            this.Container.RegisterSingleton<IErrorsService, NullErrorService>();
            this.Container.RegisterType<IView<ShellViewModel>, Shell>();
            // The state key lies beneath this root key, so deleting the root tree also removes
            // application state.
            this.Container.RegisterType<IRegistryAccessor, RegistryAccessor>(
                "root",
                new InjectionConstructor(RegistryHive.CurrentUser, @"SOFTWARE\Quanovel Financial"));

            this.Container.RegisterType<IRegistryAccessor, RegistryAccessor>(
                "state",
                new InjectionConstructor(RegistryHive.CurrentUser, @"SOFTWARE\Quanovel Financial\ApplicationState"));

            // The two named accessors are listed in the same order as the view-model's two
            // accessor constructor parameters, root before state.
            this.Container.RegisterType<ShellViewModel>(
                new PartialInjectionConstructor(
                    new ResolvedParameter<IRegistryAccessor>("root"),
                    new ResolvedParameter<IRegistryAccessor>("state")));

            this.Container.RegisterSingleton<IProgressTrackerController, ProgressTrackerControllerDummy>();
        }

        protected override DependencyObject CreateShell()
        {
            // Resolving the view-model builds a Shell through the IView registration and links the
            // two; the returned view must be a Window.
            return (Window)this.Container.Resolve<ShellViewModel>().View;
        }

        protected override IModuleCatalog GetModuleCatalog()
        {
            return new ModuleCatalog();
        }
    }
}
