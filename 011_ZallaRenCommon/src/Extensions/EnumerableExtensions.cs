using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Utilities;

// ReSharper disable once CheckNamespace
using System.Linq;

namespace ZallaRen.Common.Extensions
{
    public static class EnumerableExtensions
    {
        // Iterates over elements of the enumerable and pairs them with their index.
        public static IEnumerable<(T value, int index)> WithIndex<T>(this IEnumerable<T> @this)
        {
            // The index is the zero-based position in this enumeration.
            return @this.Select((v, i) => (value: v, index: i));
        }

        public static bool AllUnique<T>(this IEnumerable<T> @this)
        {
            var hashSet = new HashSet<T>();
            // All stops at the first false from Add, so the first duplicate ends the scan. An
            // empty source gives true.
            return @this.All(hashSet.Add);
        }

        public static bool AllUnique<T1, T2>(this IEnumerable<T1> @this, Func<T1, T2> selector)
        {
            var hashSet = new HashSet<T2>();
            return @this.All(item => hashSet.Add(selector(item)));
        }

        public static IEnumerable<List<T>> Transpose<T>(this IEnumerable<IReadOnlyList<T>> @this)
        {
            // The source is enumerated once and rows are then read by index. As an iterator,
            // nothing runs until the first MoveNext.
            var lists = @this.ToList();

            // Empty input yields no rows, since Max below would throw on an empty sequence.
            if (lists.Count == 0)
            {
                yield break;
            }

            var maxCount = lists.Select(l => l.Count).Max();

            for (var i = 0; i < maxCount; i++)
            {
                var list = new List<T>(lists.Count);
                for (var l = 0; l < lists.Count; l++)
                {
                    // Shorter rows are padded with default(T). Rows [1,2,3] and [4] give [1,4],
                    // [2,0], [3,0].
                    list.Add(i >= lists[l].Count ? default(T)! : lists[l][i]);
                }

                yield return list;
            }
        }

        public static void ZipAction<T1, T2>(this IEnumerable<T1> @this, IEnumerable<T2> other,
            Action<T1, T2> action)
        {
            // LINQ Zip stops silently at the shorter sequence. ZipSafeAction is the variant that
            // requires equal length.
            foreach (var tuple in @this.Zip(other, ValueTuple.Create))
            {
                var (t1, t2) = tuple;

                action(t1, t2);
            }
        }

        public static void ZipSafeAction<T1, T2>(this IEnumerable<T1> @this, IEnumerable<T2> other,
            Action<T1, T2> action)
        {
            // A mismatch is found only when one side runs out. By the time the exception is
            // thrown, action has already run for every earlier pair.
            foreach (var tuple in @this.ZipSafe(other))
            {
                var (t1, t2) = tuple;

                action(t1, t2);
            }
        }

        public static IEnumerable<TResult> SelectTuple<T1, T2, TResult>(this IEnumerable<(T1, T2)> @this,
            Func<T1, T2, TResult> selector)
        {
            return @this.Select(v => selector(v.Item1, v.Item2));
        }

        /// <summary>
        /// Merge two sequences by using the specified <paramref name="func"/> function. If both sequences are not the same length,
        /// it will throw an execption.
        /// </summary>
        public static IEnumerable<TResult> ZipSafe<TFirst, TSecond, TResult>(this IEnumerable<TFirst> first,
            IEnumerable<TSecond> second, Func<TFirst, TSecond, TResult> func)
        {
            // This is an iterator, so these checks and the length checks run on the first
            // MoveNext, not at the call. Pairs before a mismatch are yielded before the throw:
            // [1,2] with [a,b,c] yields (1,a), (2,b) and then throws.
            ArgumentNullExceptionEx.ThrowIfNull(first, nameof(first));
            ArgumentNullExceptionEx.ThrowIfNull(second, nameof(second));
            ArgumentNullExceptionEx.ThrowIfNull(func, nameof(func));

            // e2 is opened outside e1's using block so it can still be read after first ends. That
            // extra read is what catches a second sequence that is longer.
            using (var e2 = second.GetEnumerator())
            {
                using (var e1 = first.GetEnumerator())
                {
                    while (e1.MoveNext())
                    {
                        var value1 = e1.Current;
                        if (e2.MoveNext())
                            yield return func(value1, e2.Current);
                        else throw new ArgumentException("Both sequences must have the same length.");
                    }
                }

                if (e2.MoveNext())
                {
                    throw new ArgumentException("Both sequences must have the same length.");
                }
            }
        }

        /// <summary>
        /// Merge two sequences into a sequence of tuples consisting of two values. If both sequences are not the same length,
        /// it will throw an execption.
        /// </summary>
        public static IEnumerable<(T1 value1, T2 value2)> ZipSafe<T1, T2>(this IEnumerable<T1> s1,
            IEnumerable<T2> s2) => s1.ZipSafe(s2, ValueTuple.Create);

