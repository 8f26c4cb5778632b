using System.Collections.Generic;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Entities;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Optionally implemented by document storage helper classes for a keystone if they
    /// support adding to existing keywords.
    /// </summary>
    public interface ISupportAdd
    {
        /// <summary>
        /// Is called on the UI thread to determine whether <see cref="Add"/> can be called given the
        /// current selection.
        /// </summary>
        /// <param name="metaCollections">
        /// Attributes for all series in the selection, if the selection supports default keyword
        /// handling. Otherwise, the enumerable will be empty.
        /// </param>
        bool CanAdd(IEnumerable<MetaAttributeCollection> metaCollections);

        /// <summary>
        /// Adds all the selected series to the class.
        /// Called on the UI thread.
        /// </summary>
        /// <param name="metaCollections">
        /// Attributes for all series in the selection, if the selection supports default keyword
        /// handling. Otherwise, the enumerable will be empty.
        /// </param>
        void Add(IEnumerable<MetaAttributeCollection> metaCollections);
    }
}
