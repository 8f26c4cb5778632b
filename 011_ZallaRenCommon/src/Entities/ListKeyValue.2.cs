using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace ZallaRen.Common.Entities
{
    /// <summary>
    /// Represents a lists identity.
    /// Uses hash sets for quick comparisons.
    /// </summary>
    public sealed class ListKeyValue
    {
        /// <summary>
        /// Gets the values of the list key.
        /// </summary>
        public HashSet<object> Value { get; }

        /// <summary>
        /// Gets the amount of pairs in this list key,
        /// heuristically equal to the amount of tags in the list.
        /// </summary>
        [JsonIgnore]
        public int Count => Value.Count;

        /// <summary>
        /// Constructors a list key value.
        /// </summary>
        /// <param name="value">The value of the key.</param>
        public ListKeyValue(object value) => Value = new HashSet<object>
        {
            value
        };

        /// <summary>
        /// Constructors a list key value.
        /// </summary>
        /// <param name="value">The value of the key.</param>
        public ListKeyValue(IList<object> value) => Value = new HashSet<object>(value);

        /// <summary>
        /// Constructors a list key value.
        /// </summary>
        /// <param name="value">The value of the key.</param>
        [JsonConstructor]
        public ListKeyValue(HashSet<object> value) => Value = value;


        /// <summary>
        /// Compares the keys by set equality of their values.
        /// </summary>
        public override bool Equals(object obj) => obj is ListKeyValue l && Value.SetEquals(l.Value);

        /// <summary>
        /// Gets the combined hash of all values in this composite key.
        /// </summary>
        public override int GetHashCode() => Value.Aggregate(0, (v,n) => v ^ n.GetHashCode());

        /// <summary>
        /// Gets the ', ' seperated values.
        /// </summary>
        public override string ToString() => string.Join(", ", Value);

        /// <summary>
        /// Gets the '-' seperated value.
        /// This is the standard ID for paths.
        /// </summary>
        public string GetId() => string.Join("-", Value.OrderBy(o => o)).Replace('_', '-');

        /// <summary>
        /// Returns true if the other collection is a subset of current collection.
        /// </summary>
        /// <param name="other">The other collection.</param>
        /// <returns>True if subset.</returns>
        public bool IsSupersetOf(ListKeyValue other) => IsSupersetOf(other.Value);

        /// <summary>
        /// Returns true if the other collection is a subset of current collection.
        /// </summary>
        /// <param name="other">The other collection.</param>
        /// <returns>True if subset.</returns>
        public bool IsSupersetOf(IReadOnlyCollection<object> other) => Value.IsSupersetOf(other);

        /// <summary>
        /// Returns true if the current collection is a subset of the other collection.
        /// </summary>
        /// <param name="other">The other collection.</param>
        /// <returns>True if the current collection is a subset.</returns>
        public bool IsSubsetOf(IReadOnlyCollection<object> other) => Value.IsSubsetOf(other);

        /// <summary>
        /// Returns true if the other collection shares any value with the current collection.
        /// </summary>
        /// <param name="other">The other collection.</param>
        /// <returns>True if the collections overlap.</returns>
        public bool Overlaps(ListKeyValue other) => Overlaps(other.Value);

        /// <summary>
        /// Returns true if the other collection shares any value with the current collection.
        /// </summary>
        /// <param name="other">The other collection.</param>
        /// <returns>True if the collections overlap.</returns>
        public bool Overlaps(IEnumerable<object> other) => Value.Overlaps(other);
    }
}
