/*
 * Bootstraps the chart resource factory on the shared base bootstrapper and adds the foreground
 * service to its container, so types resolved from that container can receive it.
 */
using System.Windows;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics;
using ZallaRen.Communication.Download;
using Unity;

namespace ZallaRen.AnalyticsProperties.Services.ChartResourceFactory;

public class AvaloniaChartResourceFactoryBootstrapper : ChartResourceFactoryBaseBootstrapper<DefaultAnalyticsConfigurator, ApplicationInformationBase>
{
    private readonly IForeground m_foreground;

    public AvaloniaChartResourceFactoryBootstrapper(
        IWebConnector webConnector,
        IAccountRoleSource accountRoleSource,
        IApplicationInformation applicationInformation,
        IForeground foreground,
        IResolver global) : base(webConnector, accountRoleSource, applicationInformation, global)
    {
        m_foreground = foreground;
    }

    protected override void ConfigureContainer()
    {
        base.ConfigureContainer();
        // This runs after the base registrations, so the foreground instance joins the container
        // the base has already set up.
        Container.RegisterInstance(m_foreground);
    }
}
