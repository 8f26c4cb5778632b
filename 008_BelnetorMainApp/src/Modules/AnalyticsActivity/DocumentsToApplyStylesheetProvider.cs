/*
 * Lists the other documents a stylesheet should be applied to: each AnalyticsDocument in the
 * injected document collection, except the one whose manuscript view equals the given view.
 */
using System.Collections.Generic;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    /// <summary>
    /// This 'provider' provides a list of all datasetdocument - provides just that one piece of varying functionality
    /// from <see cref="ListDataDocumentsBase"/>.
    /// </summary>
    public class DocumentsToApplyStylesheetProvider : ListDataDocumentsBase
    {
        private readonly IDocumentCollection m_documentCollection;

        /// <inheritdoc />
        public DocumentsToApplyStylesheetProvider(IDocumentCollection documentCollection)
        {
            m_documentCollection = documentCollection;
        }

        /// <inheritdoc />
        public override List<DataDocumentBase> ProvideOtherDocsToApplyStyles(IManuscriptViewModel? exceptMe)
        {
            // A new list is built on each call, so a collection with no analytics documents yields
            // an empty list.
            var ret = new List<DataDocumentBase>();
            foreach (var doc in m_documentCollection)
            {
                if (doc is AnalyticsDocument)
                {
                    // Since doc already passed the type test above, only the Equals comparison
                    // decides whether it is kept.
                    if (!(doc is AnalyticsDocument analyticsDocument) || !analyticsDocument.ManuscriptView!.Equals(exceptMe))
                    {
                        ret.Add((AnalyticsDocument)doc);
                    }
                }
            }

            return ret;
        }
    }
}
