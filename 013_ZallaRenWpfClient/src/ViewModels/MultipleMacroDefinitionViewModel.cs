using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// A macro offered for several selected entities at once: the entities that adding it adds.
    /// </summary>
    public sealed class MultipleMacroDefinitionViewModel
    {
        public MultipleMacroDefinitionViewModel(IReadOnlyCollection<IEntityIdentifier> entityIdentifiers)
        {
            EntityIdentifiers = entityIdentifiers;
        }

        public IReadOnlyCollection<IEntityIdentifier> EntityIdentifiers { get; }
    }
}
