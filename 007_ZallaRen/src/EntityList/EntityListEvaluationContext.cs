/*
 * Bundles the five services that evaluating an entity list needs into one immutable object. The
 * manager builds it once and passes the same instance to every list's execution method, so every
 * execution sees the same catalog, definitions, dictionary, search loader and title generator.
 */
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;

namespace ZallaRen.EntityList
{
    /// <summary>
    /// The services that evaluating an entity list draws on: the entities, their definitions and
    /// attribute dictionary, the search and the titles.
    /// </summary>
    public class EntityListEvaluationContext
    {
        /// <summary>
        /// Each argument is stored as given with no null check, so a null service only surfaces
        /// when an execution reads that property.
        /// </summary>
        public EntityListEvaluationContext(IEntityCatalog entityCatalog, IEntityDefinitionCollectionSource entityDefinitionCollectionSource,
            IDictionaryAttributeCollectionSource attributeDictionarySource, ISearchResultLoader searchResultLoader, ITitleGenerator titleGenerator)
        {
            EntityCatalog = entityCatalog;
            EntityDefinitionCollectionSource = entityDefinitionCollectionSource;
            AttributeDictionarySource = attributeDictionarySource;
            SearchResultLoader = searchResultLoader;
            TitleGenerator = titleGenerator;
        }

        public IEntityCatalog EntityCatalog { get; }

        public IEntityDefinitionCollectionSource EntityDefinitionCollectionSource { get; }

        public IDictionaryAttributeCollectionSource AttributeDictionarySource { get; }

        public ISearchResultLoader SearchResultLoader { get; }

        public ITitleGenerator TitleGenerator { get; }
    }
}
