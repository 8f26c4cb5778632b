namespace ZallaRen.Utilities
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Домашние <see cref="IReadOnlyList{T}"/> расширения.
    /// </summary>
    public static class IReadOnlyListExtensions
    {
        /// <summary>
        /// Determines the index of a specific item in a <see cref="IReadOnlyList{T}"/>.
        /// </summary>
        /// <typeparam name="T">Type of enumerated item.</typeparam>
        /// <param name="this"><see cref="IReadOnlyList{T}"/> to find index in.</param>
        /// <param name="target">The object to locate in the <see cref="IEnumerable{T}"/>.</param>
        /// <returns> index of <paramref name="target"/> if found; otherwise, -1.</returns>
        public static int IndexOf<T>(this IReadOnlyList<T> @this, T target)
        {
            // A List<T> delegates to List<T>.IndexOf, which uses EqualityComparer<T>.Default.
            // Other lists are scanned linearly with object.Equals, so value types are boxed.
            ArgumentNullExceptionEx.ThrowIfNull(@this, nameof(@this));

            if (@this is List<T> list)
            {
                return list.IndexOf(target);
            }

            var index = 0;
            foreach (var member in @this)
            {
                // The static Equals handles null members and a null target without throwing.
                if (Equals(member, target))
                {
                    return index;
                }

                index++;
            }

            return -1;
        }
    }
}
