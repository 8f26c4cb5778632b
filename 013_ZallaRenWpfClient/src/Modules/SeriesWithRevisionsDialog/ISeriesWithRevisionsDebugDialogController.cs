/*
 * Opens a debug dialog for series with revisions, either plain or for given primary names.
 */
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.SeriesWithRevisionsDialog
{
    public interface ISeriesWithRevisionsDebugDialogController
    {
        void ShowDialog();
        void ShowDialogForSeries(IEnumerable<string> primaryNames);
    }
}
