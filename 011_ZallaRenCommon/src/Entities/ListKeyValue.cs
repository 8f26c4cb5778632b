/*
 * Set-valued key for a list channel, with one or more values stored in a HashSet. Duplicates
 * collapse, and insertion order has no effect on equality.
 */
using System.Text.Json.Serialization;

namespace ZallaRen.Common.Entities
{
    public sealed class ListKeyValue
    {
        public ListKeyValue(object value)
        {
            this.Value = new HashSet<object>() { value };
        }

        public ListKeyValue(IList<object> value)
        {
            this.Value = new HashSet<object>(value);
        }

        [JsonConstructor]
        public ListKeyValue(HashSet<object> value)
        {
            Value = value;
        }

        public HashSet<object> Value { get; }

        [JsonIgnore]
        public int Count => Value.Count;

        public override bool Equals(object? obj) => obj is ListKeyValue other && Value.SetEquals(other.Value);

        /// <summary>
        /// The XOR of element hashes does not depend on order, which matches the set equality in
        /// Equals, and an empty set hashes to 0.
        /// </summary>
        public override int GetHashCode() => Value.Aggregate(0, (v, n) => v ^ n.GetHashCode());

        public override string ToString() => string.Join(", ", Value);

        /// <summary>
        /// Sorting keeps the id stable whatever the insertion order, so that {"b","a_c"} gives
        /// "a-c-b". The sort needs elements that can be compared with each other.
        /// </summary>
        public string GetId() => string.Join("-", from o in Value orderby o select o).Replace('_', '-');

        public bool IsSupersetOf(ListKeyValue other) => IsSupersetOf(other.Value);
        public bool IsSupersetOf(IReadOnlyCollection<object> other) => Value.IsSupersetOf(other);

        public bool IsSubsetOf(IReadOnlyCollection<object> other) => Value.IsSubsetOf(other);

        public bool Overlaps(ListKeyValue other) => Overlaps(other.Value);

        public bool Overlaps(IEnumerable<object> other) => Value.Overlaps(other);
    }
}
