using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;

namespace ZallaRen.Browse.Actions
{
    /// <summary>
    /// The action source of an activity that offers no actions on series (macros, style sheets).
    /// </summary>
    public sealed class NullActionSource : IActionSource
    {
        public Task<IEnumerable<IActionCommand>> FindActions(IReadOnlyCollection<MetaAttributeCollection> metaCollections, ISelectionContext context, CancellationToken cancellationToken)
            => Task.FromResult<IEnumerable<IActionCommand>>(Array.Empty<IActionCommand>());

        public IActionCommand GetAddToActive(IReadOnlyCollection<MetaAttributeCollection> metaCollections) => null!;

        public IActionCommand GetUseInAll(IReadOnlyCollection<MetaAttributeCollection> metaCollections) => null!;
    }
}
