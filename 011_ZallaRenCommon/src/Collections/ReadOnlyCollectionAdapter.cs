using System.Collections;
using System.Collections.Generic;
 
namespace ZallaRen.Common.Collections
{
    /// <summary>
    /// Wraps an <see cref="IEnumerable{T}"/> as an <see cref="IReadOnlyCollection{T}"/> by adapting it with the collection count.
    /// </summary>
    /// <typeparam name="T">The element type of the collection.</typeparam>
    /// <remarks>
    /// <para>
    /// This automatically forwards all enumeration to the enumerable, so no collection copying is performed; instead the client is 
    /// expected to cache the enumeration if needed.
    /// </para>
    /// <para>
    /// Beware of enumerable adapters that perform expensive transformations while enumerating: by doing the count up-front, it also 
    /// moves all transformations up-front. In such cases it might be more efficient to convert using .ToArray() or other caching 
    /// mechanisms. 
    /// </para>
    /// </remarks>
    public sealed class ReadOnlyCollectionAdapter<T> : IReadOnlyCollection<T>
    {
        private readonly IEnumerable<T> m_values;
 
        /// <summary>
        /// count is stored as given and never checked against values. The caller must pass the
        /// number of elements the enumerable actually yields.
        /// </summary>
        public ReadOnlyCollectionAdapter(IEnumerable<T> values, int count)
        {
            this.m_values = values;
            this.Count = count;
        }
 
        /// <summary>
        /// Gets an enumerator that iterates over the collection.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            // Every call enumerates the source again, so a lazy query repeats its work on each
            // enumeration.
            return this.m_values.GetEnumerator();
        }
 
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
 
        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count
        {
            get;
        }
    }
}
