using System;
using System.Collections;
using System.Collections.Generic;
 
namespace ZallaRen.Common.Collections
{
    /// <summary>
    /// A read-only collection wrapper.
    /// </summary>
    /// <typeparam name="T">The type of the collection.</typeparam>
    /// <remarks>
    /// <para>
    /// The read-only collection acts as a wrapper around the collection passed to the constructor, preventing it from being modified.
    /// </para>
    /// <para>
    /// Note that while this collection itself is read-only, efforts should be made to ensure that the wrapped collection is NOT modified during its lifetime.
    /// In particular, make sure to keep a reference to the wrapped collection only privately 
    /// </para>
    /// </remarks>
    public sealed class ReadOnlyCollection<T> : ICollection<T>, IReadOnlyCollection<T>
    {
        /// <summary>
        /// Only a reference is kept and nothing is copied, so changes to the wrapped collection
        /// show through here.
        /// </summary>
        private readonly ICollection<T> m_items;
 
        public ReadOnlyCollection(ICollection<T> items)
        {
            this.m_items = items ?? throw new ArgumentNullException(nameof(items));
        }
 
        /// <summary>
        /// Mutators are explicit interface members, so they are hidden on the class itself. Calls
        /// through ICollection&lt;T&gt; always throw.
        /// </summary>
        void ICollection<T>.Add(T item)
        {
            throw new InvalidOperationException("Collection is read-only. ");
        }
 
        void ICollection<T>.Clear()
        {
            throw new InvalidOperationException("Collection is read-only. ");
        }
 
        bool ICollection<T>.Contains(T item)
        {
            return this.m_items.Contains(item);
        }
 
        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            this.m_items.CopyTo(array, arrayIndex);
        }
 
        public int Count => this.m_items.Count;
 
        /// <summary>
        /// Reports true so callers that check IsReadOnly skip their attempts to mutate.
        /// </summary>
        bool ICollection<T>.IsReadOnly => true;
 
        bool ICollection<T>.Remove(T item)
        {
            throw new InvalidOperationException("Collection is read-only. ");
        }
 
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            // Hands out the wrapped collection's own enumerator, so that collection's rules on
            // modification during enumeration apply.
            return this.m_items.GetEnumerator();
        }
 
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.m_items.GetEnumerator();
        }
    }
}
