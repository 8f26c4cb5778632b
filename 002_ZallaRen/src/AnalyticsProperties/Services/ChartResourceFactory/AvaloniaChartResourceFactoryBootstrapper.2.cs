/*
 * Extends the shared chart-resource bootstrapper for the Avalonia build by also putting the
 * IForeground passed to the constructor into the Unity container. The base registrations run
 * first, and this extra instance is added after them.
 */
using ZallaRen.Analytics;
using ZallaRen.AccountSettings;
using ZallaRen.Communication.Download;
using Unity;

namespace ZallaRen.AnalyticsProperties.Services.ChartResourceFactory
{
    public class AvaloniaChartResourceFactoryBootstrapper : ChartResourceFactoryBaseBootstrapper<DefaultAnalyticsConfigurator, ApplicationInformationBase>
    {
        private readonly IForeground m_foreground;

        public AvaloniaChartResourceFactoryBootstrapper(
          IWebConnector webConnector,
          IAccountRoleSource accountRoleSource,
          IApplicationInformation applicationInformation,
          IForeground foreground)
          : base(webConnector, accountRoleSource, applicationInformation)
        {
            this.m_foreground = foreground;
        }
        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
            Container.RegisterInstance<IForeground>(this.m_foreground);
        }
    }
}
