/*
 * Sequence helpers for chart code: a Zip that pairs two sequences element by element, and Max and
 * Min variants that return null for an empty sequence instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace ZallaRen.WpfClient.Controls.Chart
{
    internal static class EnumerableFunctions
    {
        public static IEnumerable<TReturn> Zip<T0, T1, TReturn>(IEnumerable<T0> enumerable0, IEnumerable<T1> enumerable1, Func<T0, T1, TReturn> func)
        {
            using (var enumerator0 = enumerable0.GetEnumerator())
            using (var enumerator1 = enumerable1.GetEnumerator())
            {
                // The loop stops as soon as either sequence runs out, so inputs of 3 and 5 items
                // give 3 results.
                while (enumerator0.MoveNext() && enumerator1.MoveNext())
                {
                    yield return func(enumerator0.Current, enumerator1.Current);
                }
            }
        }

        public static T? MaxOrNullable<T>(this IEnumerable<T> that) 
            where T : struct, IComparable
        {
            // Any() and Max() each enumerate the source, so a lazy sequence is evaluated twice.
            return that.Any() ? (T?)that.Max() : null;
        }

        public static T? MinOrNullable<T>(this IEnumerable<T> that)
            where T : struct, IComparable
        {
            return that.Any() ? (T?)that.Min() : null;
        }
    }
}
