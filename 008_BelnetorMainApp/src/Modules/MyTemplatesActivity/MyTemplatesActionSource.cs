using ZallaRen.Browse.Actions;
using ZallaRen.Common.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Belnetor.MainApp.Modules.MyTemplatesActivity
{
    /// <summary>
    /// Defines actions for managing my templates documents.
    /// </summary>
    public sealed class MyTemplatesActionSource : IActionSource
    {
        /// <summary>
        /// Gets a (possibly empty) collection of action commands that are applicable for the given
        /// meta collections and selection context.
        /// </summary>
        /// <param name="metaCollections">The collection of meta collections which are currently selected for testing.</param>
        /// <param name="context">The context of the action.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>(Possibly empty) collection of action commands that are applicable.</returns>
        public Task<IEnumerable<IActionCommand>> FindActions(
            IReadOnlyCollection<MetaAttributeCollection> metaCollections,
            ISelectionContext context,
            CancellationToken cancellationToken)
        {
            // This activity offers no browse actions for any selection; the empty array keeps
            // callers free of null checks.
            return Task.FromResult(Array.Empty<IActionCommand>().AsEnumerable());
        }

        /// <summary>
        /// Gets the action command for adding model variables to the active document, if applicable for the given meta collections.
        /// </summary>
        /// <param name="metaCollections">The collection of meta collections which are currently selected for testing.</param>
        /// <returns>Action command for adding model variables to the active document; null if not applicable.</returns>
        public IActionCommand? GetAddToActive(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
        {
            // Returning null signals that adding to the active document is never applicable here.
            return null;
        }

        /// <summary>
        /// Gets the action command for adding model variables to all documents, if applicable for the given meta collections.
        /// </summary>
        /// <param name="metaCollections">The collection of meta collections which are currently selected for testing.</param>
        /// <returns>Action command for adding model variables to all documents; null if not applicable.</returns>
        public IActionCommand? GetUseInAll(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
        {
            // Returning null signals that using the selection in all documents is never applicable
            // here.
            return null;
        }
    }
}
