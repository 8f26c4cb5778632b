/*
 * Covers style sheet storage: listing directories, saving to an Mri or a Stream, deleting, loading
 * by path or default, and holding default locations.
 */
namespace ZallaRen.WpfClient.Modules.StyleSheet {
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;

    using ZallaRen.AnalyticsProperties.Stylesheet;
    using ZallaRen.Common;

    public interface IStyleSheetRepository {
        Task<IEnumerable<IStyleSheetDirectory>> ListDirectories(bool includeReadOnly);
        Task Save(Mri path, AnalysisStyleSheet styleSheet, CancellationToken cancellationToken);
        /// <summary>
        /// Unlike the Mri overload, this Save is synchronous and takes no CancellationToken.
        /// </summary>
        void Save(Stream stream, AnalysisStyleSheet styleSheet);
        Task Delete(Mri path, CancellationToken cancellationToken);

        /// <summary>
        /// DefaultStyleSheet can be set, while SystemDefaultStyleSheet is read-only.
        /// </summary>
        Mri DefaultStyleSheet { get; set; }
        Mri SystemDefaultStyleSheet { get; }

        Task<AnalysisStyleSheet> LoadStyleSheet(Mri path, CancellationToken cancellationToken);
        Task<AnalysisStyleSheet> LoadDefaultStyleSheet(CancellationToken cancellationToken);
    }
}
