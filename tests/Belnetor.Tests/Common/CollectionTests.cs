/*
 * Tests for the shared collection types. They cover an immutable search tree (key order, reuse of
 * unchanged trees, balance and content equality), observable collections that report batches or
 * item changes, and taking differences over a sub-range of an ObservationValueCollection. They
 * also cover TryAdd on MetaAttributeCollection and how its comparison holds locks. Every test
 * builds its own collections. The Item class at the end is the only helper, and it raises
 * PropertyChanged on demand.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using Xunit;

namespace Belnetor.Tests.Common;

public class CollectionTests
{
    [Fact]
    public void SearchTreeKeepsKeysOrderedAndSharesUnchangedTrees()
    {
        var tree = ImmutableSearchTree<string, object>.Empty;
        foreach (var key in new[] { "m", "c", "x", "a", "e", "z", "b", "d" })
        {
            // Add returns a new tree, which is why the result is reassigned.
            tree = tree.Add(key, key.ToUpperInvariant());
        }

        // The keys come out in ordinal order, whatever order they were inserted in.
        Assert.Equal(new[] { "a", "b", "c", "d", "e", "m", "x", "z" }, tree.Keys);
        Assert.True(tree.TryGetValue("e", out var value));
        Assert.Equal("E", value);
        // Add refuses a key that is already present. AddOrReplace is the call that overwrites.
        Assert.Throws<ArgumentException>(() => tree.Add("e", "again"));

        // Storing an equal value or removing a missing key changes nothing, which callers detect
        // by reference.
        Assert.Same(tree, tree.AddOrReplace("e", "E"));
        // Both calls return the very same instance, so a caller can detect "no change" with a
        // reference check.
        Assert.Same(tree, tree.RemoveIfExists("q"));

        // The int 5 is not equal to the stored "E", so this gives a new tree, and the removal of
        // "m" then gives another.
        var changed = tree.AddOrReplace("e", 5).RemoveIfExists("m");
        Assert.Equal(5, changed.Lookup("e"));
        Assert.False(changed.ContainsKey("m"));
        // The original tree is untouched by the changes made from it.
        Assert.True(tree.ContainsKey("m"));
        // Unlike RemoveIfExists, Remove throws when the key is missing.
        Assert.Throws<KeyNotFoundException>(() => changed.Remove("m"));
    }

    [Fact]
    public void SearchTreeStaysBalancedAndEqualsByContent()
    {
        var ascending = ImmutableSearchTree<int, int>.Empty;
        // Inserting in ascending order would give an unbalanced tree a depth of 1000.
        for (int i = 0; i < 1000; i++)
        {
            ascending = ascending.Add(i, i * i);
        }

        var descending = ImmutableSearchTree<int, int>.Empty;
        for (int i = 999; i >= 0; i--)
        {
            // The same content built in descending order, using AddOrReplace.
            descending = descending.AddOrReplace(i, i * i);
        }

        // 1000 keys need at least 10 levels, and the test allows up to 15.
        Assert.True(Depth(ascending) <= 15);
        // Equality and hash code depend on content, not on the order of insertion.
        Assert.Equal(ascending, descending);
        Assert.Equal(ascending.GetHashCode(), descending.GetHashCode());
        Assert.NotEqual(ascending, descending.AddOrReplace(3, 0));

        // Removing the even keys leaves 500 odd keys, 1, 3, ..., 999.
        for (int i = 0; i < 1000; i += 2)
        {
            ascending = ascending.Remove(i);
        }

        Assert.True(Depth(ascending) <= 14);
        Assert.Equal(Enumerable.Range(0, 500).Select(i => 2 * i + 1), ascending.Keys);
        // Removing 1 and 3 leaves the keys without their first two entries.
        Assert.True(ascending.RemoveIfExists(1).RemoveIfExists(3).Keys.SequenceEqual(ascending.Keys.Skip(2)));

        // Depth counts the nodes on the longest path from the root. An empty tree counts 0.
        static int Depth(ImmutableSearchTree<int, int> tree) => tree.IsEmpty ? 0 : 1 + Math.Max(Depth(tree.Left), Depth(tree.Right));
    }

    [Fact]
    public void MultipleChangeCollectionReportsABatchOnce()
    {
        var collection = new MultipleChangeObservableCollection<int> { 3, 1 };
        var changes = new List<NotifyCollectionChangedAction>();
        collection.CollectionChanged += (_, e) => changes.Add(e.Action);

        // The collection goes 3, 1 → 3, 1, 2, 5, then Sort gives 1, 2, 3, 5, then keeping values
        // over 1 gives 2, 3, 5.
        collection.AddRange(new[] { 2, 5 });
        collection.Sort(x => x);
        collection.ReplaceAllWith(collection.Where(x => x > 1));

        Assert.Equal(new[] { 2, 3, 5 }, collection);
        // Each batch call raises exactly one Reset, so three calls give three events, not one per
        // element.
        Assert.Equal(Enumerable.Repeat(NotifyCollectionChangedAction.Reset, 3), changes);
    }

    [Fact]
    public void ItemCollectionReportsChangesOfItemsItStillHolds()
    {
        var first = new Item();
        var second = new Item();
        // With noReset, Clear is reported as Remove, not Reset, as the asserted actions show.
        var collection = new ObservableItemCollection<Item>(noReset: true) { first, second };
        var reported = new List<(Item, string)>();
        collection.ItemChanged += (_, e) => reported.Add((e.Item, e.PropertyName));
        var actions = new List<NotifyCollectionChangedAction>();
        collection.CollectionChanged += (_, e) => actions.Add(e.Action);

        // Only this raise is reported, because it comes while second is still held. After it is
        // removed, and after Clear, raises are ignored.
        second.Raise("Value");
        collection.Remove(second);
        second.Raise("Value");
        collection.Clear();
        first.Raise("Value");

        Assert.Equal(new[] { (second, "Value") }, reported);
        Assert.Equal(new[] { NotifyCollectionChangedAction.Remove, NotifyCollectionChangedAction.Remove }, actions);
    }

    [Fact]
    public void DifferenceOfASubRangeUsesOnlyTheValuesItShows()
    {
        // Values 1, 4, 9, 16 starting at index 0.
        var values = new ObservationValueCollection(new[] { 1.0, 4, 9, 16 }.Select(v => new ObservationValue(v)).ToArray(), 0);

        // The sub-range from index 1 to 2 shows 4 and 9, so the only difference is 9 - 4 = 5,
        // stored at index 2. The value 1 outside the range is never used.
        var difference = values.SubRange(1, 2).Difference();

        Assert.Equal(2, difference.StartIndex);
        Assert.Equal(new[] { 5.0 }, difference.Select(v => v.Value));
    }

    [Fact]
    public void MetaAttributesTryAddFillsGapsButLeavesReadOnlyCollectionsAlone()
    {
        var meta = new MetaAttributeCollection { { "Unit", "USD" } };
        // The key already exists, so TryAdd returns false and USD stays.
        Assert.False(meta.TryAdd("Unit", "EUR"));
        Assert.True(meta.TryAdd("Region", "us"));
        Assert.Equal("us", meta.GetFirstValue<string>("Region"));

        // The shared Empty collection is read-only, so TryAdd throws, and it stays empty.
        Assert.Throws<NotSupportedException>(() => MetaAttributeCollection.Empty.TryAdd("Region", "us"));
        Assert.Empty(MetaAttributeCollection.Empty);
    }

    [Fact]
    public void MetaAttributesComparisonLeavesTheOtherCollectionFreeWhileItWaits()
    {
        var a = new MetaAttributeCollection(allowCalculatedAttributes: true) { { "Unit", "USD" } };
        var b = new MetaAttributeCollection(allowCalculatedAttributes: true) { { "Unit", "USD" } };

        // This thread holds a's lock while another thread compares a with b; that comparison must
        // not keep b locked while it waits, or b.AreEquivalent(a) on a third thread deadlocks.
        using (var reading = a.EnumerateRaw().GetEnumerator())
        {
            // Starting the raw enumeration holds a's lock until the enumerator is disposed.
            Assert.True(reading.MoveNext());
            // This comparison blocks on a's lock.
            var comparing = Task.Run(() => a.AreEquivalent(b));
            // The pause gives the comparison time to reach its wait before b is used.
            Thread.Sleep(300);
            // b must answer within 3 seconds while the comparison is blocked.
            Assert.True(Task.Run(() => b.HasAttribute("Unit")).Wait(TimeSpan.FromSeconds(3)));
            // The comparison is still waiting, which shows that b was free while it was blocked.
            Assert.False(comparing.IsCompleted);
        }
    }

    private sealed class Item : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the caller's name when no name is passed. The tests always
        /// pass "Value".
        /// </summary>
        public void Raise([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
