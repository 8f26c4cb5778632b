using System;
using System.Collections;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// Handed to the views that show series (search, series information, recent expressions) for
    /// the documents that refer to the selected series; the series information view tells it how to
    /// name the series of a selection.
    /// </summary>
    public sealed class ReferencedDocumentProviderViewModel
    {
        private Func<IList, string?>? m_getPrimaryName;
        private Func<IList, string?>? m_getRevision;

        /// <summary>
        /// getRevision may be null where the selection names no revision.
        /// </summary>
        public void Initialize(Func<IList, string?> getPrimaryName, Func<IList, string?>? getRevision)
        {
            m_getPrimaryName = getPrimaryName;
            m_getRevision = getRevision;
        }
    }
}
