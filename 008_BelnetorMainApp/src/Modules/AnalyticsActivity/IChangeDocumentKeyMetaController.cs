using System.Collections.Generic;
using ZallaRen.Analytics.Document;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    /// <summary>
    /// Opens the key-change dialogs, either for a whole document or for chosen series.
    /// </summary>
    public interface IChangeDocumentKeyMetaController
    {
        /// <summary>
        /// Shows a modal dialog box that lets the user modify the keys assigned to series within a document
        /// </summary>
        /// <param name="manuscript">
        /// Manuscript with the series to modify. This may be the display manuscript and changes to the document
        /// should be made through the provided view.
        /// </param>
        /// <param name="view">
        /// View to the document with the series to modify.
        /// </param>
        void Show(ManuscriptDataModel manuscript, IManuscriptViewModel view);

        /// <summary>
        /// Shows a modeless dialog box that lets the user duplicate series within a document
        /// </summary>
        /// <param name="view">View to the document with the series</param>
        /// <param name="seriesIds">Names of the series to process</param>
        /// <param name="enableDuplication">
        /// If true, duplicate versions of all the source series will be created <see cref="BaseChangeKeyMetaViewModel{T}.Duplicate"/>
        /// </param>
        void Show(IManuscriptViewModel view, IReadOnlyCollection<(string region, string journal)> seriesIds, bool enableDuplication);
    }
}
