/*
 * Wraps a list of macro values and gives macros list queries over it. A list built without values
 * has HasValue false: IsEmpty and Count then report empty and zero, while the other queries, the
 * indexer and enumeration throw InvalidOperationException. Sort, the orderings and Where return
 * new lists of the same list type, except a list-keyed ordering with no keys, which returns this
 * instance. Selectors and predicates run for all items concurrently through Task.WhenAll, and
 * results come back in item order.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using ZallaRen.Analytics.Providers.Macro.Types;

namespace ZallaRen.Analytics.Providers.Macro.Instances
{
    public class ListInstance : MacroInstance, IListInstance
    {
        /// <summary>
        /// Contains returns one of these two shared instances instead of allocating a result per
        /// call.
        /// </summary>
        private static readonly MacroInstance TrueValue = new DotNetInstance<bool>(MacroType.Boolean, true);
        private static readonly MacroInstance FalseValue = new DotNetInstance<bool>(MacroType.Boolean, false);

        public ListInstance(ListType listType, IList<MacroInstance> values)
            : base(listType)
        {
            HasValue = true;
            Values = values;
            ItemType = listType.ItemType;
        }

        /// <summary>
        /// Leaves Values null, the valueless form.
        /// </summary>
        public ListInstance(ListType listType)
            : base(listType)
        {
            ItemType = listType.ItemType;
        }

        private IList<MacroInstance> Values { get; }

        public override bool HasValue { get; }

        public MacroType ItemType { get; }

        /// <summary>
        /// The HasValue test short-circuits, so Values is never read when it is null.
        /// </summary>
        public MacroInstance IsEmpty =>
            new DotNetInstance<bool>(MacroType.Boolean, !HasValue || Values.Count == 0);

        public MacroInstance First()
        {
            if (!HasValue)
                throw new InvalidOperationException("No value.");

            return Values[0];
        }

        public MacroInstance Last()
        {
            if (!HasValue)
                throw new InvalidOperationException("No value.");

            return Values[Values.Count - 1];
        }

        public MacroInstance Sort()
        {
            if (!HasValue)
                throw new InvalidOperationException("No value.");

            // Uses the default comparer for MacroInstance into a new list; LINQ's OrderBy is
            // stable, so equal items keep their order.
            return new ListInstance((ListType)InstanceType, Values.OrderBy(v => v).ToList());
        }

        /// <summary>
        /// The null-conditional turns a missing list into 0 instead of throwing.
        /// </summary>
        public MacroInstance Count =>
            new DotNetInstance<int>(MacroType.Integer, Values?.Count ?? 0);

        public MacroInstance this[int index]
        {
            get
            {
                if (!HasValue)
                    throw new InvalidOperationException("No value.");

                return Values[index];
            }
        }

        public async Task<MacroInstance> OrderBy(IMacroExecutionContext context, MacroMember selector)
        {
            if (!HasValue)
                throw new InvalidOperationException("No value.");

            if (selector.ReturnType is ListType)
            {
                var selectedValues = (await Task.WhenAll(Values.Select(async v =>
                {
                    var selected = (IListInstance)await selector.Invoke(context, null, v).ConfigureAwait(false);
                    selected.Count.TryUnwrap(out int count);

                    return (Value: v, Selected: selected, Count: count);
                })).ConfigureAwait(false));

                // Nullable Max gives null for an empty list and 0 when every key list is empty. In
                // both cases there is nothing to order by.
                var maxCount = selectedValues.Max(t => (int?)t.Count);

                if (maxCount == null || maxCount == 0)
                    return this;

                // Position 0 is the primary key and each later position up to the longest key list
                // adds a ThenBy; a key list too short gives null, which sorts before values, so a
                // prefix precedes its extensions. Example: keys [1,2], [1], [0,5] give maxCount 2,
                // and the result is [0,5], [1], [1,2].
                var ordered = selectedValues.OrderBy(t => t.Count == 0 ? null : t.Selected[0]);
                for (int i = 1; i < maxCount; i++)
                {
                    // ThenBy runs lazily, so a lambda capturing i would read it after the loop,
                    // when it equals maxCount, and every added key would be null.
                    int index = i;
                    ordered = ordered.ThenBy(t => t.Count <= index ? null : t.Selected[index]);
                }

                return new ListInstance((ListType)InstanceType, ordered.Select(t => t.Value).ToList());
            }

            // With a single-value selector, each item is keyed by its one result.
            var selectedValues2 = (await Task.WhenAll(Values.Select(async v =>
                {
                    var value = v;
                    var selected = await selector.Invoke(context, null, v).ConfigureAwait(false);
                    return (Value: value, Selected: selected);
                })).ConfigureAwait(false));

            return new ListInstance((ListType)InstanceType,
                selectedValues2.OrderBy(t => t.Selected).Select(t => t.Value).ToList());
        }

        public async Task<MacroInstance> OrderByDescending(IMacroExecutionContext context, MacroMember selector)
        {
            if (!HasValue)
                throw new InvalidOperationException("No value.");

            if (selector.ReturnType is ListType)
            {
                var selectedValues = (await Task.WhenAll(Values.Select(async v =>
                {
                    var selected = (IListInstance)await selector.Invoke(context, null, v).ConfigureAwait(false);
                    selected.Count.TryUnwrap(out int count);

                    return (Value: v, Selected: selected, Count: count);
                })).ConfigureAwait(false));

                var maxCount = selectedValues.Max(t => (int?)t.Count);

                if (maxCount == null || maxCount == 0)
                    return this;

                // Mirrors OrderBy with every key descending. A missing position's null now sorts
                // after values, so [1,2] comes before [1].
                var ordered = selectedValues.OrderByDescending(t => t.Count == 0 ? null : t.Selected[0]);
                for (int i = 1; i < maxCount; i++)
                {
                    int index = i;
                    ordered = ordered.ThenByDescending(t => t.Count <= index ? null : t.Selected[index]);
                }

                return new ListInstance((ListType)InstanceType, ordered.Select(t => t.Value).ToList());
            }

            var selectedValues2 = (await Task.WhenAll(Values.Select(async v =>
                {
                    var value = v;
                    var selected = await selector.Invoke(context, null, v).ConfigureAwait(false);
                    return (Value: value, Selected: selected);
                })).ConfigureAwait(false));

            return new ListInstance((ListType)InstanceType,
                selectedValues2.OrderByDescending(t => t.Selected).Select(t => t.Value).ToList());
        }

        public async Task<MacroInstance> Where(IMacroExecutionContext context, MacroMember predicate)
        {
            if (!HasValue)
                throw new InvalidOperationException("No value.");

            return new ListInstance((ListType)InstanceType,
                (await Task.WhenAll(Values.Select(async v =>
                    {
                        var value = v;
                        var selected = await predicate.Invoke(context, null, v).ConfigureAwait(false);
                        return (Value: value, Selected: selected);
                    })).ConfigureAwait(false))
                .Where(t => t.Selected.Unwrap<bool>())
                .Select(t => t.Value).ToList());
        }

        public Task<MacroInstance> Contains(MacroInstance value)
        {
            if (!HasValue)
                throw new InvalidOperationException("No value.");

            // Uses the list's own Contains, and so the equality MacroInstance defines.
            return Task.FromResult(Values.Contains(value) ? TrueValue : FalseValue);
        }
        
        public IEnumerator<MacroInstance> GetEnumerator()
        {
            // Throws without a value even though Count reports 0.
            if (!HasValue)
                throw new InvalidOperationException("No value.");

            return Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Already a list, so this returns itself without copying.
        /// </summary>
        public override MacroInstance ToList() => this;
    }
}
