/*
 * Exposes what an image size template picker shows: the current size text, which favorites options
 * are enabled, and the size and width lists.
 */
using ZallaRen.WpfClient.Modules.ChartWidth.ViewModel;
using ZallaRen.WpfClient.Documents;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
    public interface ISelectImageSizeTemplateViewModel
    {
        string CurrentSize { get; }
        bool ShowSaveFavorites { get; }
        bool IsSizeFavoritesEnabled { get; }
        bool IsWidthFavoritesEnabled { get; }

        ChartSizeViewModel ChartSizes { get; }
        ChartWidthViewModel ChartWidths { get; }
    }
}
