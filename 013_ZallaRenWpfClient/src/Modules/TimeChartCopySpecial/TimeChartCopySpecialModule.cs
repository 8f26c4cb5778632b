using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.TimeChartCopySpecial;

/// <summary>
/// The module that the module catalogs name as TimeChartCopySpecialModule: the charts' copy
/// special dialog.
/// </summary>
public sealed class TimeChartCopySpecialModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.Register<ITimeChartCopySpecialController, TimeChartCopySpecialController>();
        containerRegistry.Register<IDialogView<TimeChartCopySpecialViewModel>, TimeChartCopySpecialDialog>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
