/*
 * Shows the series browser dialog and returns a SeriesBrowserResult.
 */
namespace Belnetor.EViews.Modules.SeriesBrowser
{
    public interface ISeriesBrowserController
    {
        SeriesBrowserResult ShowDialog();
    }
}
