/*
 * Wraps a list of macro values for the macro language and provides indexing, counting, sorting,
 * filtering and membership tests. A list built without values has HasValue false and a null
 * Values. Most members throw InvalidOperationException on such a list, while Count and IsEmpty
 * report zero and true instead. Sorting and filtering never change the list in place; they return
 * a new ListInstance of the same list type. The selector and predicate overloads first evaluate
 * the supplied macro member on every element concurrently, then order or filter by the collected
 * results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Types;

namespace ZallaRen.Analytics.Providers.Macro.Instances
{
    /// <summary>
    /// A macro list instance.
    /// </summary>
    public class ListInstance : MacroInstance, IListInstance
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="listType">The type of the list.</param>
        /// <param name="values">The value list.</param>
        public ListInstance(ListType listType, IList<MacroInstance> values)
            : base(listType)
        {
            // Only this constructor sets HasValue, and it does not check values for null.
            HasValue = true;
            Values = values;
            ItemType = listType.ItemType;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="listType">The type of the list.</param>
        public ListInstance(ListType listType)
            : base(listType)
        {
            // Values stays null here, so any member that reaches Values must first check HasValue.
            ItemType = listType.ItemType;
        }

        private IList<MacroInstance> Values { get; }

        /// <inheritdoc />
        public override bool HasValue { get; }

        /// <inheritdoc />
        public MacroType ItemType { get; }

        /// <inheritdoc />
        public MacroInstance IsEmpty => new DotNetInstance<bool>(MacroType.Boolean, (!HasValue || (Values.Count == 0)));

        /// <inheritdoc />
        public MacroInstance First()
        {
            if (!HasValue)
            {
                throw new InvalidOperationException("No value.");
            }
            return Values[0];
        }

        /// <inheritdoc />
        public MacroInstance Last()
        {
            if (!HasValue)
            {
                throw new InvalidOperationException("No value.");
            }
            return Values[Values.Count - 1];
        }

        /// <inheritdoc />
        public MacroInstance Sort()
        {
            if (!HasValue)
            {
                throw new InvalidOperationException("No value.");
            }
            // Sorts with the default comparer on MacroInstance, so elements must be comparable.
            // The result is a new list and this one is left untouched.
            return new ListInstance((ListType)InstanceType, Values.OrderBy(v => v).ToList());
        }

        /// <inheritdoc />
        public MacroInstance Count => new DotNetInstance<int>(MacroType.Integer, Values?.Count ?? 0);

        /// <inheritdoc />
        public MacroInstance this[int index]
        {
            get
            {
                if (!HasValue)
                {
                    throw new InvalidOperationException("No value.");
                }
                return Values[index];
            }
        }

        /// <inheritdoc />
        public async Task<MacroInstance> OrderBy(IMacroExecutionContext context, MacroMember selector)
        {
            if (!HasValue)
            {
                throw new InvalidOperationException("No value.");
            }

            if (selector.ReturnType is ListType)
            {
                // Task.WhenAll returns results in source order, so each tuple stays paired with
                // the element that produced it, even though the selector calls run concurrently.
                var lists = await Task.WhenAll(Values.Select(async v =>
                {
                    var list = (IListInstance)await selector.Invoke(context, null, v).ConfigureAwait(false);
                    // If unwrapping fails, count keeps its default of 0, and that entry is then
                    // treated as an empty key list.
                    list.Count.TryUnwrap<int>(out var count);
                    return (Instance: v, List: list, Count: count);
                })).ConfigureAwait(false);

                // The nullable cast makes Max return null for an empty source list instead of
                // throwing. A max of 0 means every key list is empty, so there is nothing to order
                // by.
                var max = lists.Max(t => (int?)t.Count);
                if ((max == null) || (max == 0))
                {
                    return this;
                }

                IOrderedEnumerable<(MacroInstance Instance, IListInstance List, int Count)> ordered =
                    lists.OrderBy(t => t.Count > 0 ? t.List[0] : null);
                for (int i = 1; i < max; i++)
                {
                    // The loop variable is copied because the ThenBy lambdas run later, when the
                    // result is enumerated. Without the copy, every lambda would see the final
                    // value of i.
                    int index = i;
                    ordered =
                        ordered.ThenBy(t => t.Count > index
                            ? t.List[index]
                            : null);
                }

                // The sort is stable, so elements whose key lists are fully equal keep their
                // original order.
                return new ListInstance((ListType)InstanceType, ordered.Select(t => t.Instance).ToList());
            }

            // Non-list keys: each element is paired with its selector result and sorted by that
            // result alone.
            IOrderedEnumerable<(MacroInstance, MacroInstance)> result =
                (await Task.WhenAll(Values.Select(async v => (v, await selector.Invoke(context, null, v).ConfigureAwait(false))))
                    .ConfigureAwait(false))
                .OrderBy(t => t.Item2);
            return new ListInstance((ListType)InstanceType, result.Select(t => t.Item1).ToList());
        }

        /// <inheritdoc />
        public async Task<MacroInstance> OrderByDescending(IMacroExecutionContext context, MacroMember selector)
        {
            if (!HasValue)
            {
                throw new InvalidOperationException("No value.");
            }

            if (selector.ReturnType is ListType)
            {
                var lists = await Task.WhenAll(Values.Select(async v =>
                {
                    var list = (IListInstance)await selector.Invoke(context, null, v).ConfigureAwait(false);
                    list.Count.TryUnwrap<int>(out var count);
                    return (Instance: v, List: list, Count: count);
                })).ConfigureAwait(false);

                var max = lists.Max(t => (int?)t.Count);
                if ((max == null) || (max == 0))
                {
                    return this;
                }

                // Mirrors OrderBy in reverse. Because nulls now sort last, a key list that is a
                // prefix of a longer one comes after it.
                IOrderedEnumerable<(MacroInstance Instance, IListInstance List, int Count)> ordered =
                    lists.OrderByDescending(t => t.Count > 0 ? t.List[0] : null);
                for (int i = 1; i < max; i++)
                {
                    int index = i;
                    ordered =
                        ordered.ThenByDescending(t => t.Count > index
                            ? t.List[index]
                            : null);
                }

                return new ListInstance((ListType)InstanceType, ordered.Select(t => t.Instance).ToList());
            }

            IOrderedEnumerable<(MacroInstance, MacroInstance)> result =
                (await Task.WhenAll(Values.Select(async v => (v, await selector.Invoke(context, null, v).ConfigureAwait(false))))
                    .ConfigureAwait(false))
                .OrderByDescending(t => t.Item2);
            return new ListInstance((ListType)InstanceType, result.Select(t => t.Item1).ToList());
        }

        /// <inheritdoc />
        public async Task<MacroInstance> Where(IMacroExecutionContext context, MacroMember predicate)
        {
            if (!HasValue)
            {
                throw new InvalidOperationException("No value.");
            }

            IEnumerable<(MacroInstance, MacroInstance)> result =
                (await Task.WhenAll(Values.Select(async v => (v, await predicate.Invoke(context, null, v).ConfigureAwait(false))))
                    .ConfigureAwait(false))
                .Where(t => t.Item2.Unwrap<bool>());
            return new ListInstance((ListType)InstanceType, result.Select(t => t.Item1).ToList());
        }

        /// <summary>
        /// Shared instances, so Contains returns the same two objects every time rather than
        /// allocating new ones.
        /// </summary>
        private static readonly MacroInstance TrueValue = new DotNetInstance<bool>(MacroType.Boolean, true);
        private static readonly MacroInstance FalseValue = new DotNetInstance<bool>(MacroType.Boolean, false);

        /// <inheritdoc />
        public Task<MacroInstance> Contains(MacroInstance value)
        {
            if (!HasValue)
            {
                throw new InvalidOperationException("No value.");
            }
            // Membership uses the list's Contains, which relies on the elements' Equals.
            if (Values.Contains(value))
            {
                return Task.FromResult(TrueValue);
            }
            return Task.FromResult(FalseValue);
        }

        /// <inheritdoc />
        public System.Collections.Generic.IEnumerator<MacroInstance> GetEnumerator()
        {
            if (!HasValue)
            {
                throw new InvalidOperationException("No value.");
            }

            return Values.GetEnumerator();
        }

        /// <inheritdoc />
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <inheritdoc />
        public override MacroInstance ToList()
        {
            // A list is already its own list form, so it returns itself rather than a copy.
            return this;
        }
    }
}
