using System;
using ZallaRen.Common;
using ZallaRen.WpfClient.Documents;

namespace ZallaRen.WpfClient.OLE
{
    /// <summary>
    /// The link that a copied chart image carries back to its analysis in the saved document.
    /// </summary>
    public sealed record ImageLinkInfo(Mri DocumentPath, Guid AnalysisId)
    {
        public string Link => $"{DocumentPath}#{AnalysisId}";

        /// <summary>
        /// A link needs a saved document: the one given, else the one the resolver holds.
        /// </summary>
        public static bool TryCreate(IPerDocumentResolver resolver, IFileDocument? document, Guid analysisId, out ImageLinkInfo? info)
        {
            if (document == null)
                resolver.TryResolve(out document);
            info = document is { HasSource: true, Path: { } path } ? new ImageLinkInfo(path, analysisId) : null;
            return info != null;
        }
    }
}
