using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// One attribute of the attribute dictionary (the columns of DictionaryAttributeCte): its type,
    /// how it is shown and searched and, when UsesValueList is set, its list of allowed values, which
    /// the attribute database looks up.
    /// </summary>
    public sealed class DictionaryAttributeDefinition
    {
        private readonly IDictionaryAttributeDatabase m_database;

        public DictionaryAttributeDefinition(
            IDictionaryAttributeDatabase database,
            int serverId,
            string id,
            TypeCode typeCode,
            string description,
            string comment,
            bool usesValueList = false,
            bool canHaveMultipleValues = false,
            char? listSeparator = null,
            bool isEntity = false,
            bool isAlias = false,
            bool isContributorEditable = false,
            bool isHiddenFromUser = false,
            bool isSearchable = false,
            bool isClientSide = false,
            bool isIndexed = false,
            bool useSingleValueInTitle = false,
            bool isRecommendedToUsers = false,
            LinkType linkType = LinkType.None,
            bool areValuesSkipped = false,
            string restriction = null,
            IReadOnlyList<string> entityRestrictions = null,
            bool isTranslatable = false,
            bool isReadOnly = false)
        {
            m_database = database;
            ServerId = serverId;
            Id = id;
            TypeCode = typeCode;
            Description = description;
            Comment = comment;
            UsesValueList = usesValueList;
            CanHaveMultipleValues = canHaveMultipleValues;
            ListSeparator = listSeparator;
            IsEntity = isEntity;
            IsAlias = isAlias;
            IsContributorEditable = isContributorEditable;
            IsHiddenFromUser = isHiddenFromUser;
            IsSearchable = isSearchable;
            IsClientSide = isClientSide;
            IsIndexed = isIndexed;
            UseSingleValueInTitle = useSingleValueInTitle;
            IsRecommendedToUsers = isRecommendedToUsers;
            LinkType = linkType;
            AreValuesSkipped = areValuesSkipped;
            Restriction = restriction;
            EntityRestrictions = entityRestrictions;
            IsTranslatable = isTranslatable;
            IsReadOnly = isReadOnly;
        }

        public int ServerId { get; }
        public string Id { get; }
        public TypeCode TypeCode { get; }
        public string Description { get; }
        public string Comment { get; }
        public bool UsesValueList { get; }
        public bool CanHaveMultipleValues { get; }
        public char? ListSeparator { get; }
        public bool IsEntity { get; }
        public bool IsAlias { get; }
        public bool IsContributorEditable { get; }
        public bool IsHiddenFromUser { get; }
        public bool IsSearchable { get; }
        public bool IsClientSide { get; }
        public bool IsIndexed { get; }
        public bool UseSingleValueInTitle { get; }
        public bool IsRecommendedToUsers { get; }
        public LinkType LinkType { get; }
        public bool AreValuesSkipped { get; }
        public string Restriction { get; }
        public IReadOnlyList<string> EntityRestrictions { get; }
        public bool IsTranslatable { get; }
        public bool IsReadOnly { get; }

        /// <summary>
        /// The allowed values; empty for an attribute without a value list.
        /// </summary>
        public IReadOnlyCollection<DictionaryAttributeValue> GetValueList()
            => UsesValueList && m_database != null ? m_database.FindDictionaryAttributeValues(this) : Array.Empty<DictionaryAttributeValue>();

        /// <summary>
        /// The list value for value (its id), or null when the list has none.
        /// </summary>
        public async ValueTask<DictionaryAttributeValue> TryGetValue(object value, CancellationToken cancellationToken = default)
            => UsesValueList && m_database != null && value != null
                ? await m_database.FindDictionaryAttributeValue(this, value, cancellationToken).ConfigureAwait(false)
                : null;

        /// <summary>
        /// The list values for values, in their order, with null for a value the list does not have.
        /// </summary>
        public async Task<IReadOnlyList<DictionaryAttributeValue>> TryGetValues(IEnumerable<object> values, CancellationToken cancellationToken = default)
        {
            var result = new List<DictionaryAttributeValue>();
            foreach (var value in values)
            {
                result.Add(await TryGetValue(value, cancellationToken).ConfigureAwait(false));
            }

            return result;
        }

        /// <summary>
        /// The text a user sees for value: the description of its list value, else the value
        /// written in the current culture.
        /// </summary>
        public async ValueTask<string> GetValuePresentationText(object value, CancellationToken cancellationToken = default)
        {
            var listValue = await TryGetValue(value, cancellationToken).ConfigureAwait(false);
            return listValue?.Description ?? Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
        }

        public Task<string> GetValueDescription(object value) => GetValuePresentationText(value).AsTask();

        /// <summary>
        /// The text a user sees for value, as <see cref="GetValuePresentationText"/> gives it, and
        /// whether it came from the attribute's value list (true) or is the value itself written
        /// in <paramref name="culture"/> (false). The value list holds one description for every
        /// language.
        /// </summary>
        public async Task<(StringWithTranslation Text, bool FromAttributeValue)> GetValuePresentationStringWithTranslationsWithSourceIndication(object value, CultureInfo culture, Language? language, CancellationToken cancellationToken)
        {
            var listValue = await TryGetValue(value, cancellationToken).ConfigureAwait(false);
            return listValue?.Description is { } description
                ? (new StringWithTranslation(description), true)
                : (new StringWithTranslation(Convert.ToString(value, culture) ?? string.Empty), false);
        }

        /// <summary>
        /// values ordered as the value list orders them (list values by description, the others
        /// after them by their text).
        /// </summary>
        public async Task<IReadOnlyList<object>> SortValues(IEnumerable<object> values, CancellationToken cancellationToken = default)
        {
            var keyed = new List<(object Value, bool Listed, string Text)>();
            foreach (var value in values)
            {
                var listValue = await TryGetValue(value, cancellationToken).ConfigureAwait(false);
                keyed.Add((value, listValue != null, listValue?.Description ?? Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty));
            }

            return keyed.OrderBy(k => k.Listed ? 0 : 1).ThenBy(k => k.Text, StringComparer.CurrentCultureIgnoreCase).Select(k => k.Value).ToList();
        }

        /// <summary>
        /// A value of this attribute's type from its invariant text.
        /// </summary>
        public object ConvertValueFromInvariantString(string text)
        {
            if (text == null)
            {
                return null;
            }

            return TypeCode switch
            {
                TypeCode.String or TypeCode.Empty or TypeCode.Object => text,
                TypeCode.DateTime => DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                _ => Convert.ChangeType(text, TypeCode, CultureInfo.InvariantCulture),
            };
        }

        /// <summary>
        /// The invariant text of value, as the converter writes it (the inverse of
        /// ConvertValueFromInvariantString).
        /// </summary>
        public static string ConvertValueToInvariantString(object value, IConverter converter)
            => value == null ? null : (string)converter.ChangeType(TypeCode.String, value);

        public override string ToString() => Id;
    }
}
