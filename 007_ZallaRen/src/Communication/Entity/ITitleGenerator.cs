using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;

namespace ZallaRen.Communication.Entity
{
/// <summary>
/// Provides support for assembling titles from attributes using predefined and
/// server defined "restrictions" (as the server calls them). Restrictions represent objects
/// such as dates, times, products or portfolios.
/// </summary>
public interface ITitleGenerator : ITitleGeneratorBase
{
	/// <summary>
	/// The overloads form a grid. They take an entity, or an entity type plus attributes, with or
	/// without TitleGenerationFlags and a Language. When no language is given, or the language is
	/// null, the implementation chooses it. By default no attribute is excluded.
	/// </summary>
	Task<string> GetTitleForEntity(IEntity entity, ICollection<string>? excludedAttributes = null, CancellationToken cancellationToken = default);

	Task<string> GetTitleForEntity(IEntity entity, ICollection<string> excludedAttributes, Language? language, CancellationToken cancellationToken);

	/// <summary>
	/// Takes the entity type and attributes directly, for callers that have no IEntity instance.
	/// By default no attribute is excluded.
	/// </summary>
	Task<string> GetTitleForEntity(string entityType, MetaAttributeCollection metaAttributes,
		ICollection<string>? excludedAttributes = null, CancellationToken cancellationToken = default);

	Task<string> GetTitleForEntity(string entityType, MetaAttributeCollection metaAttributes,
		ICollection<string> excludedAttributes, Language? language, CancellationToken cancellationToken);

	Task<string> GetTitleForEntity(IEntity entity, ICollection<string> excludedAttributes, TitleGenerationFlags titleGenerationFlags, CancellationToken cancellationToken);

	Task<string> GetTitleForEntity(IEntity entity, ICollection<string> excludedAttributes, TitleGenerationFlags titleGenerationFlags, Language? language, CancellationToken cancellationToken);

	Task<string> GetTitleForEntity(string entityType, MetaAttributeCollection metaAttributes,
		ICollection<string> excludedAttributes, TitleGenerationFlags titleGenerationFlags, CancellationToken cancellationToken);

	Task<string> GetTitleForEntity(string entityType, MetaAttributeCollection metaAttributes,
		ICollection<string> excludedAttributes, TitleGenerationFlags titleGenerationFlags, Language? language, CancellationToken cancellationToken);

	/// <summary>
	/// Builds a common title and per-entity unique titles for a group of entities.
	/// emptySetTreatment controls the result when no title can be formed; by default no attribute
	/// is excluded and the first treatment (Avoid) applies.
	/// </summary>
	Task<TitleGeneratorResult> GetCommonAndUniqueTitlesForEntities(string entityType,
			IEnumerable<MetaAttributeCollection> metaAttributeCollections, ICollection<string>? excludedAttributes = null,
			EmptyTitleTreatment emptySetTreatment = default, CancellationToken cancellationToken = default);

	Task<TitleGeneratorResultWithTranslation> GetCommonAndUniqueTitlesWithTranslationsForEntities(string entityType,
			IEnumerable<MetaAttributeCollection> metaAttributeCollections, ICollection<string> excludedAttributes,
			EmptyTitleTreatment emptySetTreatment, CancellationToken cancellationToken);

	/// <summary>
	/// Both group parameters default to null. A call that passes only the first five arguments
	/// therefore binds to the overload above, not to this one.
	/// </summary>
	Task<TitleGeneratorResultWithTranslation> GetCommonAndUniqueTitlesWithTranslationsForEntities(string entityType,
			IEnumerable<MetaAttributeCollection> metaAttributeCollections, ICollection<string> excludedAttributes,
			EmptyTitleTreatment emptySetTreatment, CancellationToken cancellationToken,
			int? groupTakeLength = null, int? groupDistance = null);

	Task<TitleAttributeConstructorResult> GetCommonAndUniqueTitleAttributesForEntities(string entityType,
			IEnumerable<MetaAttributeCollection> metaAttributeCollections, ICollection<string> excludedAttributes,
			EmptyTitleTreatment emptySetTreatment, CancellationToken cancellationToken);

