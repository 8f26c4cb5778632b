using ZallaRen.Browse;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Communication.Entity;
using ZallaRen.EntityList;
using ZallaRen.Translations;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// An entity row of a search result or recent list: where it came from (for the usage report),
    /// its position in the result and the name it was asked for by.
    /// </summary>
    public abstract class EntityInstanceViewModel : EntityViewModel, IEntitySourceInformation, IEntityWithSearchPosition, IEntityWithOriginalName
    {
        protected EntityInstanceViewModel(StringWithTranslation title, string? entityName, string? entityType, IDbLanguageAccessor? dbLanguageAccessor)
            : base(title, entityName, entityType, dbLanguageAccessor)
        {
        }

        public EntitySourceInformation Source { get; init; }

        public ISearchResultUsageReporter UsageReporter { get; init; } = null!;

        public int SearchListPosition { get; init; }

        public string OriginalName { get; init; } = null!;

        /// <summary>
        /// A small chart of the entity, where one is enabled.
        /// </summary>
        public virtual IAnalysisViewModel? ChartPreview => null;

        /// <summary>
        /// The attribute's value as the entity holds it (a date stays a date), or null.
        /// </summary>
        public abstract object? GetActualAttributeValue(string attributeName);
    }
}
