using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Interface to the keystone helpers that can replace keywords based on selection
    /// </summary>
    public interface ISupportReplace
    {
        /// <summary>
        /// Called on the UI thread to determine if the current selection can be used to
        /// replace something with keywords
        /// </summary>
        bool CanReplaceWith(IReadOnlyCollection<MetaAttributeCollection> metaCollections);

        /// <summary>
        /// Replaces the selection with the supplied keywords
        /// </summary>
        void ReplaceWith(IReadOnlyCollection<MetaAttributeCollection> metaCollections);
    }
}
