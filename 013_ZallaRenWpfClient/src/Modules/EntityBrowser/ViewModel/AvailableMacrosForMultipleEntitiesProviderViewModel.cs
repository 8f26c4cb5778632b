using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel
{
    /// <summary>
    /// The macros offered for the entities selected together in a browser: one that adds them all
    /// at once, when more than one entity is selected.
    /// </summary>
    public sealed class AvailableMacrosForMultipleEntitiesProviderViewModel : ViewModelBase
    {
        public ObservableCollection<MultipleMacroDefinitionViewModel> AvailableMacros { get; } = new();

        /// <summary>
        /// Replaces the offered macros by those for the given selection (none for no selection).
        /// </summary>
        public void LoadAvailableMacrosForMultiple(IEnumerable<IEntityIdentifier>? entities)
        {
            AvailableMacros.Clear();
            var selected = entities?.Where(e => e.PrimaryName != null).ToList();
            if (selected is { Count: > 1 })
                AvailableMacros.Add(new MultipleMacroDefinitionViewModel(selected));
        }
    }
}
