/*
 * Exposes a set through IReadOnlySet, forwarding membership and every set comparison to a stored
 * ISet and offering no way to change it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
 
namespace ZallaRen.Common.Collections
{
    public sealed class ReadOnlySet<T> : IReadOnlySet<T>
    {
        private readonly ISet<T> m_set;
 
        public ReadOnlySet(IEnumerable<T> items)
        {
            // Copies the items into a new HashSet with the default comparer, so duplicates
            // collapse and later changes to the input are not seen.
            this.m_set = items.ToHashSet();
        }
 
        public ReadOnlySet(ISet<T> items)
        {
            // Keeps the given set itself, so changes made to it show through. A HashSet argument
            // picks this overload as the more specific one.
            this.m_set = items;
        }
 
        public IEnumerator<T> GetEnumerator()
        {
            return this.m_set.GetEnumerator();
        }
 
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
 
        public bool Contains(T item)
        {
            return this.m_set.Contains(item);
        }
 
        public bool IsSubsetOf(IEnumerable<T> other)
        {
            return this.m_set.IsSubsetOf(other);
        }
 
        public bool IsSupersetOf(IEnumerable<T> other)
        {
            return this.m_set.IsSupersetOf(other);
        }
 
        public bool IsProperSupersetOf(IEnumerable<T> other)
        {
            return this.m_set.IsProperSupersetOf(other);
        }
 
        public bool IsProperSubsetOf(IEnumerable<T> other)
        {
            return this.m_set.IsProperSubsetOf(other);
        }
 
        public bool Overlaps(IEnumerable<T> other)
        {
            return this.m_set.Overlaps(other);
        }
 
        public bool SetEquals(IEnumerable<T> other)
        {
            return this.m_set.SetEquals(other);
        }
 
        public int Count => this.m_set.Count;
    }
}
