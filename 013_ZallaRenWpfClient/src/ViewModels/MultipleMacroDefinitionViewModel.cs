using System.Collections.Generic;
using ZallaRen.Analytics.Providers.Macro;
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

        /// <summary>
        /// The macro that the entities are added through.
        /// </summary>
        public MacroDefinition? Definition { get; init; }
    }
}
