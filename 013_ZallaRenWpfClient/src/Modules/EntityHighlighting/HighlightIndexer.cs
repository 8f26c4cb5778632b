using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ZallaRen.WpfClient.Modules.EntityHighlighting
{
    /// <summary>
    /// Looks up an entity's highlight by the name of its provider type (as a binding path
    /// writes it: <c>HighlightIndexer[Favorites]</c>); null where the entity has none.
    /// </summary>
    public sealed class HighlightIndexer
    {
        private readonly ObservableCollection<EntityHighlightResult> m_highlights;

        public HighlightIndexer(ObservableCollection<EntityHighlightResult> highlights)
        {
            m_highlights = highlights;
        }

        public EntityHighlightResult? this[string providerType] =>
            Enum.TryParse(providerType, out HighlightProviderType type)
                ? m_highlights.FirstOrDefault(h => h.ProviderType == type)
                : null;
    }
}
