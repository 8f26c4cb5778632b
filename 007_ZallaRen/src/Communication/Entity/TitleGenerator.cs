/*
 * Turns entity attributes into display titles. CollectTitleAttributes reads the title attribute
 * names for an entity type from the entity dictionary and gathers the entity's values for them.
 * GetTexts turns each value into text and an optional comment, and loads the attribute dictionary
 * only when a plain value needs it. The Assemble methods join those texts, fall back to the full
 * description when nothing is left, and pair English with Chinese. The common-and-unique methods
 * collect values for many entities, split the values shared by all from the rest, and can mark
 * groups.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// Assembles titles from the title attributes that the entity dictionary names for an entity
    /// type, in that order, leaving out the excluded attributes. A value of a dictionary attribute
    /// is shown by its description (its comment makes the comment); a translated value in the
    /// language asked for (English when none is); a number or date through the format provider.
    /// An entity whose title attributes give no text is titled by its FullDescription.
    /// </summary>
    public sealed class TitleGenerator : ITitleGenerator
    {
        /// <summary>
        /// Used wherever no separator is passed, including between the parts of a TitleWithMetadata
        /// value.
        /// </summary>
        private const string DefaultSeparator = ", ";
        /// <summary>
        /// Used when a caller passes no language.
        /// </summary>
        private const Language DefaultLanguage = Language.English;

        private readonly IEntityDefinitionCollectionSource m_entityDefinitionCollectionSource;
        /// <summary>
        /// Read only in GetTexts, and only once a value appears that is not null, translated or a
        /// TitleWithMetadata.
        /// </summary>
        private readonly IDictionaryAttributeCollectionSource m_dictionaryAttributeCollectionSource;

        public TitleGenerator(IEntityDefinitionCollectionSource entityDefinitionCollectionSource, IDictionaryAttributeCollectionSource dictionaryAttributeCollectionSource)
        {
            m_entityDefinitionCollectionSource = entityDefinitionCollectionSource;
            m_dictionaryAttributeCollectionSource = dictionaryAttributeCollectionSource;
        }

        #region Titles of one entity

        /// <summary>
        /// The null excluded list is allowed because CollectTitleAttributes skips exclusion when
        /// the list is null. A null language becomes English in AssembleTitle.
        /// </summary>
        public Task<string> GetTitleForEntity(IEntity entity, ICollection<string>? excludedAttributes = null, CancellationToken cancellationToken = default) =>
            GetTitleForEntity(entity.EntityType, entity.MetaAttributes, excludedAttributes!, TitleGenerationFlags.None, null, cancellationToken);

        public Task<string> GetTitleForEntity(IEntity entity, ICollection<string> excludedAttributes, Language? language, CancellationToken cancellationToken) =>
            GetTitleForEntity(entity.EntityType, entity.MetaAttributes, excludedAttributes, TitleGenerationFlags.None, language, cancellationToken);

        public Task<string> GetTitleForEntity(string entityType, MetaAttributeCollection metaAttributes, ICollection<string>? excludedAttributes = null, CancellationToken cancellationToken = default) =>
            GetTitleForEntity(entityType, metaAttributes, excludedAttributes!, TitleGenerationFlags.None, null, cancellationToken);

        public Task<string> GetTitleForEntity(string entityType, MetaAttributeCollection metaAttributes, ICollection<string> excludedAttributes, Language? language, CancellationToken cancellationToken) =>
            GetTitleForEntity(entityType, metaAttributes, excludedAttributes, TitleGenerationFlags.None, language, cancellationToken);

        public Task<string> GetTitleForEntity(IEntity entity, ICollection<string> excludedAttributes, TitleGenerationFlags titleGenerationFlags, CancellationToken cancellationToken) =>
            GetTitleForEntity(entity.EntityType, entity.MetaAttributes, excludedAttributes, titleGenerationFlags, null, cancellationToken);

        public Task<string> GetTitleForEntity(IEntity entity, ICollection<string> excludedAttributes, TitleGenerationFlags titleGenerationFlags, Language? language, CancellationToken cancellationToken) =>
            GetTitleForEntity(entity.EntityType, entity.MetaAttributes, excludedAttributes, titleGenerationFlags, language, cancellationToken);

        public Task<string> GetTitleForEntity(string entityType, MetaAttributeCollection metaAttributes, ICollection<string> excludedAttributes, TitleGenerationFlags titleGenerationFlags, CancellationToken cancellationToken) =>
            GetTitleForEntity(entityType, metaAttributes, excludedAttributes, titleGenerationFlags, null, cancellationToken);

        public async Task<string> GetTitleForEntity(string entityType, MetaAttributeCollection metaAttributes, ICollection<string> excludedAttributes, TitleGenerationFlags titleGenerationFlags, Language? language, CancellationToken cancellationToken)
        {
            // The Complete flag decides whether the entity's other visible attributes join the
            // title. The full description fallback happens only in the second step.
            var values = await CollectTitleAttributes(entityType, metaAttributes, excludedAttributes, titleGenerationFlags.HasFlag(TitleGenerationFlags.Complete)).ConfigureAwait(false);
            return await AssembleTitleAndCheckFullDescription(metaAttributes, values, language, cancellationToken).ConfigureAwait(false);
        }

        public Task<StringWithTranslation> GetTitleWithTranslationsForEntity(IEntity entity, ICollection<string> excludedAttributes, CancellationToken cancellationToken) =>
            GetTitleWithTranslationsForEntity(entity.EntityType, entity.MetaAttributes, excludedAttributes, TitleGenerationFlags.None, cancellationToken);

        public Task<StringWithTranslation> GetTitleWithTranslationsForEntity(string entityType, MetaAttributeCollection metaAttributes, ICollection<string> excludedAttributes, CancellationToken cancellationToken) =>
            GetTitleWithTranslationsForEntity(entityType, metaAttributes, excludedAttributes, TitleGenerationFlags.None, cancellationToken);

        public Task<StringWithTranslation> GetTitleWithTranslationsForEntity(IEntity entity, ICollection<string> excludedAttributes, TitleGenerationFlags titleGenerationFlags, CancellationToken cancellationToken) =>
            GetTitleWithTranslationsForEntity(entity.EntityType, entity.MetaAttributes, excludedAttributes, titleGenerationFlags, cancellationToken);

        public async Task<StringWithTranslation> GetTitleWithTranslationsForEntity(string entityType, MetaAttributeCollection metaAttributes, ICollection<string> excludedAttributes, TitleGenerationFlags titleGenerationFlags, CancellationToken cancellationToken)
        {
            // Same collection as GetTitleForEntity. The assembling gives an English title, plus a
            // Chinese one only where it differs.
            var values = await CollectTitleAttributes(entityType, metaAttributes, excludedAttributes, titleGenerationFlags.HasFlag(TitleGenerationFlags.Complete)).ConfigureAwait(false);
            return await AssembleTitleWithTranslationAndCheckFullDescription(metaAttributes, values, cancellationToken).ConfigureAwait(false);
        }

        public async Task<IReadOnlyList<TitleValue>> GetTitleAttributesForEntity(string entityType, MetaAttributeCollection attributeCollection, ICollection<string> excludedAttributes, CancellationToken cancellationToken) =>
            await CollectTitleAttributes(entityType, attributeCollection, excludedAttributes, complete: false).ConfigureAwait(false);

        /// <summary>
        /// Unlike the non-complete variant, this one's excluded list is declared nullable.
        /// </summary>
        public async Task<IReadOnlyList<TitleValue>> GetCompleteTitleAttributesForEntity(string entityType, MetaAttributeCollection attributeCollection, ICollection<string>? excludedAttributes, CancellationToken cancellationToken) =>
            await CollectTitleAttributes(entityType, attributeCollection, excludedAttributes, complete: true).ConfigureAwait(false);

        /// <summary>
        /// The values of the entity type's title attributes, in their order and each value of a
        /// many-valued attribute on its own. Complete adds the entity's other attributes that are
        /// neither hidden nor its FullDescription.
        /// </summary>
        private async Task<List<TitleValue>> CollectTitleAttributes(string entityType, MetaAttributeCollection metaAttributes, ICollection<string>? excludedAttributes, bool complete)
        {
            // Awaited on every collection, so each title waits until the entity dictionary is
            // available.
            var definitions = await m_entityDefinitionCollectionSource.EntityDefinitionCollectionAsync.ConfigureAwait(false);
            // TryGetValue is used instead of the indexer, so an unknown type does not throw. It
            // leaves definition null, which gives no title names, and only the Complete branch can
            // then add any.
            definitions.TryGetValue(entityType, out var definition);
            IEnumerable<string> names = definition?.TitleAttributes ?? (IEnumerable<string>)Array.Empty<string>();
            if (complete)
            {
                // Example: title attributes Country and Unit, and an entity with Country, Unit,
                // Source and FullDescription where Source is not hidden. Complete names become
                // Country, Unit, Country, Unit, Source before Distinct.
                names = names.Concat(metaAttributes.Keys.Where(name => name != WellKnownAttributeNames.EntityFullDescription &&
                    !(definition?.HiddenAttributes.Contains(name) ?? false)));
            }

            var result = new List<TitleValue>();
            // Distinct keeps the first place of a name that is both a title attribute and one of
            // the entity's keys, so in the example the names become Country, Unit, Source.
            foreach (var name in names.Distinct())
            {
                // Excluded names and names the entity lacks give no values.
                if ((excludedAttributes != null && excludedAttributes.Contains(name)) || !metaAttributes.TryGetValues(name, out var values))
                {
                    continue;
                }

                // Example: Country with values "US" and null gives one TitleValue (Country, "US").
                // Several non-null values each become their own TitleValue, in order.
                result.AddRange(values.Where(value => value != null).Select(value => new TitleValue(name, value)));
            }

            return result;
        }

        #endregion

        #region Common and unique titles of several entities

        public async Task<TitleGeneratorResult> GetCommonAndUniqueTitlesForEntities(string entityType, IEnumerable<MetaAttributeCollection> metaAttributeCollections, ICollection<string>? excludedAttributes = null,
            EmptyTitleTreatment emptySetTreatment = default, CancellationToken cancellationToken = default)
        {
            // The language-neutral result keeps only the English text of the common and unique
            // titles.
            var titles = await GetCommonAndUniqueTitlesWithTranslationsForEntities(entityType, metaAttributeCollections, excludedAttributes!, emptySetTreatment, cancellationToken, null, null).ConfigureAwait(false);
            return new TitleGeneratorResult(titles.CommonTitle.English, titles.UniqueTitles.Select(title => title.English).ToList());
        }

        public Task<TitleGeneratorResultWithTranslation> GetCommonAndUniqueTitlesWithTranslationsForEntities(string entityType, IEnumerable<MetaAttributeCollection> metaAttributeCollections, ICollection<string> excludedAttributes,
            EmptyTitleTreatment emptySetTreatment, CancellationToken cancellationToken) =>
            GetCommonAndUniqueTitlesWithTranslationsForEntities(entityType, metaAttributeCollections, excludedAttributes, emptySetTreatment, cancellationToken, null, null);

        public async Task<TitleGeneratorResultWithTranslation> GetCommonAndUniqueTitlesWithTranslationsForEntities(string entityType, IEnumerable<MetaAttributeCollection> metaAttributeCollections, ICollection<string> excludedAttributes,
            EmptyTitleTreatment emptySetTreatment, CancellationToken cancellationToken, int? groupTakeLength = null, int? groupDistance = null)
        {
            // The collections are listed once because they are read twice: for the attributes, and
            // by index for the full description fallback.
            var metas = metaAttributeCollections.ToList();
            var attributes = await GetCommonAndUniqueTitleAttributesForEntities(entityType, metas, excludedAttributes, emptySetTreatment, cancellationToken, groupTakeLength, groupDistance).ConfigureAwait(false);

            // The common title has no fallback, so it is empty when nothing is shared.
            var commonTitle = await AssembleTitleWithTranslation(attributes.CommonAttributes, DefaultSeparator, CultureInfo.CurrentCulture, null!, cancellationToken).ConfigureAwait(false);
            var uniqueTitles = new List<StringWithTranslation>(metas.Count);
            // UniqueAttributeSets[i] belongs to metas[i]; both keep the input order.
            for (int i = 0; i < metas.Count; i++)
            {
                // An entity with no title attributes at all is told apart by its full description.
                uniqueTitles.Add(attributes.CommonAttributes.Count == 0
                    ? await AssembleTitleWithTranslationAndCheckFullDescription(metas[i], attributes.UniqueAttributeSets[i], cancellationToken).ConfigureAwait(false)
                    : await AssembleTitleWithTranslation(attributes.UniqueAttributeSets[i], DefaultSeparator, CultureInfo.CurrentCulture, null!, cancellationToken).ConfigureAwait(false));
            }

            return new TitleGeneratorResultWithTranslation(commonTitle, uniqueTitles);
        }

        public Task<TitleAttributeConstructorResult> GetCommonAndUniqueTitleAttributesForEntities(string entityType, IEnumerable<MetaAttributeCollection> metaAttributeCollections, ICollection<string> excludedAttributes,
            EmptyTitleTreatment emptySetTreatment, CancellationToken cancellationToken) =>
            GetCommonAndUniqueTitleAttributesForEntities(entityType, metaAttributeCollections, excludedAttributes, emptySetTreatment, cancellationToken, null, null);

        public Task<TitleAttributeConstructorResult> GetCommonAndUniqueTitleAttributesForEntities(string entityType, IEnumerable<MetaAttributeCollection> metaAttributeCollections, ICollection<string> excludedAttributes,
            EmptyTitleTreatment emptySetTreatment, Language language, CancellationToken cancellationToken) =>
            // The attributes are the same in every language; only their texts differ.
            GetCommonAndUniqueTitleAttributesForEntities(entityType, metaAttributeCollections, excludedAttributes, emptySetTreatment, cancellationToken, null, null);

        /// <summary>
        /// The common attributes are the title values that every entity has, in the first entity's
        /// order; each entity keeps the rest. Avoid gives every entity its whole title (and no
        /// common title) when one of them would be left with an empty title; AvoidButShort keeps
        /// the common title and gives only those entities the first common value; Accept leaves
        /// empty titles as they are. With a group length, an entity's possible group is the first
        /// values of its own attributes, when an entity at most groupDistance places away shares
        /// one of them.
        /// </summary>
        public async Task<TitleAttributeConstructorResult> GetCommonAndUniqueTitleAttributesForEntities(string entityType, IEnumerable<MetaAttributeCollection> metaAttributeCollections, ICollection<string> excludedAttributes,
            EmptyTitleTreatment emptySetTreatment, CancellationToken cancellationToken, int? groupTakeLength, int? groupDistance)
        {
            // Entities are collected one at a time, and cancellation is checked before each.
            var sets = new List<List<TitleValue>>();
            foreach (var metaAttributes in metaAttributeCollections)
            {
                cancellationToken.ThrowIfCancellationRequested();
                sets.Add(await CollectTitleAttributes(entityType, metaAttributes, excludedAttributes, complete: false).ConfigureAwait(false));
            }

            // Common values are the TitleValues found in every set, compared by TitleValue's
            // equality, in the first set's order. There are none when there are no entities.
            // Example: [(Country,US),(Unit,kg)] and [(Country,US),(Unit,t)] give common
            // (Country,US) and unique [(Unit,kg)] and [(Unit,t)].
            var common = sets.Count == 0 ? new List<TitleValue>() : sets[0].Distinct().Where(value => sets.All(set => set.Contains(value))).ToList();
            // Each unique set keeps its entity's order, with every copy of a common value removed.
            var unique = sets.Select(set => set.Where(value => !common.Contains(value)).ToList()).ToList();

            // This applies only when something is shared and some entity has nothing else left.
            // Accept, or any other treatment, leaves the sets as they are.
            if (common.Count > 0 && unique.Any(set => set.Count == 0))
            {
                switch (emptySetTreatment)
                {
                    case EmptyTitleTreatment.Avoid:
                        // Every entity gets a copy of its full set back, and the common list
                        // becomes empty.
                        common = new List<TitleValue>();
                        unique = sets.Select(set => set.ToList()).ToList();
                        break;
                    case EmptyTitleTreatment.AvoidButShort:
                        // These lists are the ones placed in the result, so adding to them changes
                        // it. Example: an entity with only (Country,US) gets [(Country,US)], and
                        // common stays [(Country,US)].
                        foreach (var set in unique.Where(set => set.Count == 0))
                        {
                            set.Add(common[0]);
                        }
                        break;
                }
            }

            // groups[i] pairs with unique[i], and null means no group.
            var groups = new List<List<TitleValue>?>(unique.Count);
            for (int i = 0; i < unique.Count; i++)
            {
                List<TitleValue>? group = null;
                // No take length, a length of zero or less, or an empty unique set gives no group.
                if (groupTakeLength is int take && take > 0 && unique[i].Count > 0)
                {
                    var candidate = unique[i].Take(take).ToList();
                    // Without a distance, the window covers every entity.
                    int distance = groupDistance ?? unique.Count;
                    // The window runs from max(0, i-d) up to, but not including, min(n, i+d+1).
                    // Example: n=5 and d=1 give j in {0,1} for i=0 and {1,2,3} for i=2. The entity
                    // itself is skipped.
                    bool shared = Enumerable.Range(Math.Max(0, i - distance), Math.Min(unique.Count, i + distance + 1) - Math.Max(0, i - distance))
                        .Any(j => j != i && unique[j].Take(take).Any(candidate.Contains));
                    // The group is the whole candidate, not only the values it shares.
                    group = shared ? candidate : null;
                }

                groups.Add(group);
            }

            return new TitleAttributeConstructorResult(common, unique, groups);
        }

        #endregion

        #region Assembling

        public Task<string> AssembleTitle(IEnumerable<TitleValue> titleAttributeValues, Language? language, IFormatProvider formatProvider, IFrequencyLanguageProvider frequencyLanguageProvider, CancellationToken cancellationToken) =>
            AssembleTitle(titleAttributeValues, DefaultSeparator, language, formatProvider, frequencyLanguageProvider, cancellationToken);

        public async Task<string> AssembleTitle(IEnumerable<TitleValue> titleAttributeValues, string separator, Language? language, IFormatProvider formatProvider, IFrequencyLanguageProvider frequencyLanguageProvider, CancellationToken cancellationToken)
        {
            // Empty texts are dropped, so a value without text leaves no doubled separator.
            // Example: "US", "" and "kg" joined with ", " give "US, kg".
            var texts = await GetTexts(titleAttributeValues, language ?? DefaultLanguage, formatProvider, cancellationToken).ConfigureAwait(false);
            return string.Join(separator, texts.Select(t => t.Text).Where(text => !string.IsNullOrEmpty(text)));
        }

        public Task<StringWithTranslation> AssembleTitleWithTranslation(IEnumerable<TitleValue> titleAttributeValues, IFormatProvider formatProvider, IFrequencyLanguageProvider frequencyLanguageProvider, CancellationToken cancellationToken) =>
            AssembleTitleWithTranslation(titleAttributeValues, DefaultSeparator, formatProvider, frequencyLanguageProvider, cancellationToken);

        public async Task<StringWithTranslation> AssembleTitleWithTranslation(IEnumerable<TitleValue> titleAttributeValues, string separator, IFormatProvider formatProvider, IFrequencyLanguageProvider frequencyLanguageProvider, CancellationToken cancellationToken)
        {
            // Listed once because the values are assembled twice.
            var values = titleAttributeValues.ToList();
            string english = await AssembleTitle(values, separator, Language.English, formatProvider, frequencyLanguageProvider, cancellationToken).ConfigureAwait(false);
            string chinese = await AssembleTitle(values, separator, Language.Chinese, formatProvider, frequencyLanguageProvider, cancellationToken).ConfigureAwait(false);
            // Chinese is null when it equals English, for example when no value carries a Chinese
            // translation.
            return new StringWithTranslation(english, chinese == english ? null : chinese);
        }

        public Task<string> AssembleTitleAndCheckFullDescription(MetaAttributeCollection metaAttributes, IList<TitleValue> titleAttributeValues, CancellationToken cancellationToken) =>
            AssembleTitleAndCheckFullDescription(metaAttributes, titleAttributeValues, null, cancellationToken);

        public async Task<string> AssembleTitleAndCheckFullDescription(MetaAttributeCollection metaAttributes, IList<TitleValue> titleAttributeValues, Language? language, CancellationToken cancellationToken)
        {
            string title = await AssembleTitle(titleAttributeValues, DefaultSeparator, language, CultureInfo.CurrentCulture, null!, cancellationToken).ConfigureAwait(false);
            // Only an empty title falls back, and only to the first full description value. With
            // no such value, the empty title is returned.
            if (title.Length == 0 && metaAttributes.TryGetFirstValue(WellKnownAttributeNames.EntityFullDescription, out object fullDescription))
            {
                // The fallback goes through the same rendering, so a translated or dictionary
                // value still becomes text in the asked language.
                return await AssembleTitle(new[] { new TitleValue(WellKnownAttributeNames.EntityFullDescription, fullDescription) }, DefaultSeparator, language,
                    CultureInfo.CurrentCulture, null!, cancellationToken).ConfigureAwait(false);
            }

            return title;
        }

        public async Task<StringWithTranslation> AssembleTitleWithTranslationAndCheckFullDescription(MetaAttributeCollection metaAttributes, IList<TitleValue> titleAttributeValues, CancellationToken cancellationToken)
        {
            string english = await AssembleTitleAndCheckFullDescription(metaAttributes, titleAttributeValues, Language.English, cancellationToken).ConfigureAwait(false);
            string chinese = await AssembleTitleAndCheckFullDescription(metaAttributes, titleAttributeValues, Language.Chinese, cancellationToken).ConfigureAwait(false);
            // Each language checks the fallback on its own, and the Chinese part is dropped when
            // it equals the English one.
            return new StringWithTranslation(english, chinese == english ? null : chinese);
        }

        public Task<(string, string)> AssembleTitleAndComment(IList<TitleValue> titleAttributeValues, string separatorTitle, string separatorComment, CancellationToken cancellationToken) =>
            AssembleTitleAndComment(titleAttributeValues, separatorTitle, separatorComment, null, cancellationToken);

        public async Task<(string, string)> AssembleTitleAndComment(IList<TitleValue> titleAttributeValues, string separatorTitle, string separatorComment, Language? language, CancellationToken cancellationToken)
        {
            var texts = await GetTexts(titleAttributeValues, language ?? DefaultLanguage, CultureInfo.CurrentCulture, cancellationToken).ConfigureAwait(false);
            // Texts and comments are joined separately, each with its own separator and each
            // leaving out empty entries. Only dictionary values carry comments.
            return (string.Join(separatorTitle, texts.Select(t => t.Text).Where(text => !string.IsNullOrEmpty(text))),
                string.Join(separatorComment, texts.Select(t => t.Comment).Where(comment => !string.IsNullOrEmpty(comment))));
        }

        /// <summary>
        /// The text and the comment of each title value.
        /// </summary>
        private async Task<List<(string Text, string? Comment)>> GetTexts(IEnumerable<TitleValue> titleAttributeValues, Language language, IFormatProvider formatProvider, CancellationToken cancellationToken)
        {
            // The attribute dictionary is fetched lazily and at most once per call.
            IDictionaryAttributeCollection? dictionary = null;
            var result = new List<(string Text, string? Comment)>();
            foreach (var (name, value) in titleAttributeValues)
            {
                cancellationToken.ThrowIfCancellationRequested();
                switch (value)
                {
                    // A null value gives no entry, so callers passing unfiltered values get no
                    // empty parts.
                    case null:
                        continue;
                    case StringWithTranslation translated:
                        // A missing translation in the asked language falls back to Default.
                        result.Add((translated.GetTranslation(language) ?? translated.Default, null));
                        continue;
                    case TitleWithMetadata title:
                        // The parts of the title in the language asked for; its default title when they give none.
                        var parts = await GetTexts(title.TitleValues, language, formatProvider, cancellationToken).ConfigureAwait(false);
                        var text = string.Join(DefaultSeparator, parts.Select(t => t.Text).Where(t => !string.IsNullOrEmpty(t)));
                        // The nested parts' comments are dropped, and this entry carries none.
                        result.Add((text.Length > 0 ? text : title.DefaultTitle, null));
                        continue;
                }

                dictionary ??= await m_dictionaryAttributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);
                // An attribute the dictionary knows, but whose value it has no entry for, falls
                // through to plain formatting below.
                if (dictionary.TryGetValue(name, out _) &&
                    await dictionary.TryGetAttributeValue(name, value, cancellationToken).ConfigureAwait(false) is { } dictionaryValue)
                {
                    // Without a description, the raw value is shown through the format provider.
                    // The dictionary comment goes with it either way.
                    result.Add((dictionaryValue.Description ?? Convert.ToString(value, formatProvider) ?? string.Empty, dictionaryValue.Comment));
                    continue;
                }

                // DateTime uses the short date pattern "d", and other IFormattable values such as
                // numbers use their general format. Anything else goes through Convert.ToString,
                // giving an empty string when that returns null.
                result.Add((value switch
                {
                    DateTime date => date.ToString("d", formatProvider),
                    IFormattable formattable => formattable.ToString(null, formatProvider),
                    _ => Convert.ToString(value, formatProvider) ?? string.Empty
                }, null));
            }

            return result;
        }

        #endregion
    }
}
