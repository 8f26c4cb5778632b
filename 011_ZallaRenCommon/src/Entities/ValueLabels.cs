using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;

namespace ZallaRen.Common.Entities
{
    /// <summary>
    /// Represents a collection of value labels for a <see cref="Series"/>. It's an object that resembles an array
    /// but doesn't have one because each <see cref="Series"/> may have a different starting index.
    /// </summary>
    public sealed class ValueLabels
    {
        private readonly int m_startIndex;
        private readonly MetaAttributeCollection?[] m_labels;
        private readonly ITitleGeneratorBase? m_titleGenerator;

        /// <summary>
        /// An array is stored without copying it. The title generator, when given, assembles labels
        /// whose description is a <see cref="TitleWithMetadata"/>.
        /// </summary>
        public ValueLabels(int startIndex, IEnumerable<MetaAttributeCollection?> metaAttributeCollections, ITitleGeneratorBase? titleGenerator = null)
        {
            ArgumentNullExceptionEx.ThrowIfNull(metaAttributeCollections, nameof(metaAttributeCollections));

            m_labels = metaAttributeCollections as MetaAttributeCollection?[] ?? metaAttributeCollections.ToArray();
            m_startIndex = startIndex;
            m_titleGenerator = titleGenerator;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueLabels"/> class.
        /// </summary>
        /// <param name="startIndex">The start index of this labels.</param>
        /// <param name="labels">The labels.</param>
        /// <param name="valueIds">The ids of the values.</param>
        public ValueLabels(int startIndex, IEnumerable<string> labels, IEnumerable<string>? valueIds = null)
        {
            ArgumentNullExceptionEx.ThrowIfNull(labels, nameof(labels));

            m_labels = valueIds == null
                ? labels.Select(x => GetMetaCollectionFromFullDescription(x)).ToArray()
                : labels.Zip(valueIds, (l, id) => new MetaAttributeCollection
                {
                    { "FullDescription", l },
                    { "ValueId", id },
                }.MakeReadOnly()).ToArray();
            m_startIndex = startIndex;
        }

        public int StartIndex => m_startIndex;

        public MetaAttributeCollection?[] Labels => m_labels;

        /// <summary>
        /// Gets the attributes of the label at the index, or null outside the labels.
        /// </summary>
        public MetaAttributeCollection? this[int index]
        {
            get
            {
                int metaValueIndex = index - m_startIndex;
                return metaValueIndex < 0 || metaValueIndex >= m_labels.Length ? null : m_labels[metaValueIndex];
            }
        }

        /// <summary>
        /// Create a new set of labels that has indexes moved by the specified lag.
        /// </summary>
        public ValueLabels Lag(int length) => length == 0 ? this : new ValueLabels(m_startIndex + length, m_labels, m_titleGenerator);

        /// <summary>
        /// Creates an attribute collection for a label from its full description.
        /// </summary>
        public static MetaAttributeCollection GetMetaCollectionFromFullDescription(string description, bool makeReadonly = true)
        {
            var collection = new MetaAttributeCollection
            {
                { "FullDescription", description }
            };

            return makeReadonly ? collection.MakeReadOnly() : collection;
        }

        /// <summary>
        /// Gets the full description from the attributes of a label: a translated text in the given
        /// language, a title with metadata assembled by the title generator (or its default title
        /// without one), any other value formatted with the format provider. Empty when there is none.
        /// </summary>
        public static string GetFullDescriptionFromMeta(MetaAttributeCollection? metaAttributeCollection, IFormatProvider? formatProvider = null, IFrequencyLanguageProvider? frequencyLanguageProvider = null, Language? language = null, ITitleGeneratorBase? titleGenerator = null)
        {
            if (metaAttributeCollection == null || !metaAttributeCollection.TryGetFirstValue("FullDescription", out object value))
            {
                return string.Empty;
            }

            switch (value)
            {
                case string text:
                    return text;
                case StringWithTranslation translated:
                    return (language is { } lang ? translated.GetTranslation(lang) : null) ?? translated.Default;
                case TitleWithMetadata title when titleGenerator != null:
                    return titleGenerator.AssembleTitle(title.TitleValues, language, formatProvider ?? CultureInfo.CurrentCulture, frequencyLanguageProvider!, CancellationToken.None)
                        .GetAwaiter().GetResult();
                case TitleWithMetadata title:
                    return title.DefaultTitle;
                default:
                    return Convert.ToString(value, formatProvider ?? CultureInfo.CurrentCulture) ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets the label at the specified index; empty outside the labels.
        /// </summary>
        public string GetFullDescription(int index, IFormatProvider? formatProvider = null, IFrequencyLanguageProvider? frequencyLanguageProvider = null, Language? language = null) =>
            GetFullDescriptionFromMeta(this[index], formatProvider, frequencyLanguageProvider, language, m_titleGenerator);

        /// <summary>
        /// Labels are equal when they start at the same index and each slot has the same full
        /// description in the given language; two empty slots are equal.
        /// </summary>
        public bool Equals(ValueLabels? other, Language language)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other.m_startIndex != m_startIndex || m_labels.Length != other.m_labels.Length)
            {
                return false;
            }

            for (int i = 0; i < m_labels.Length; ++i)
            {
                var lfrom = m_labels[i];
                var lto = other.m_labels[i];

                if (lfrom == null || lto == null)
                {
                    if (lfrom != lto)
                    {
                        return false;
                    }

                    continue;
                }

                if (GetFullDescriptionFromMeta(lfrom, CultureInfo.InvariantCulture, null, language, m_titleGenerator) !=
                    GetFullDescriptionFromMeta(lto, CultureInfo.InvariantCulture, null, language, other.m_titleGenerator))
                {
                    return false;
                }
            }

            return true;
        }

        public bool Equals(ValueLabels? other) => Equals(other, Language.English);

        public override bool Equals(object? obj) => Equals(obj as ValueLabels);

        public override int GetHashCode() => m_startIndex * 397 ^ m_labels.Length;
    }
}
