/*
 * Holds a display title together with named title values, and converts implicitly to its default
 * title string. Equality and hashing compare the default title and the values element by element
 * in order. Sorting looks only at the default title.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Text.Json.Serialization;
using ZallaRen.Common.Entities;

using static System.FormattableString;

namespace ZallaRen.Common.Translations
{
    public sealed record TitleWithMetadata : IComparable
    {
        [JsonConstructor]
        public TitleWithMetadata(IReadOnlyCollection<TitleValue> TitleValues, string DefaultTitle)
        {
            this.TitleValues = TitleValues;
            this.DefaultTitle = DefaultTitle;
        }

        public IReadOnlyCollection<TitleValue> TitleValues { get; init; }

        public string DefaultTitle { get; init; }

        /// <summary>
        /// Wraps the title as the single value "FullDescription", so TitleValues is never empty for
        /// this constructor.
        /// </summary>
        public TitleWithMetadata(string defaultTitle) : this(new[] {new TitleValue("FullDescription", defaultTitle)}, defaultTitle)
        {

        }

        public static implicit operator string(TitleWithMetadata @this) => @this.DefaultTitle;

        /// <summary>
        /// The record's generated ToString uses this, giving for example "TitleWithMetadata { Hello
        /// | FullDescription: Hello }".
        /// </summary>
        private bool PrintMembers(StringBuilder sb)
        {
            sb.Append(DefaultTitle).Append(" | ");
            sb.AppendJoin(", ", TitleValues.Select(v => Invariant($"{v.Name}: {v.Value}") ));
            return true;
        }

        /// <summary>
        /// SequenceEqual compares elements, not the collection reference, so the same values in a
        /// different order are unequal.
        /// </summary>
        public bool Equals(TitleWithMetadata other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return DefaultTitle == other.DefaultTitle && TitleValues.SequenceEqual(other.TitleValues);
        }

        /// <summary>
        /// Mixes the values in order, matching Equals, so equal records hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = 17;
                hashCode = hashCode * 23 + DefaultTitle.GetHashCode();
                foreach (var titleValue in TitleValues)
                {
                    hashCode = hashCode * 23 + titleValue.GetHashCode();
                }
                return hashCode;
            }
        }

        /// <summary>
        /// Two records with different TitleValues but the same DefaultTitle compare as 0. Null or
        /// any other type gives -1.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            if (obj is TitleWithMetadata casted)
            {
                return string.Compare(this.DefaultTitle, casted.DefaultTitle, StringComparison.Ordinal);
            }
            return -1;
        }

        public void Deconstruct(out IReadOnlyCollection<TitleValue> TitleValues, out string DefaultTitle)
        {
            TitleValues = this.TitleValues;
            DefaultTitle = this.DefaultTitle;
        }
    }
}
