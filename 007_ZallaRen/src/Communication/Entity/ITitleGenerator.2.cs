namespace ZallaRen.Communication.Entity
{
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Translations;
    using ZallaRen.Common.Utilities;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;


    /// <summary>
    /// Specifies a generator for entity titles.
    /// </summary>
    public interface ITitleGenerator : ITitleGeneratorBase
    {
        /// <summary>
        /// Gets the title for the given entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the title.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<string> GetTitleForEntity(IEntity entity, ICollection<string> excludedAttributes, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the title for the given entity in the given language.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the title.</param>
        /// <param name="language">The optional language.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<string> GetTitleForEntity(IEntity entity, ICollection<string> excludedAttributes, Language? language, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the title for the given entity type and meta attributes.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="metaAttributes">The meta attributes.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the title.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<string> GetTitleForEntity(string entityType, MetaAttributeCollection metaAttributes, ICollection<string> excludedAttributes, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the title for the given entity type and meta attributes in the given language.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="metaAttributes">The meta attributes.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the title.</param>
        /// <param name="language">The optional language.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<string> GetTitleForEntity(string entityType, MetaAttributeCollection metaAttributes, ICollection<string> excludedAttributes, Language? language, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the title for the given entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the title.</param>
        /// <param name="titleGenerationFlags">The title generation flags.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<string> GetTitleForEntity(IEntity entity, ICollection<string> excludedAttributes, TitleGenerationFlags titleGenerationFlags, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the title for the given entity in the given language.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the title.</param>
        /// <param name="titleGenerationFlags">The title generation flags.</param>
        /// <param name="language">The optional language.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<string> GetTitleForEntity(IEntity entity, ICollection<string> excludedAttributes, TitleGenerationFlags titleGenerationFlags, Language? language, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the title for the given entity type and meta attributes.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="metaAttributes">The meta attributes.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the title.</param>
        /// <param name="titleGenerationFlags">The title generation flags.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<string> GetTitleForEntity(string entityType, MetaAttributeCollection metaAttributes, ICollection<string> excludedAttributes, TitleGenerationFlags titleGenerationFlags, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the title for the given entity type and meta attributes in the given language.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="metaAttributes">The meta attributes.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the title.</param>
        /// <param name="titleGenerationFlags">The title generation flags.</param>
        /// <param name="language">The optional language.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<string> GetTitleForEntity(string entityType, MetaAttributeCollection metaAttributes, ICollection<string> excludedAttributes, TitleGenerationFlags titleGenerationFlags, Language? language, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the common and unique titles for a collection of entities.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="metaAttributeCollections">The meta attributes of the entities.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the titles.</param>
        /// <param name="emptySetTreatment">Specifies how empty titles are treated.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<TitleGeneratorResult> GetCommonAndUniqueTitlesForEntities(string entityType, IEnumerable<MetaAttributeCollection> metaAttributeCollections,
            ICollection<string> excludedAttributes, EmptyTitleTreatment emptySetTreatment, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the common and unique titles with translations for a collection of entities.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="metaAttributeCollections">The meta attributes of the entities.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the titles.</param>
        /// <param name="emptySetTreatment">Specifies how empty titles are treated.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<TitleGeneratorResultWithTranslation> GetCommonAndUniqueTitlesWithTranslationsForEntities(string entityType, IEnumerable<MetaAttributeCollection> metaAttributeCollections,
            ICollection<string> excludedAttributes, EmptyTitleTreatment emptySetTreatment, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the common and unique titles with translations for a collection of entities.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="metaAttributeCollections">The meta attributes of the entities.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the titles.</param>
        /// <param name="emptySetTreatment">Specifies how empty titles are treated.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <param name="groupTakeLength">The optional group take length.</param>
        /// <param name="groupDistance">The optional group distance.</param>
        Task<TitleGeneratorResultWithTranslation> GetCommonAndUniqueTitlesWithTranslationsForEntities(string entityType, IEnumerable<MetaAttributeCollection> metaAttributeCollections,
            ICollection<string> excludedAttributes, EmptyTitleTreatment emptySetTreatment, CancellationToken cancellationToken, int? groupTakeLength = null, int? groupDistance = null);

        /// <summary>
        /// Gets the common and unique title attributes for a collection of entities.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="metaAttributeCollections">The meta attributes of the entities.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the titles.</param>
        /// <param name="emptySetTreatment">Specifies how empty titles are treated.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<TitleAttributeConstructorResult> GetCommonAndUniqueTitleAttributesForEntities(string entityType, IEnumerable<MetaAttributeCollection> metaAttributeCollections,
            ICollection<string> excludedAttributes, EmptyTitleTreatment emptySetTreatment, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the common and unique title attributes for a collection of entities in the given language.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="metaAttributeCollections">The meta attributes of the entities.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the titles.</param>
        /// <param name="emptySetTreatment">Specifies how empty titles are treated.</param>
        /// <param name="language">The language.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<TitleAttributeConstructorResult> GetCommonAndUniqueTitleAttributesForEntities(string entityType, IEnumerable<MetaAttributeCollection> metaAttributeCollections,
            ICollection<string> excludedAttributes, EmptyTitleTreatment emptySetTreatment, Language language, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the title attributes for an entity.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="attributeCollection">The meta attributes of the entity.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the title.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<IReadOnlyList<TitleValue>> GetTitleAttributesForEntity(string entityType, MetaAttributeCollection attributeCollection,
            ICollection<string> excludedAttributes, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the complete title attributes for an entity.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="attributeCollection">The meta attributes of the entity.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the title.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<IReadOnlyList<TitleValue>> GetCompleteTitleAttributesForEntity(string entityType, MetaAttributeCollection attributeCollection,
            ICollection<string> excludedAttributes, CancellationToken cancellationToken);

        /// <summary>
        /// Assembles the title from the given title values and checks the full description.
        /// </summary>
        /// <param name="metaAttributes">The meta attributes.</param>
        /// <param name="titleAttributeValues">The title attribute values.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<string> AssembleTitleAndCheckFullDescription(MetaAttributeCollection metaAttributes, IList<TitleValue> titleAttributeValues, CancellationToken cancellationToken);

        /// <summary>
        /// Assembles the title from the given title values in the given language and checks the full description.
        /// </summary>
        /// <param name="metaAttributes">The meta attributes.</param>
        /// <param name="titleAttributeValues">The title attribute values.</param>
        /// <param name="language">The optional language.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<string> AssembleTitleAndCheckFullDescription(MetaAttributeCollection metaAttributes, IList<TitleValue> titleAttributeValues, Language? language, CancellationToken cancellationToken);

        /// <summary>
        /// Assembles the title and the comment from the given title values.
        /// </summary>
        /// <param name="titleAttributeValues">The title attribute values.</param>
        /// <param name="separatorTitle">The separator for the title.</param>
        /// <param name="separatorComment">The separator for the comment.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<(string, string)> AssembleTitleAndComment(IList<TitleValue> titleAttributeValues, string separatorTitle, string separatorComment, CancellationToken cancellationToken);

        /// <summary>
        /// Assembles the title and the comment from the given title values in the given language.
        /// </summary>
        /// <param name="titleAttributeValues">The title attribute values.</param>
        /// <param name="separatorTitle">The separator for the title.</param>
        /// <param name="separatorComment">The separator for the comment.</param>
        /// <param name="language">The optional language.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<(string, string)> AssembleTitleAndComment(IList<TitleValue> titleAttributeValues, string separatorTitle, string separatorComment, Language? language, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the title with translations for the given entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the title.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<StringWithTranslation> GetTitleWithTranslationsForEntity(IEntity entity, ICollection<string> excludedAttributes, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the title with translations for the given entity type and meta attributes.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="metaAttributes">The meta attributes.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the title.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<StringWithTranslation> GetTitleWithTranslationsForEntity(string entityType, MetaAttributeCollection metaAttributes, ICollection<string> excludedAttributes, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the title with translations for the given entity type and meta attributes.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="metaAttributes">The meta attributes.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the title.</param>
        /// <param name="titleGenerationFlags">The title generation flags.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<StringWithTranslation> GetTitleWithTranslationsForEntity(string entityType, MetaAttributeCollection metaAttributes, ICollection<string> excludedAttributes,
            TitleGenerationFlags titleGenerationFlags, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the title with translations for the given entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="excludedAttributes">The attributes to exclude from the title.</param>
        /// <param name="titleGenerationFlags">The title generation flags.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        Task<StringWithTranslation> GetTitleWithTranslationsForEntity(IEntity entity, ICollection<string> excludedAttributes,
            TitleGenerationFlags titleGenerationFlags, CancellationToken cancellationToken);
    }
}
