/*
 * Ways a region name can change: nothing, replace, prefix, or suffix.
 */
namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    public enum ChangeRegionNameOption
    {
        Nothing,
        Replace,
        Prefix,
        Suffix
    }
}
