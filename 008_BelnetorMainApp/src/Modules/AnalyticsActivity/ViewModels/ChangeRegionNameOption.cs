/*
 * Choices for changing a region name: none, replace, prefix, suffix.
 */
namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

public enum ChangeRegionNameOption
{
    Nothing,
    Replace,
    Prefix,
    Suffix
}
