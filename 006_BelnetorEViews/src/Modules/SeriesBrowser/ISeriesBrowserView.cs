/*
 * Marks the dialog view that the series browser controller shows for a SeriesBrowserViewModel,
 * adding no members of its own.
 */
using ZallaRen.WpfClient;

namespace Belnetor.EViews.Modules.SeriesBrowser
{
    public interface ISeriesBrowserView : IDialogView<SeriesBrowserViewModel>
    {
    }
}
