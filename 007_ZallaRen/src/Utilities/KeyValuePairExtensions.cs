// Extension methods for System.Collections.Generic.KeyValuePair

using System.Collections.Generic;

namespace ZallaRen.Utilities
{
    public static class KeyValuePairExtensions
    {
        /// <summary>
        /// Lets a `KeyValuePair` be split in a deconstructing assignment or foreach, e.g. `var
        /// (key, value) = pair`.
        /// </summary>
        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }
    }
}

namespace ZallaRen.Utilities.Extensions
{
    public static class KeyValuePairExtensions
    {
        /// <summary>
        /// Same deconstruction, reachable through the `ZallaRen.Utilities.Extensions` namespace.
        /// </summary>
        public static void Deconstruct<T1, T2>(this KeyValuePair<T1, T2> @this, out T1 key, out T2 value)
        {
            key = @this.Key;
            value = @this.Value;
        }
    }
}
