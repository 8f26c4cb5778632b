/*
 * Covers style sheet work: creating a default document, showing save-as and select dialogs,
 * loading and saving AnalysisStyleSheet data, applying one to a target, and checking support by
 * analysis name.
 */
namespace ZallaRen.WpfClient.Modules.StyleSheet {
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;

    using ZallaRen.AnalyticsProperties;
    using ZallaRen.AnalyticsProperties.Stylesheet;
    using ZallaRen.Common;
    using ZallaRen.WpfClient.Documents;

    public interface IStyleSheetController {
        Task<StyleSheetDocument> CreateNewDefaultDocument();
        Mri ShowSaveAsDialog(bool allowUseAsDefaultSelection, IEnumerable<AnalysisProperties> styleSheetProperties, string suggestedName);
        /// <summary>
        /// This ShowSelectDialog overload takes a target and returns nothing, with
        /// showApplyToAllCharts defaulting to true; the parameterless overload returns the chosen
        /// IStyleSheetFile.
        /// </summary>
        void ShowSelectDialog(IStyleSheetTarget target, bool showApplyToAllCharts = true);
        IStyleSheetFile ShowSelectDialog();

        Task<AnalysisStyleSheet> LoadDefaultStyleSheet(CancellationToken cancellationToken);
        Task<AnalysisStyleSheet> LoadStyleSheet(Mri path, CancellationToken cancellationToken);
        /// <summary>
        /// Saving has an asynchronous Mri overload with a CancellationToken and a synchronous
        /// Stream overload without one.
        /// </summary>
        Task SaveStyleSheet(Mri path, IEnumerable<AnalysisProperties> styleSheetProperties, CancellationToken cancellationToken);
        void SaveStyleSheet(Stream stream, IEnumerable<AnalysisProperties> styleSheetProperties);

        Task ApplyStyleSheetFromUri(IStyleSheetTarget target, Mri path, CancellationToken cancellationToken);
        bool SupportsStyleSheet(string analysisName);
    }
}
