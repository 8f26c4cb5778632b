/*
 * Builds the context commands for the selected releases, resolving a new instance of each command
 * from the resolver and initializing it with the selection. A single selection gets the two
 * details commands, and any selection with a usable PrimName gets two favorite commands that share
 * one name list. The list is built synchronously and returned in a completed task, so the
 * cancellation token is not checked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Entities;

namespace Belnetor.MainApp.Modules.ReleasesActivity.Actions
{
    /// <summary>
    /// The releases' context actions: for one release its details and its parent's details; for
    /// the selected releases adding them to or removing them from the favorites (each offered when
    /// it applies). There is no add-to-active or use-in-all.
    /// </summary>
    public sealed class ActionSource : IActionSource
    {
        private readonly IResolver m_resolver;

        public ActionSource(IResolver resolver)
        {
            m_resolver = resolver;
        }

        Task<IEnumerable<IActionCommand>> IActionSource.FindActions(IReadOnlyCollection<MetaAttributeCollection> metaCollections, ISelectionContext context, CancellationToken cancellationToken)
        {
            var actions = new List<IActionCommand>();
            // The details commands need exactly one release; two or more selected get none.
            if (metaCollections.Count == 1)
            {
                var release = metaCollections.First();
                actions.Add(m_resolver.Resolve<ViewReleaseDetailsActionCommand>().Initialize(release));
                actions.Add(m_resolver.Resolve<ViewParentReleaseDetailsActionCommand>().Initialize(release));
            }

            // Releases without a PrimName value, or with an empty one, are left out: three
            // selected, one of them without a name, give two names.
            var primaryNames = metaCollections
                .Select(m => m.TryGetFirstValue("PrimName", out string? name) ? name : null)
                .Where(name => !string.IsNullOrEmpty(name))
                .Select(name => name!)
                .ToList();
            if (primaryNames.Count > 0)
            {
                actions.Add(m_resolver.Resolve<FavoriteStatusActionCommand>().Initialize(true, primaryNames));
                actions.Add(m_resolver.Resolve<FavoriteStatusActionCommand>().Initialize(false, primaryNames));
            }
            return Task.FromResult<IEnumerable<IActionCommand>>(actions);
        }

        /// <summary>
        /// Returns null: the releases offer no command of this kind.
        /// </summary>
        IActionCommand IActionSource.GetAddToActive(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
        {
            return null!;
        }

        IActionCommand IActionSource.GetUseInAll(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
        {
            return null!;
        }
    }
}
