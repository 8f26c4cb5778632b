using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Collections;
using System;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Provides extension methods for <see cref="ImmutableSearchTree{TKey, TValue}"/>.
    /// </summary>
    public static class ImmutableSearchTreeExtensions
    {
        /// <summary>
        /// Retrieves a nested tree corresponding to the specified path within the given <see cref="ImmutableSearchTree{TKey, TValue}"/>.
        /// </summary>
        /// <param name="properties">The root <see cref="ImmutableSearchTree{TKey, TValue}"/>.</param>
        /// <param name="name">The path of the nested tree.</param>
        /// <returns>The nested tree corresponding to the specified path.</returns>
        public static ImmutableSearchTree<string, object> GetNested(this ImmutableSearchTree<string, object> properties, string name)
        {
            // The stored value is cast directly, so a key holding anything other than a nested
            // tree throws InvalidCastException instead of falling back to Empty.
            if (properties.TryGetValue(name, out var nested))
                return (ImmutableSearchTree<string, object>)nested;

            // A missing key yields the shared empty tree rather than null, so callers can chain
            // further GetNested calls or wrap the result without null checks.
            return ImmutableSearchTree<string, object>.Empty;;
        }

        /// <summary>
        /// Converts an <see cref="ImmutableSearchTree{TKey, TValue}"/> object into an <see cref="AnalysisProperties"/> object.
        /// </summary>
        /// <param name="this">The <see cref="ImmutableSearchTree{TKey, TValue}"/> object.</param>
        /// <returns>The converted <see cref="AnalysisProperties"/> object.</returns>
        public static AnalysisProperties AsAnalysisProperties(this ImmutableSearchTree<string, object> @this)
            => new AnalysisProperties(Guid.Empty, @this);

        /// <summary>
        /// Converts an <see cref="ImmutableSearchTree{TKey, TValue}"/> object into an <see cref="AnalysisChannelProperties"/> object.
        /// </summary>
        /// <param name="this">The <see cref="ImmutableSearchTree{TKey, TValue}"/> object.</param>
        /// <returns>The converted <see cref="AnalysisChannelProperties"/> object.</returns>
        public static AnalysisChannelProperties AsAnalysisChannelProperties(this ImmutableSearchTree<string, object> @this)
            => new AnalysisChannelProperties(Manuscript.CreateChannelId(), @this);
    }
}
