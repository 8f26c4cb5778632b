/*
 * Keeps one StringBuilder per thread for reuse. GetOrCreate takes the cached builder when it is
 * large enough and otherwise allocates a new one. GetStringAndReturn produces the string and then
 * puts the builder back in the cache.
 */
using System.Text;
namespace ZallaRen.Common {
    public static class StringBuilderCache {
        [System.ThreadStatic]
        private static StringBuilder Cache;
        /// <summary>
        /// Builders above 1536 characters of capacity are neither served from nor stored in the
        /// cache.
        /// </summary>
        private const int MaxCacheSize = 1536;
        public static StringBuilder GetOrCreate(int capacity = 16) {
            if(capacity <= MaxCacheSize) {
                StringBuilder sb = Cache;
                if(!(sb is null) && capacity <= sb.Capacity) {
                    // Emptying the slot keeps a nested caller on the same thread from getting this
                    // same builder.
                    Cache = null;
                    sb.Clear();
                    return sb;
                }
            }
            return new StringBuilder(capacity);
        }
        public static string GetStringAndReturn(this StringBuilder sb) {
            string str = sb.ToString();
            if(sb.Capacity <= MaxCacheSize) {
                Cache = sb;
            }
            return str;
        }
        public static string GetStringAndReturn(StringBuilder sb, int index, int length) {
            string str = sb.ToString(index, length);
            if(sb.Capacity <= MaxCacheSize) {
                Cache = sb;
            }
            return str;
        }
    }
}
