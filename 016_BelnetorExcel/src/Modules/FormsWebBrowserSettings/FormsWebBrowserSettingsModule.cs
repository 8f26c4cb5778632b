namespace Belnetor.Excel.Modules.FormsWebBrowserSettings
{
    using ZallaRen.Logging;
    using ZallaRen.Settings2;
    using ZallaRen.WpfClient.Controls;
    using Prism.Ioc;
    using Prism.Modularity;

    /// <summary>
    /// Module that applies the forms web browser settings.
    /// </summary>
    public sealed class FormsWebBrowserSettingsModule : IModule
    {
        /// <summary>
        /// Kept only to read the error configuration when the module is initialized.
        /// </summary>
        private readonly ISettingsRepository settingsRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormsWebBrowserSettingsModule"/> class.
        /// </summary>
        /// <param name="settingsRepository">The settings repository.</param>
        public FormsWebBrowserSettingsModule(ISettingsRepository settingsRepository)
        {
            this.settingsRepository = settingsRepository;
        }

        /// <summary>
        /// Do registration stuff.
        /// </summary>
        /// <param name="containerRegistry">The container registry.</param>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }

        /// <summary>
        /// Actually start the FormsWebBrowserSettings.
        /// </summary>
        /// <param name="containerProvider">The container provider.</param>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // The settings load is blocked on with .Result on the initializing thread; a failed
            // load surfaces as an AggregateException and module initialization stops.
            FormsWebBrowser.IsInFallbackMode = settingsRepository.Load<IErrorConfiguration>().Result.FormsWebBrowserFallbackMode;
        }
    }
}
