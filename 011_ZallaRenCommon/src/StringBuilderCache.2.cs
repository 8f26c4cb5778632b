/*
 * Keeps one StringBuilder per thread for reuse: GetOrCreate takes it when the requested capacity
 * fits, and otherwise allocates a new one; GetStringAndReturn copies out the text and stores the
 * builder back if its capacity is at most the limit.
 */
using System;
using System.Text;


namespace ZallaRen.Common;

public static class StringBuilderCache
{
    private const int MaxCacheSize = 1536;

    [ThreadStatic]
    private static StringBuilder? Cache;

    public static StringBuilder GetOrCreate(int capacity = 16)
    {
        if(capacity <= MaxCacheSize)
        {
            var sb = Cache;

            if(sb != null && capacity <= sb.Capacity)
            {
                // Emptying the slot stops a nested caller on this thread from getting the same
                // builder while it is still in use.
                Cache = null;
                sb.Clear();
                return sb;
            }
        }

        return new StringBuilder(capacity);
    }

    public static string GetStringAndReturn(StringBuilder sb)
    {
        string result = sb.ToString();

        if(sb.Capacity <= MaxCacheSize)
            Cache = sb;

        return result;
    }

    public static string GetStringAndReturn(StringBuilder sb, int index, int length)
    {
        string result = sb.ToString(index, length);

        if(sb.Capacity <= MaxCacheSize)
            Cache = sb;

        return result;
    }
}