	/// <summary>
	/// The group parameters here have no defaults, so both must be passed, even when null.
	/// </summary>
	Task<TitleAttributeConstructorResult> GetCommonAndUniqueTitleAttributesForEntities(string entityType,
			IEnumerable<MetaAttributeCollection> metaAttributeCollections, ICollection<string> excludedAttributes,
			EmptyTitleTreatment emptySetTreatment, CancellationToken cancellationToken,
			int? groupTakeLength, int? groupDistance);

	/// <summary>
	/// This is the only overload that takes a non-nullable Language, so a language must always be
	/// supplied.
	/// </summary>
	Task<TitleAttributeConstructorResult> GetCommonAndUniqueTitleAttributesForEntities(string entityType,
		IEnumerable<MetaAttributeCollection> metaAttributeCollections, ICollection<string> excludedAttributes,
			EmptyTitleTreatment emptySetTreatment, Language language, CancellationToken cancellationToken);

	Task<StringWithTranslation> AssembleTitleWithTranslation(IEnumerable<TitleValue> titleAttributeValues, IFormatProvider formatProvider,
		IFrequencyLanguageProvider frequencyLanguageProvider, CancellationToken cancellationToken);

	Task<StringWithTranslation> AssembleTitleWithTranslationAndCheckFullDescription(MetaAttributeCollection metaAttributes,
		IList<TitleValue> titleAttributeValues, CancellationToken cancellationToken);

	/// <summary>
	/// Returns the attribute values available for the specified <paramref name="entityType"/> and attribute
	/// <paramref name="attributeCollection"/> collection.
	/// </summary>
	Task<IReadOnlyList<TitleValue>> GetTitleAttributesForEntity(string entityType, MetaAttributeCollection attributeCollection,
			ICollection<string> excludedAttributes, CancellationToken cancellationToken);

	/// <summary>
	/// Returns the attribute values available for the specified <paramref name="entityType"/> and attribute
	/// <paramref name="attributeCollection"/> collection. Unlike <see cref="GetTitleAttributesForEntity"/>, the
	/// <paramref name="excludedAttributes"/> collection can be null.
	/// </summary>
	Task<IReadOnlyList<TitleValue>> GetCompleteTitleAttributesForEntity(string entityType, MetaAttributeCollection attributeCollection,
			ICollection<string>? excludedAttributes, CancellationToken cancellationToken);

	Task<string> AssembleTitleAndCheckFullDescription(MetaAttributeCollection metaAttributes,
		IList<TitleValue> titleAttributeValues, CancellationToken cancellationToken);

	Task<string> AssembleTitleAndCheckFullDescription(MetaAttributeCollection metaAttributes,
		IList<TitleValue> titleAttributeValues, Language? language, CancellationToken cancellationToken);

	/// <summary>
	/// The tuple items are unnamed, so callers rely on position: the title comes first and the
	/// comment second. Each part uses its own separator.
	/// </summary>
	Task<(string, string)> AssembleTitleAndComment(IList<TitleValue> titleAttributeValues, string separatorTitle, string separatorComment, CancellationToken cancellationToken);

	Task<(string, string)> AssembleTitleAndComment(IList<TitleValue> titleAttributeValues, string separatorTitle, string separatorComment, Language? language, CancellationToken cancellationToken);

	/// <summary>
	/// Returns the title together with its translations instead of a single string.
	/// </summary>
	Task<StringWithTranslation> GetTitleWithTranslationsForEntity(IEntity entity, ICollection<string> excludedAttributes,
		CancellationToken cancellationToken);

	Task<StringWithTranslation> GetTitleWithTranslationsForEntity(string entityType, MetaAttributeCollection metaAttributes,
		ICollection<string> excludedAttributes, CancellationToken cancellationToken);

	Task<StringWithTranslation> GetTitleWithTranslationsForEntity(string entityType, MetaAttributeCollection metaAttributes,
		ICollection<string> excludedAttributes, TitleGenerationFlags titleGenerationFlags, CancellationToken cancellationToken);

	Task<StringWithTranslation> GetTitleWithTranslationsForEntity(IEntity entity, ICollection<string> excludedAttributes,
		TitleGenerationFlags titleGenerationFlags, CancellationToken cancellationToken);
}

/// <summary>
/// Values come from position: None is 0 and Complete is 1. A further implicit member would get 2,
/// and the one after that would get 3, which equals Complete combined with 2. New members therefore
/// need explicit power-of-two values.
/// </summary>
[Flags]
public enum TitleGenerationFlags
{
	None,

	Complete
}
}
