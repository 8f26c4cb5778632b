/*
 * Keeps the server's entity and answers attribute lookups from its meta-attributes, falling back
 * to the base lookup when there is no entity or no such attribute. Highlights live in one private
 * collection: the HighlightIndexer is built over it, HighlightRelevance counts it, and adding or
 * removing highlights raises a relevance change. A chart preview can only be made after
 * EnablePreview supplies a provider, and is kept once made. The macro list and its loaded flag are
 * filled by callers.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.EntityRestrictions;
using ZallaRen.Translations;
using ZallaRen.WpfClient.Modules.EntityHighlighting;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// A row that holds an entity as the server gave it (a header row holds none): its attributes,
    /// its highlights, the macros offered for it and, for a series, a chart preview.
    /// </summary>
    public class EntityInstanceThatHasAnInstanceViewModel : EntityInstanceViewModel
    {
        private readonly ObservableCollection<EntityHighlightResult> m_highlights = new();
        private ITimeChartPreviewProvider? m_previewProvider;
        private IAnalysisViewModel? m_chartPreview;
        private bool m_finishedLoadingMacros;

        public EntityInstanceThatHasAnInstanceViewModel(StringWithTranslation title, IEntity? entity, bool isForDisplay,
            int indentationLevel, bool isHeader, bool useEntityIcons, bool showToolTip, bool showFavoritesIcon,
            IDictionaryAttributeCollectionSource attributeSource, ITitleGenerator titleGenerator,
            IDbLanguageAccessor dbLanguageAccessor, IEntityRestrictionsDownloader entityRestrictions)
            : base(title, entity?.PrimaryName, entity?.EntityType, dbLanguageAccessor)
        {
            // The null-forgiving operator lets Entity hold null, which is why members below still
            // test it against null.
            Entity = entity!;
            IsForDisplay = isForDisplay;
            IndentationLevel = indentationLevel;
            IsHeader = isHeader;
            UseEntityIcons = useEntityIcons;
            ShowToolTip = showToolTip;
            ShowFavoritesIcon = showFavoritesIcon;
            AttributeSource = attributeSource;
            TitleGenerator = titleGenerator;
            EntityRestrictions = entityRestrictions;
            // The indexer gets m_highlights itself, the same collection that AddHighlight and
            // RemoveHighlights change.
            HighlightIndexer = new HighlightIndexer(m_highlights);
        }

        public IEntity Entity { get; }

        public bool IsForDisplay { get; }

        public int IndentationLevel { get; }

        public bool IsHeader { get; }

        public bool UseEntityIcons { get; }

        public bool ShowToolTip { get; }

        public bool ShowFavoritesIcon { get; }

        protected IDictionaryAttributeCollectionSource AttributeSource { get; }

        protected ITitleGenerator TitleGenerator { get; }

        protected IEntityRestrictionsDownloader EntityRestrictions { get; }

        public MetaAttributeCollection MetaAttributes => Entity?.MetaAttributes ?? MetaAttributeCollection.Empty;

        /// <summary>
        /// True only when the attribute exists, reads as a bool, and that bool is true.
        /// </summary>
        public bool StoresRevisionHistory => MetaAttributes.TryGetFirstValue<bool>(WellKnownAttributeNames.SeriesStoresRevisionHistory, out var stores) && stores;

        /// <summary>
        /// With a database language, the first string in that language is taken; without one, the
        /// first string at all. If there is no entity or the lookup fails, the base indexer
        /// answers: Title, PrimaryName or null.
        /// </summary>
        public override string? this[string attributeName] =>
            Entity != null && (Language is { } language
                ? MetaAttributes.TryGetFirstString(attributeName, language, out var value)
                : MetaAttributes.TryGetFirstString(attributeName, out value))
                ? value
                : base[attributeName];

        /// <summary>
        /// Only the first value is returned, as stored; a missing attribute gives null.
        /// </summary>
        public override object? GetActualAttributeValue(string attributeName) =>
            MetaAttributes.TryGetValues(attributeName, out var values) ? values.FirstOrDefault() : null;

        /// <summary>
        /// Lets the row show a chart of its series, made when the view first asks for it.
        /// </summary>
        public void EnablePreview(ITimeChartPreviewProvider previewProvider)
        {
            m_previewProvider = previewProvider;
            // Tells a bound view to read ChartPreview again now that a provider exists.
            OnPropertyChanged(nameof(ChartPreview));
        }

        /// <summary>
        /// Only a non-null preview is cached; while the entity or provider is missing, null comes
        /// back and creation is tried again on the next read.
        /// </summary>
        public override IAnalysisViewModel? ChartPreview =>
            m_chartPreview ??= Entity != null ? m_previewProvider?.CreatePreview(Entity) : null;

        public ReadOnlyObservableCollection<EntityHighlightResult> Highlights => new(m_highlights);

        /// <summary>
        /// The number of highlights: rows sort by it, the most highlighted first.
        /// </summary>
        public int HighlightRelevance => m_highlights.Count;

        public void AddHighlight(EntityHighlightResult highlight)
        {
            m_highlights.Add(highlight);
            OnPropertyChanged(nameof(HighlightRelevance));
        }

        public void RemoveHighlights(HighlightProviderType providerType)
        {
            // ToList copies the matches first, because removing from a collection while
            // enumerating it throws. Passing OnlyHighlightsProvider removes every highlight,
            // whatever its provider.
            foreach (var highlight in m_highlights.Where(h => h.ProviderType == providerType || providerType == HighlightProviderType.OnlyHighlightsProvider).ToList())
                m_highlights.Remove(highlight);
            OnPropertyChanged(nameof(HighlightRelevance));
        }

        /// <summary>
        /// The macros that the entity can be added through, once they have been loaded.
        /// </summary>
        public ObservableCollection<MultipleMacroDefinitionViewModel> AvailableMacros { get; } = new();

        public bool FinishedLoadingMacros
        {
            get => m_finishedLoadingMacros;
            set => UpdateProperty(ref m_finishedLoadingMacros, value);
        }
    }
}
