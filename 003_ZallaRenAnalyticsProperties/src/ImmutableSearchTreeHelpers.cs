using System;
using System.Linq;
using ZallaRen.Common.Collections;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// Compares property stores while leaving out the analysis channel entries.
    /// </summary>
    internal static class ImmutableSearchTreeHelpers
    {
        /// <summary>
        /// Whether both stores hold the same keys and values once the keys that start with the
        /// channel prefix ("#ch") are set aside.
        /// </summary>
        public static bool EqualsExceptChannels(ImmutableSearchTree<string, object> first, ImmutableSearchTree<string, object> second)
        {
            var firstPairs = first.Pairs.Where(p => !p.Key.StartsWith("#ch", StringComparison.OrdinalIgnoreCase)).ToList();
            var secondPairs = second.Pairs.Where(p => !p.Key.StartsWith("#ch", StringComparison.OrdinalIgnoreCase)).ToList();

            return firstPairs.Count == secondPairs.Count
                && firstPairs.All(p => second.TryGetValue(p.Key, out var value) && Equals(p.Value, value));
        }
    }

    /// <summary>
    /// Reads a default through <see cref="IPropertyDefault"/>, as the generated load members call it.
    /// </summary>
    public static class IPropertyDefaultExtensions
    {
        public static object GetDefaultValue(this IPropertyDefault defaults, string propertyName)
            => defaults.GetDefaultValue(propertyName);
    }
}