        /// <summary>
        /// Merge three sequences by using the specified <paramref name="func"/> function. If all three sequences are not
        /// the same length, it will throw an execption.
        /// </summary>
        public static IEnumerable<TResult> ZipSafe<TFirst, TSecond, TThird, TResult>(this IEnumerable<TFirst> first,
            IEnumerable<TSecond> second, IEnumerable<TThird> third, Func<TFirst, TSecond, TThird, TResult> func)
        {
            ArgumentNullExceptionEx.ThrowIfNull(first, nameof(first));
            ArgumentNullExceptionEx.ThrowIfNull(second, nameof(second));
            ArgumentNullExceptionEx.ThrowIfNull(third, nameof(third));
            ArgumentNullExceptionEx.ThrowIfNull(func, nameof(func));

            using (var e2 = second.GetEnumerator())
            using (var e3 = third.GetEnumerator())
            {
                using (var e1 = first.GetEnumerator())
                {
                    while (e1.MoveNext())
                    {
                        var value1 = e1.Current;
                        if (e2.MoveNext() && e3.MoveNext())
                            yield return func(value1, e2.Current, e3.Current);
                        else throw new ArgumentException("All sequences must have the same length.");
                    }
                }

                // The || stops at the first hit, so e3 is read only when e2 has nothing left.
                // Either way, a leftover item in any sequence throws.
                if (e2.MoveNext() || e3.MoveNext())
                {
                    throw new ArgumentException("All sequences must have the same length.");
                }
            }
        }

        /// <summary>
        /// Merge three sequences into a sequence of tuples consisting of three values. If all three sequences are not
        /// the same length, it will throw an execption.
        /// </summary>
        public static IEnumerable<(T1 value1, T2 value2, T3 value3)> ZipSafe<T1, T2, T3>(this IEnumerable<T1> s1,
            IEnumerable<T2> s2, IEnumerable<T3> s3) => s1.ZipSafe(s2, s3, ValueTuple.Create);

        /// <summary>
        /// Merge four sequences by using the specified <paramref name="func"/> function. If all four sequences are not
        /// the same length, it will throw an execption.
        /// </summary>
        public static IEnumerable<TResult> ZipSafe<TFirst, TSecond, TThird, TFourth, TResult>(
            this IEnumerable<TFirst> first, IEnumerable<TSecond> second, IEnumerable<TThird> third,
            IEnumerable<TFourth> fourth, Func<TFirst, TSecond, TThird, TFourth, TResult> func)
        {
            ArgumentNullExceptionEx.ThrowIfNull(first, nameof(first));
            ArgumentNullExceptionEx.ThrowIfNull(second, nameof(second));
            ArgumentNullExceptionEx.ThrowIfNull(third, nameof(third));
            ArgumentNullExceptionEx.ThrowIfNull(fourth, nameof(fourth));
            ArgumentNullExceptionEx.ThrowIfNull(func, nameof(func));

            using (var e2 = second.GetEnumerator())
            using (var e3 = third.GetEnumerator())
            using (var e4 = fourth.GetEnumerator())
            {
                using (var e1 = first.GetEnumerator())
                {
                    while (e1.MoveNext())
                    {
                        var value1 = e1.Current;
                        if (e2.MoveNext() && e3.MoveNext() && e4.MoveNext())
                            yield return func(value1, e2.Current, e3.Current, e4.Current);
                        else throw new ArgumentException("All sequences must have the same length.");
                    }
                }

                // As above: later enumerators are read only when the earlier ones are exhausted,
                // and any leftover item throws.
                if (e2.MoveNext() || e3.MoveNext() || e4.MoveNext())
                {
                    throw new ArgumentException("All sequences must have the same length.");
                }
            }
        }

        /// <summary>
        /// Merge four sequences into a sequence of tuples consisting of four values. If all four sequences are not
        /// the same length, it will throw an execption.
        /// </summary>
        public static IEnumerable<(T1 value1, T2 value2, T3 value3, T4 value4)> ZipSafe<T1, T2, T3, T4>(
            this IEnumerable<T1> s1, IEnumerable<T2> s2, IEnumerable<T3> s3, IEnumerable<T4> s4) =>
            s1.ZipSafe(s2, s3, s4, ValueTuple.Create);

        public static IEnumerable<T> SkipDuplicates<T>(this IEnumerable<T> sequence, Func<T, T, bool> isEqualComparer)
        {
            var previous = default(T)!;
            // A flag is used instead of comparing with default(T), because a real item may equal
            // default(T).
            var first = true;

            foreach (var item in sequence)
            {
                if (first)
                {
                    previous = item;
                    first = false;
                    yield return item;
                    continue;
                }

                // Items are compared with the last kept item, not the one just before in the
                // input, so only runs of equal items collapse. [1,1,2,1] gives [1,2,1].
                if (!isEqualComparer(previous, item))
                {
                    previous = item;
                    yield return item;
                }
            }
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        public static void ForEachWithIndex<T>(this IEnumerable<T> items, Action<T, int> action)
        {
            // The index passed to action counts from 0.
            var i = 0;
            foreach (var item in items)
            {
                action(item, i);
                i++;
            }
        }

        private sealed class EnumerableWrapper<T> : IEnumerable<T>, INotifyCollectionChanged
        {
            private readonly IEnumerable<T> m_items;

            public EnumerableWrapper(IEnumerable<T> items)
            {
                m_items = items;
            }

            public IEnumerator<T> GetEnumerator() => m_items.GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            public event NotifyCollectionChangedEventHandler? CollectionChanged;
        }

        public static IEnumerable<T> Wrap<T>(this IEnumerable<T> items)
        {
            // The wrapper enumerates the source anew each time and exposes only IEnumerable<T>.
            // Type checks such as is IList<T> therefore fail on the result.
            return new EnumerableWrapper<T>(items);
        }

        /// <summary>
        /// Returns index of the first matching element or -1 if none was found.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> items, Predicate<T> predicate)
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));
            ArgumentNullExceptionEx.ThrowIfNull(predicate, nameof(predicate));

