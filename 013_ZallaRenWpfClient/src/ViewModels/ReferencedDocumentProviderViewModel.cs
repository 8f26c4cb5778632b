using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.FileStorage;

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
        private Func<string, Task<IReadOnlyList<ReferringFileItem>>>? m_loadReferrers;

        /// <summary>
        /// loadReferrers may be null where the view has no own way to find the documents that refer
        /// to the named item.
        /// </summary>
        public void Initialize(Func<IList, string?> getPrimaryName, Func<string, Task<IReadOnlyList<ReferringFileItem>>>? loadReferrers = null)
        {
            m_getPrimaryName = getPrimaryName;
            m_loadReferrers = loadReferrers;
        }
    }
}
