/*
 * Size modes for favorites: none, width only, or width and height.
 */
namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    public enum FavoriteSizeMode
    {
        None,
        Width,
        WidthAndHeight
    }
}