            // Only List<T> takes the FindIndex shortcut. Other lists, arrays included, fall
            // through to the linear loop.
            if (items is List<T> list)
            {
                return list.FindIndex(predicate);
            }

            var i = 0;
            foreach (var item in items)
            {
                if (predicate(item))
                {
                    return i;
                }

                i++;
            }

            return -1;
        }

        /// <summary>
        /// Returns index of the first matching element or -1 if none was found, uses default equality comparer.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> items, T item)
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));

            // Non-generic IList covers arrays and List<T>, and equality is then the list's own. A
            // value-type item is boxed for this call.
            if (items is IList list)
            {
                return list.IndexOf(item);
            }

            var i = 0;
            foreach (var value in items)
            {
                // object.Equals accepts null on either side.
                if (object.Equals(value, item))
                {
                    return i;
                }

#pragma warning disable IDE0059 // Unnecessary assignment of a value  - Disabled to avoid a duplicate of an outer if.
                i++;
#pragma warning restore IDE0059 // Unnecessary assignment of a value
            }

            return -1;
        }

        /// <summary>
        /// Returns index of the last matching element or -1 if none was found.
        /// </summary>
        public static int LastIndexOf<T>(this IEnumerable<T> items, Predicate<T> predicate)
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));
            ArgumentNullExceptionEx.ThrowIfNull(predicate, nameof(predicate));

            if (items is List<T> list)
            {
                return list.FindLastIndex(predicate);
            }

            var index = -1;
            if (items is IList<T> genericList)
            {
                // IList<T> is scanned from the end and stops at the first hit.
                for (var i = genericList.Count - 1; i >= 0; i--)
                {
                    if (predicate(genericList[i]))
                    {
                        index = i;
                        break;
                    }
                }
            }
            else
            {
                var i = 0;
                // Without indexing, the whole sequence is read: the predicate runs on every item
                // and the last hit wins.
                foreach (var item in items)
                {
                    if (predicate(item))
                    {
                        index = i;
                    }

                    i++;
                }
            }

            return index;
        }

        /// <summary>
        /// Returns the only element of a sequence if it contains only one element, 
        /// otherwise returns default(T) for element if multiple items are found, or the collection is empty.
        /// </summary>
        [return: MaybeNull]
        public static T SingleIfOnlyOneOrDefault<T>(this IEnumerable<T> source)
        {
            ArgumentNullExceptionEx.ThrowIfNull(source, nameof(source));

            // IList<T> is answered from Count without enumerating. Other sources are read for at
            // most two items.
            if (source is IList<T> list)
            {
                if (list.Count == 1)
                {
                    return list[0];
                }
            }
            else
            {
                using var enumerator = source.GetEnumerator();
                if (!enumerator.MoveNext())
                    return default(T)!;
                var current = enumerator.Current;
                if (!enumerator.MoveNext())
                    return current;
            }

            // default(T) stands for both empty and more than one. Callers cannot tell either from
            // a single default item unless they use the out overload.
            return default(T)!;
        }

        /// <summary>
        /// Returns the only element of a sequence that satisfies a specified condition if only one is found,
        /// otherwise returns default(T) for element if multiple items are found, or the collection is empty.
        /// </summary>
        [return: MaybeNull]
        public static T SingleIfOnlyOneOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            ArgumentNullExceptionEx.ThrowIfNull(source, nameof(source));
            ArgumentNullExceptionEx.ThrowIfNull(predicate, nameof(predicate));

            var result = default(T)!;
            var foundItem = false;
            foreach (var element in source)
            {
                if (predicate(element))
                {
                    result = element;
                    // Returns at the second match. With zero or one match, the whole source is
                    // read.
                    if (foundItem)
                        return default(T)!;
                    foundItem = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the only element of a sequence if it is the only element otherwise returns default(T) for element,
        /// also sets <paramref name="moreThanOne"/> to <code>true</code> when more than one element found.
        /// </summary>
        [return: MaybeNull]
        public static T SingleIfOnlyOneOrDefault<T>(this IEnumerable<T> source, out bool moreThanOne)
        {
            ArgumentNullExceptionEx.ThrowIfNull(source, nameof(source));

            moreThanOne = false;

            // Return null, but set out variable to true.
            if (source is IList<T> list)
            {
                if (list.Count == 1)
                {
                    return list[0];
                }

                // An empty list leaves moreThanOne false, the same as the one-item case.
                moreThanOne = list.Count > 1;
            }
            else
            {
                using var enumerator = source.GetEnumerator();
                if (!enumerator.MoveNext())
                    return default(T)!;
                var current = enumerator.Current;
                if (!enumerator.MoveNext())
                    return current;
                moreThanOne = true;
            }

            return default(T)!;
        }

        /// <summary>
        /// Returns the all same value if all elements are the same value else returns <code>null</code>, or the collection is empty.
        /// Uses <code>EqualityComparer&lt;T&gt;.Default</code> comparer.
        /// </summary>
        [return: MaybeNull]
        public static T AllSameOrDefault<T>(this IEnumerable<T> items)
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));

            return AllSameOrDefault(items, EqualityComparer<T>.Default);
        }

        /// <summary>
        /// Returns the all same value if all elements are the same value else returns <code>null</code>, or the collection is empty.
        /// </summary>
        [return: MaybeNull]
        public static T AllSameOrDefault<T>(this IEnumerable<T> items, IEqualityComparer<T> comparer)
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));
            
            using var enumerator = items.GetEnumerator();
            if (!enumerator.MoveNext())
                return default(T);

            var value = enumerator.Current;
            while (enumerator.MoveNext())
            {
                // Every item is compared with the first, not with its neighbour. Empty and mixed
                // sources both give default(T); for value types, AllSameOrNull tells them apart.
                if (!comparer.Equals(value, enumerator.Current))
                    return default(T);
            }

            return value;
        }

        /// <summary>
        /// Returns the all same value if all elements are the same value else returns <code>null</code>, or the collection is empty.
        /// Uses <code>EqualityComparer&lt;T&gt;.Default</code> comparer.
        /// </summary>
        public static T? AllSameOrNull<T>(this IEnumerable<T> items) where T : struct
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));

            return AllSameOrNull(items, EqualityComparer<T>.Default);
        }

        /// <summary>
        /// Returns the all same value if all elements are the same value else returns null, or the collection is empty.
        /// </summary>
        public static T? AllSameOrNull<T>(this IEnumerable<T> items, IEqualityComparer<T> comparer) where T : struct
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));

            using var enumerator = items.GetEnumerator();
            if (!enumerator.MoveNext())
                return null;

            var value = enumerator.Current;
            while (enumerator.MoveNext())
            {
                // Empty and mixed sources both give null; a uniform source gives its value.
                if (!comparer.Equals(value, enumerator.Current))
                    return null;
            }

            return value;
        }

        public static IEnumerable<T> Yield<T>(this T value)
        {
            // Deferred: the value is produced only when enumerated, and can be enumerated more
            // than once.
            yield return value;
        }

        public static bool None<T>(this IEnumerable<T> @this)
        {
            return !@this.Any();
        }

        public static bool None<T>(this IEnumerable<T> @this, Func<T, bool> predicate)
        {
            return !@this.Any(predicate);
        }

        /// <summary>
        /// Creates <code>HashSet&lt;TResult&gt;</code> from an <code>IEnumerable&lt;TSource&gt;</code> according to a specified key selector function.
        /// </summary>
        public static HashSet<TResult> ToHashSet<TSource, TResult>(this IEnumerable<TSource> items, Func<TSource, TResult> selector)
        {
            // Uses the default comparer for TResult. Equal selected values collapse into one
            // entry.
            var hashSet = new HashSet<TResult>();
            foreach (var item in items.Select(selector))
                hashSet.Add(item);
            return hashSet;
        }

        /// <summary>
        /// Creates <code>HashSet&lt;TResult&gt;</code> from an <code>IEnumerable&lt;TSource&gt;</code> according to a specified key selector function.
        /// </summary>
        public static HashSet<TResult> ToHashSet<TSource, TResult>(this IEnumerable<TSource> items, Func<TSource, TResult> selector, IEqualityComparer<TResult>? comparer)
        {
            // A null comparer makes HashSet use the default one.
            return new HashSet<TResult>(items.Select(selector), comparer);
        }

        /// <summary>
        /// Creates a <code>ReadOnlyHashSet&lt;TSource&gt;</code> using the default equality comparer, from an <code>IEnumerable&lt;TSource&gt;</code>.
        /// </summary>
        public static IReadOnlySet<TSource> ToReadOnlySet<TSource>(this IEnumerable<TSource> items)
        {
            return new Collections.ReadOnlySet<TSource>(items);
        }

        public static IEnumerable<T> SelectRecursive<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>?> selector)
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));
            ArgumentNullExceptionEx.ThrowIfNull(selector, nameof(selector));

            foreach (var item in items)
            {
                // Pre-order, depth first: each item comes before its descendants. A selector that
                // leads back to an ancestor never finishes. Each tree level adds a nested iterator
                // that every deeper item passes through.
                yield return item;

                var children = selector(item);
                if (children == null) continue;

                foreach (var child in children.SelectRecursive(selector))
                {
                    yield return child;
                }
            }
        }

        public static IEnumerable<T> SelectChildrenBeforeParent<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>?> selector)
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));
            ArgumentNullExceptionEx.ThrowIfNull(selector, nameof(selector));

            foreach (var item in items)
            {
                // Post-order: A with children B and C gives B, C, A, with B's own children before
                // B.
                var children = selector(item);
                if (children != null)
                {
                    foreach (var child in children.SelectChildrenBeforeParent(selector))
                    {
                        yield return child;
                    }
                }

                yield return item;
            }
        }

        /// <summary>
        /// Starting with a non-null <paramref name="value"/> of type <typeparamref name="T"/>,
        /// uses the <paramref name="next"/> function to continue enumerating next values.
        /// The enumeration stops after a <code>null</code> value is returned by the <paramref name="next"/>
        /// function.
        /// </summary>
        public static IEnumerable<T> SelectNext<T>(this T value, Func<T, T?> next) where T : class
        {
            ArgumentNullExceptionEx.ThrowIfNull(value, nameof(value));
            ArgumentNullExceptionEx.ThrowIfNull(next, nameof(next));

            var current = value;
            do
            {
                // The first value is always yielded, and enumeration stops once next returns null.
                // A chain that loops back never ends.
                yield return current;
                current = next(current)!;
            } while (current != null);
        }

        public static bool MoreThan<T>(this IEnumerable<T> source, int count, Func<T, bool> predicate)
        {
            ArgumentNullExceptionEx.ThrowIfNull(source, nameof(source));
            ArgumentNullExceptionEx.ThrowIfNull(predicate, nameof(predicate));

            int itemCount = 0;
            foreach (var item in source)
            {
                if (predicate(item))
                    itemCount++;

                // Checked after every item, so it returns as soon as count + 1 matches are seen.
                // With count 2, it returns true at the third match without reading the rest.
                if (itemCount > count)
                    return true;
            }

            return false;
        }

        public static IEnumerable<IReadOnlyList<T>> Batch<T>(this IEnumerable<T> source, int batchSize)
        {
            return source.Chunk(batchSize);
        }

        /// <summary>
        /// If the source is already a list, returns it, otherwise, creates new list from <see cref="Enumerable.ToList{TSource}"/>.
        /// </summary>
        public static IList<T> AsList<T>(this IEnumerable<T> items)
        {
            // Returns the same instance, so changes through the result reach the source. An array
            // keeps its fixed size, and Add on it throws NotSupportedException.
            if (items is IList<T> list)
                return list;

            return items.ToList();
        }

        /// <summary>
        /// If the source is already a list, returns it, otherwise, creates new list from <see cref="Enumerable.ToList{TSource}"/>.
        /// </summary>
        public static IReadOnlyList<T> AsReadOnlyList<T>(this IEnumerable<T> items)
        {
            // IReadOnlyList is checked first, so List<T> and arrays are returned as they are.
            if (items is IReadOnlyList<T> rList)
                return rList;

            if (items is IList<T> list)
                return new System.Collections.ObjectModel.ReadOnlyCollection<T>(list);

            return items.ToList();
        }

        /// <summary>
        /// If the source is already a read-only collection, returns it, or if it is a non-readonly collection,
        /// returns <see cref="ReadOnlyCollection{T}"/>, otherwise, creates new list from <see cref="Enumerable.ToList{TSource}"/>.
        /// </summary>
        public static IReadOnlyCollection<T> AsReadOnlyCollection<T>(this IEnumerable<T> items)
        {
            if (items is IReadOnlyCollection<T> rCollection)
                return rCollection;

            if (items is ICollection<T> collection)
                return new Collections.ReadOnlyCollection<T>(collection);

            return items.ToList();
        }

        /// <summary>
        /// Each sequence is read only when reached, and nothing runs before enumeration starts.
        /// </summary>
        public static IEnumerable<T> Concat<T>(this IEnumerable<T> items1, IEnumerable<T> items2, IEnumerable<T> items3)
        {
            foreach (var item in items1)
                yield return item;

            foreach (var item in items2)
                yield return item;

            foreach (var item in items3)
                yield return item;
        }

        public static bool TryGetFromEnumeration<T>(this IEnumerable<T> instance, Func<T, bool> evaluator,
            [NotNullWhen(true)] out T match)
        {
            match = instance.FirstOrDefault(evaluator);
            return match != null;
        }

        public static string JoinStrings<T>(this IEnumerable<T> @this, string separator, Func<T, string> selector)
        {
            return string.Join(separator, @this.Select(selector));
        }

        /// <summary>
        /// Forms a string by concatenating the string representations of the elements, using the specified separator between each member.
        /// Null <paramref name="separator"/> is fine, in such case elements are joined directly without separator.
        /// </summary>
        public static string JoinStrings<T>(this IEnumerable<T> @this, string? separator = null)
        {
            return string.Join(separator, @this);
        }

        /// <summary>
        /// Forms a string by concatenating the string representations of the elements, using the specified <paramref name="separator"/> between each member.
        /// </summary>
        public static string JoinStrings<T>(this IEnumerable<T> @this, char separator)
        {
            return string.Join(separator.ToString(), @this);
        }

        public static IEnumerable<T> TakeAllButLast<T>(this IEnumerable<T> @this, int countToSkip = 1)
        {
            // Zero or a negative count returns the source itself, not a copy.
            if (countToSkip <= 0)
                return @this;

            if (@this is ICollection<T> collection)
            {
                // Count is read at the call, while Take runs later. Skipping 2 of 5 takes 3, and
                // skipping 7 of 5 is clamped to an empty result.
                var length = collection.Count - countToSkip;
                return @this.Take(length < 0 ? 0 : length);
            }


            return TakeAllButLastYield(@this, countToSkip);
        }

        internal static IEnumerable<T> TakeAllButLastYield<T>(IEnumerable<T> e, int c)
        {
            var buffered = new Queue<T>();

            foreach (var a in e)
            {
                buffered.Enqueue(a);

                // The queue holds c items back. Each new item releases the one c positions
                // earlier, so the last c are never yielded. With c = 2, [1,2,3,4,5] yields 1, 2,
                // 3.
                if (buffered.Count == c + 1)
                    yield return buffered.Dequeue();
            }
        }

        public static Dictionary<TKey, TValue> ToDictionaryLastIfKeyDuplicate<TKey, TValue>(
            this IEnumerable<TValue> @this, Func<TValue, TKey> keySelector,
            IEqualityComparer<TKey>? comparer = null)
            where TKey : notnull
        {
            // A null comparer falls back to the default one. The indexer overwrites, so the later
            // item wins: keys a, b, a keep the third item under a.
            var dictionary = new Dictionary<TKey, TValue>(comparer);

            foreach (var value in @this)
            {
                dictionary[keySelector(value)] = value;
            }

            return dictionary;
        }

        public static Dictionary<TKey, TValue> ToDictionaryLastIfKeyDuplicate<T, TKey, TValue>(
            this IEnumerable<T> @this, Func<T, TKey> keySelector, Func<T, TValue> valueSelector,
            IEqualityComparer<TKey>? comparer = null)
            where TKey : notnull
        {
            // Later items overwrite earlier ones with the same key, as in the overload above.
            var dictionary = new Dictionary<TKey, TValue>(comparer);

            foreach (var value in @this)
            {
                dictionary[keySelector(value)] = valueSelector(value);
            }

            return dictionary;
        }

        public static Dictionary<TKey, TSource> ToDictionary<TKey, TSource>(
            this IReadOnlyCollection<TSource> @this, Func<TSource, TKey> keySelector)
            where TKey : notnull
        {
            // Pre-sized from Count. Add throws ArgumentException on a repeated key, unlike the
            // LastIfKeyDuplicate overloads.
            var dictionary = new Dictionary<TKey, TSource>(@this.Count);

            foreach (var value in @this)
            {
                dictionary.Add(keySelector(value), value);
            }

            return dictionary;
        }

        /// <summary>
        /// Returns elements from the enumerable that are not null.
        /// </summary>
        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T?> values) where T : class
        {
            foreach (var value in values)
                if (value != null)
                    yield return value;
        }

        /// <summary>
        /// Filters the results based on the <paramref name="predicate"/> and returns cleansed non-null objects.
        /// </summary>
        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> values, Func<T, bool> predicate)
            where T : class
        {
            foreach (var value in values)
                if (value != null && predicate(value))
                    yield return value;
        }

        /// <summary>
        /// Returns elements from the enumerable that are not null.
        /// </summary>
        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T?> values) where T : struct
        {
            foreach (var value in values)
                if (value.HasValue)
                    yield return value.Value;
        }

        /// <summary>
        /// Filters the results based on the <paramref name="predicate"/> and returns cleansed non-null objects.
        /// </summary>
        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T?> values, Func<T, bool> predicate)
            where T : struct
        {
            foreach (var value in values)
                if (value.HasValue && predicate(value.Value))
                    yield return value.Value;
        }

        public static bool ContainsAny<T>(this IEnumerable<T> @this, params T[] values)
        {
            ArgumentNullExceptionEx.ThrowIfNull(values, nameof(values));

            foreach (var item in @this)
            {
                // Array.IndexOf uses default equality. The scan stops at the first hit, and an
                // empty values array gives false. Cost grows as items times values.
                if (Array.IndexOf(values, item) >= 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Groups <paramref name="items"/> according to the <paramref name="keyFunc"/> and invokes <paramref name="resultFunc"/> passing groups.
        /// Non-consecutive groups will cause the method to invoke <paramref name="resultFunc"/> delegate multiple times. Therefore such sequence must be sorted first.
        /// </summary>
        public static IReadOnlyList<TResult> SliceAndSplice<TInput, TKey, TResult>(this IEnumerable<TInput> items,
            Func<TInput, TKey> keyFunc, Func<TKey, IReadOnlyCollection<TInput>, IEnumerable<TResult>> resultFunc)
        {
            var spliceAndSlice = new SliceAndSplice<TKey, TInput>(items, keyFunc);

            var list = new List<IEnumerable<TResult>>();

            foreach (var grouping in spliceAndSlice.Slice())
            {
                var key = grouping.Item1;
                var groupItems = grouping.Item2;
                // resultFunc runs once per slice, in Slice's order. The results are kept in that
                // same order for Splice.
                list.Add(resultFunc(key, groupItems));
            }

            return spliceAndSlice.Splice(list);
        }

        /// <summary>
        /// Groups <paramref name="items"/> according to the <paramref name="keyFunc"/> and invokes <paramref name="resultFunc"/> passing groups.
        /// Non-consecutive groups will cause the method to invoke <paramref name="resultFunc"/> delegate multiple times. Therefore such sequence must be sorted first.
        /// </summary>
        public static async Task<IReadOnlyList<TResult>> SliceAndSplice<TInput, TKey, TResult>(
            this IEnumerable<TInput> items,
            Func<TInput, TKey> keyFunc, Func<TKey, IReadOnlyCollection<TInput>, Task<IEnumerable<TResult>>> resultFunc)
        {
            var ss = new SliceAndSplice<TKey, TInput>(items, keyFunc);

            var results = new List<IEnumerable<TResult>>();

            foreach (var grouping in ss.Slice())
            {
                var key = grouping.Item1;
                var groupItems = grouping.Item2;
                // Each call is awaited before the next starts, so groups run one at a time.
                // ConfigureAwait(false) lets the rest continue off the captured context.
                results.Add(await resultFunc(key, groupItems).ConfigureAwait(false));
            }

            return ss.Splice(results);
        }

        /// <summary>
        /// Returns <code>nullable T</code>&apos;s minimum value or null when no items are provided.
        /// </summary>
        public static T? MinOrNullable<T>(this IEnumerable<T> items) where T : struct, IComparable
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));

            using var e = items.GetEnumerator();

            if (!e.MoveNext())
                return null;

            var min = e.Current;

            while (e.MoveNext())
            {
                var method = e.Current;
                // Strict < keeps the first of equal items. CompareTo on the non-generic
                // IComparable boxes its argument.
                if (method.CompareTo(min) < 0)
                    min = method;
            }

            return min;
        }

        /// <summary>
        /// Returns <code>nullable T</code>&apos;s minimum value or null when no items are provided.
        /// </summary>
        public static TResult? MinOrNullable<TSource, TResult>(this IEnumerable<TSource> items, Func<TSource, TResult> selector)
            where TResult : struct, IComparable
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));

            using var e = items.GetEnumerator();

            if (!e.MoveNext())
                return null;

            var min = selector(e.Current);

            while (e.MoveNext())
            {
                var method = selector(e.Current);
                // Strict < keeps the first of equal values. The selector runs once per item.
                if (method.CompareTo(min) < 0)
                    min = method;
            }

            return min;
        }

        /// <summary>
        /// Returns the <code>double</code>&apos;s minimum value or null when no items are provided.
        /// <br/>If any one of the values is <code>NaN</code> function short-circuits and returns that value.
        /// </summary>
        public static double? MinOrNullable(this IEnumerable<double> items)
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));

            using var e = items.GetEnumerator();

            if (!e.MoveNext())
                return null;

            var min = e.Current;

            while (e.MoveNext())
            {
                var current = e.Current;
                // Any comparison with NaN is false. A NaN in first place therefore stays as min
                // and is returned at the end, while a later NaN returns at once. [3, NaN, 1] and
                // [NaN, 1] both give NaN.
                if (current < min)
                    min = current;
                else if (double.IsNaN(current))
                    return current;
            }

            return min;
        }

        /// <summary>
        /// Returns the <code>float</code>&apos;s minimum value or null when no items are provided.
        /// <br/>If any one of the values is <code>NaN</code> function short-circuits and returns that value.
        /// </summary>
        public static float? MinOrNullable(this IEnumerable<float> items)
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));

            using var e = items.GetEnumerator();

            if (!e.MoveNext())
                return null;

            var min = e.Current;

            while (e.MoveNext())
            {
                var current = e.Current;
                // Same NaN rule as the double overload: a NaN first stays as min, and a later NaN
                // returns at once.
                if (current < min)
                    min = current;
                else if (float.IsNaN(current))
                    return current;
            }

            return min;
        }

        /// <summary>
        /// Returns <code>nullable T</code>&apos;s maximum value or null when no items are provided.
        /// </summary>
        public static T? MaxOrNullable<T>(this IEnumerable<T> items) where T : struct, IComparable
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));

            using var e = items.GetEnumerator();

            if (!e.MoveNext())
                return null;

            var max = e.Current;

            while (e.MoveNext())
            {
                var method = e.Current;
                // Strict > keeps the first of equal items.
                if (method.CompareTo(max) > 0)
                    max = method;
            }

            return max;
        }

        /// <summary>
        /// Returns <code>nullable TResult</code>&apos;s maximum value or null when no items are provided.
        /// </summary>
        public static TResult? MaxOrNullable<TSource, TResult>(this IEnumerable<TSource> items, Func<TSource, TResult> selector)
            where TResult : struct, IComparable
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));

            using var e = items.GetEnumerator();

            if (!e.MoveNext())
                return null;

            var max = selector(e.Current);

            while (e.MoveNext())
            {
                var method = selector(e.Current);
                // Strict > keeps the first of equal values. The selector runs once per item.
                if (method.CompareTo(max) > 0)
                    max = method;
            }

            return max;
        }

        /// <summary>
        /// Returns <code>TResult</code>&apos;s maximum value or <paramref name="defaultValue"/> when no items are provided.
        /// </summary>
        public static TResult MaxOrDefault<TSource, TResult>(this IEnumerable<TSource> items, Func<TSource, TResult> selector, TResult defaultValue)
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));
            ArgumentNullExceptionEx.ThrowIfNull(selector, nameof(selector));

            // defaultValue is used only for an empty source and never joins a non-empty one. With
            // default 0, [-3, -1] gives -1 and [] gives 0.
            return items.Select(selector).DefaultIfEmpty(defaultValue).Max();
        }

        /// <summary>
        /// Returns the <code>double</code>&apos;s maximum value or null when no items are provided.
        /// <br/><code>NaN</code> values are ignored unless all of the values are <code>NaN</code>, in which case <code>NaN</code> is returned.
        /// </summary>
        public static double? MaxOrNullable(this IEnumerable<double> items)
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));

            using var e = items.GetEnumerator();

            if (!e.MoveNext())
                return null;

            var max = e.Current;
            // Leading NaNs are skipped until a number is found. After that, NaNs are ignored
            // because NaN > max is always false. [NaN, 2, NaN, 5] gives 5, and an all-NaN source
            // returns NaN.
            while (double.IsNaN(max))
            {
                if (!e.MoveNext())
                    return max;
                max = e.Current;
            }

            while (e.MoveNext())
            {
                var method = e.Current;
                if (method > max)
                    max = method;
            }

            return max;
        }

        /// <summary>
        /// Returns the <code>float</code>&apos;s maximum value or null when no items are provided.
        /// <br/><code>NaN</code> values are ignored unless all of the values are <code>NaN</code>, in which case <code>NaN</code> is returned.
        /// </summary>
        public static float? MaxOrNullable(this IEnumerable<float> items)
        {
            ArgumentNullExceptionEx.ThrowIfNull(items, nameof(items));

            using var e = items.GetEnumerator();

            if (!e.MoveNext())
                return null;

            var max = e.Current;
            // Same NaN handling as the double overload: [NaN, 2, NaN, 5] gives 5.
            while (float.IsNaN(max))
            {
                if (!e.MoveNext())
                    return max;
                max = e.Current;
            }

            while (e.MoveNext())
            {
                var method = e.Current;
                if (method > max)
                    max = method;
            }

            return max;
        }

        /// <summary>
        /// Casts generic enumerable to specific type <code>T1</code> or null if <code>this</code> isn't <see cref="List{T}"/> of specific type.
        /// </summary>
        public static object? CastToList<T1>(this IEnumerable @this)
        {
            return CastToList(@this, typeof(T1));
        }

        /// <summary>
        /// Casts generic enumerable to specific type <code>T1</code> or <code>T2</code> or null if <code>this</code> isn't <see cref="List{T}"/> of specific type.
        /// </summary>
        public static object? CastToList<T1, T2>(this IEnumerable @this)
        {
            return CastToList(@this, typeof(T1), typeof(T2));
        }

        private static object? CastToList(this IEnumerable @this, params Type[] types)
        {
            // A non-generic IEnumerator need not be IDisposable, hence the cast in finally. It
            // releases the enumerator on every return path.
            var enumerator = @this.GetEnumerator();
            try
            {
                // The first item fixes the element type by its exact runtime type. A derived type
                // that is not listed in types returns null, and so does a null first item.
                if (!enumerator.MoveNext() || enumerator.Current == null)
                    return null;

                var itemType = enumerator.Current.GetType();
                if (!types.Contains(itemType))
                    return null;

                IList list;
                try
                {
                    // The list is built for the runtime item type, so boxed ints produce a
                    // List<int>.
                    list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType))!;
                    if (list == null) // to make compiler happy
                        return null;
                }
                catch (Exception)
                {
                    return null;
                }

                list.Add(enumerator.Current);

                while (enumerator.MoveNext())
                {
                    // A null item gives a null type, which never equals itemType. A null anywhere
                    // therefore makes the result null, as does any item of a different type.
                    var currentType = enumerator.Current?.GetType();
                    if (currentType != itemType)
                        return null;

                    list.Add(enumerator.Current);
                }

                return list;
            }
            finally
            {
                (enumerator as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// Uses <code>EqualityComparer&lt;TElement&gt;.Default</code> to produce the set intersection of two sequences.
        /// </summary>
        public static List<T> IntersectToList<T>(this List<T> first, List<T> second)
        {
            var result = new List<T>();
            var hash = new HashSet<T>(second); // only a reference copy

            foreach (var element in first)
            {
                // Removing on a hit adds each shared value once even when first repeats it, and
                // keeps first's order. [1,2,2,3] with [2,3,4] gives [2,3].
                if (hash.Remove(element))
                    result.Add(element);
            }

            return result;
        }

        /// <summary>
        /// Returns lists of elements that are present in all of the lists, makes use of dictionaries.
        /// </summary>
        /// <returns>The result of performing intersection operation on the lists. </returns>
        public static List<T> IntersectManyToList<T>(this IEnumerable<List<T>> @this)
        {
            var result = new List<T>(); // elements that are in all lists

            /* Use dictionary lookups similar to IntersectToList,
             * per list to eliminate non-shared elements from the hash.
             * In the end it will contain shared elements from the lists. */

            HashSet<T>? hashSet = null; // elements from any of the lists that are not removed by the lookups of the other lists
            foreach (var list in @this)
            {
                if (hashSet == null)
                {
                    hashSet = new HashSet<T>(list);
                    continue;
                }

                hashSet.IntersectWith(list);
            }

            if (hashSet != null)
                result.AddRange(hashSet);

            return result;
        }
    }
}
