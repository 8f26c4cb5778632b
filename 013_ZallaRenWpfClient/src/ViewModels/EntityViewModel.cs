using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Translations;
using ZallaRen.WpfClient.Modules.EntityHighlighting;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// An entity shown in a browser or list by its name and type and a title in the database
    /// languages; the title shows in the language of the database.
    /// </summary>
    public class EntityViewModel : ViewModelBase, IEntityIdentifier
    {
        private readonly IDbLanguageAccessor? m_dbLanguageAccessor;

        public EntityViewModel(StringWithTranslation title, string? entityName = null, string? entityType = null,
            IDbLanguageAccessor? dbLanguageAccessor = null)
        {
            TitleWithTranslation = title;
            PrimaryName = entityName!;
            EntityType = entityType!;
            m_dbLanguageAccessor = dbLanguageAccessor;
        }

        public virtual string PrimaryName { get; }

        public virtual string EntityType { get; }

        public StringWithTranslation TitleWithTranslation { get; }

        public string Title => (m_dbLanguageAccessor != null ? TitleWithTranslation.GetTranslation(m_dbLanguageAccessor.Language) : null)
            ?? TitleWithTranslation.English;

        public virtual string Description => Title;

        /// <summary>
        /// The highlights shown beside the entity, by provider type.
        /// </summary>
        public HighlightIndexer? HighlightIndexer { get; protected set; }

        /// <summary>
        /// An attribute's value as shown: its first value in the language of the database. Without
        /// an entity, only the title and name are known.
        /// </summary>
        public virtual string? this[string attributeName] => attributeName switch
        {
            "Title" => Title,
            "PrimaryName" => PrimaryName,
            _ => null
        };

        protected Language? Language => m_dbLanguageAccessor?.Language;
    }
}
