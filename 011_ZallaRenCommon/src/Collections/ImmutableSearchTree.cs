/*
 * Keeps keys ordered by CompareTo, so Search, Set and RemoveIfExists each walk a single path from
 * the root. Set and RemoveIfExists recurse down that path and rebuild only its nodes through
 * MakeBalanced on the way back up. Each step compares the child it got back with the old one by
 * reference, and stops rebuilding when nothing below changed. MakeBalanced repairs a height
 * difference above one with one or two rotations. Every branch ends in the shared Empty instance,
 * whose height is zero. Pairs, Keys, Values, Equals and GetHashCode all read the same in-order
 * walk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using ZallaRen.Collections;

namespace ZallaRen.Common.Collections
{
    /// <summary>
    /// An immutable, balanced (AVL) binary search tree used as a map. Every mutation returns a new tree
    /// that shares the unchanged nodes with this one; a mutation that changes nothing returns this same
    /// instance, so callers can detect changes by reference.
    /// </summary>
    public sealed class ImmutableSearchTree<TKey, TValue> : IImmutableSearchTree<TKey, TValue>
        where TKey : IComparable<TKey>
    {
        /// <summary>
        /// Null only on the empty tree; every other node gets non-null children from its
        /// constructor.
        /// </summary>
        private readonly ImmutableSearchTree<TKey, TValue>? m_left;
        private readonly ImmutableSearchTree<TKey, TValue>? m_right;
        /// <summary>
        /// Height of this subtree: zero on the empty tree, which never sets it, and a single node
        /// is 1.
        /// </summary>
        private readonly int m_height;

        /// <summary>
        /// The empty tree; its Left and Right are null, and Key and Value are default.
        /// </summary>
        public static ImmutableSearchTree<TKey, TValue> Empty { get; } = new ImmutableSearchTree<TKey, TValue>();

        /// <summary>
        /// Runs once, for Empty; it is the only empty instance, so every empty child in any tree is
        /// that one object.
        /// </summary>
        private ImmutableSearchTree()
        {
            IsEmpty = true;
            Key = default!;
            Value = default!;
        }

        /// <summary>
        /// The children must already be ordered around key and balanced; the height follows from
        /// them, e.g. children of heights 2 and 0 give 3.
        /// </summary>
        private ImmutableSearchTree(TKey key, TValue value, ImmutableSearchTree<TKey, TValue> left, ImmutableSearchTree<TKey, TValue> right)
        {
            Key = key;
            Value = value;
            m_left = left;
            m_right = right;
            m_height = 1 + Math.Max(left.m_height, right.m_height);
        }

        public bool IsEmpty { get; }

        public TValue Value { get; }

        /// <summary>
        /// The ! only quiets nullable analysis; on the empty tree this returns null, so test
        /// IsEmpty before descending.
        /// </summary>
        public ImmutableSearchTree<TKey, TValue> Left => m_left!;

        public ImmutableSearchTree<TKey, TValue> Right => m_right!;

        public TKey Key { get; }

        /// <summary>
        /// The keys in ascending order.
        /// </summary>
        public IEnumerable<TKey> Keys => Pairs.Select(p => p.Key);

        /// <summary>
        /// The values in the ascending order of their keys.
        /// </summary>
        public IEnumerable<TValue> Values => Pairs.Select(p => p.Value);

        /// <summary>
        /// The key value pairs in ascending key order.
        /// </summary>
        public IEnumerable<KeyValuePair<TKey, TValue>> Pairs
        {
            get
            {
                // Iterative in-order walk: go left, pushing each node, then pop one, yield it and
                // turn to its right subtree. For root 2 with children 1 and 3 it pushes 2 and 1,
                // yields 1, then 2, then pushes and yields 3. The stack never holds more nodes
                // than the tree's height, and each enumeration starts over from this node.
                var stack = new Stack<ImmutableSearchTree<TKey, TValue>>();
                var current = this;

                while (!current.IsEmpty || stack.Count > 0)
                {
                    if (!current.IsEmpty)
                    {
                        stack.Push(current);
                        current = current.Left;
                    }
                    else
                    {
                        current = stack.Pop();
                        yield return new KeyValuePair<TKey, TValue>(current.Key, current.Value);
                        current = current.Right;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the subtree whose root has the key, or the empty tree.
        /// </summary>
        public ImmutableSearchTree<TKey, TValue> Search(TKey key)
        {
            // No recursion: the loop ends at the node comparing equal or at an empty child, which
            // is Empty.
            var current = this;
            while (!current.IsEmpty)
            {
                int compare = key.CompareTo(current.Key);
                if (compare == 0)
                {
                    return current;
                }

                current = compare < 0 ? current.Left : current.Right;
            }

            return current;
        }

        public bool ContainsKey(TKey key) => !Search(key).IsEmpty;

        public bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value)
        {
            var tree = Search(key);
            // On a miss this reads Empty's Value, which is default, so value is default whenever
            // false is returned.
            value = tree.Value;
            return !tree.IsEmpty;
        }

        public TValue Lookup(TKey key) =>
            TryGetValue(key, out var value) ? value : throw new KeyNotFoundException($"The key '{key}' was not found.");

        /// <summary>
        /// Adds the key; throws if it exists already.
        /// </summary>
        public ImmutableSearchTree<TKey, TValue> Add(TKey key, TValue value) => Set(key, value, replace: false);

        /// <summary>
        /// Sets the value of the key. A key that already holds an equal value leaves the tree as it is.
        /// </summary>
        public ImmutableSearchTree<TKey, TValue> AddOrReplace(TKey key, TValue value) => Set(key, value, replace: true);

        /// <summary>
        /// Removes the key; throws if it does not exist.
        /// </summary>
        public ImmutableSearchTree<TKey, TValue> Remove(TKey key) =>
            ContainsKey(key) ? RemoveIfExists(key) : throw new KeyNotFoundException($"The key '{key}' was not found.");

        /// <summary>
        /// Removes the key, or returns this tree when it does not hold the key.
        /// </summary>
        public ImmutableSearchTree<TKey, TValue> RemoveIfExists(TKey key)
        {
            // An absent key ends here; returning this same object lets each caller on the path see
            // an unchanged child and return itself.
            if (IsEmpty)
            {
                return this;
            }

            int compare = key.CompareTo(Key);
            if (compare == 0)
            {
                // With at most one child, that child takes this node's place directly; it is
                // already balanced.
                if (Left.IsEmpty)
                {
                    return Right;
                }

                if (Right.IsEmpty)
                {
                    return Left;
                }

                // The in-order successor takes the place of the removed node.
                var successor = Right;
                // The leftmost node of Right holds the smallest key above this one.
                while (!successor.Left.IsEmpty)
                {
                    successor = successor.Left;
                }

                // The successor is then removed from Right by a second descent, which ends in the
                // one-child case since it has no left child. Example: removing 5 whose Right is 7
                // with left child 6 picks 6, then removes 6 from Right.
                return MakeBalanced(successor.Key, successor.Value, Left, Right.RemoveIfExists(successor.Key));
            }

            if (compare < 0)
            {
                var left = Left.RemoveIfExists(key);
                // The same reference test as in Set: if the key was not found below, no node is
                // rebuilt.
                return ReferenceEquals(left, Left) ? this : MakeBalanced(Key, Value, left, Right);
            }

            var right = Right.RemoveIfExists(key);
            return ReferenceEquals(right, Right) ? this : MakeBalanced(Key, Value, Left, right);
        }

        /// <summary>
        /// Trees are equal when they hold equal keys with equal values, whatever their shape.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Compares the in-order sequences, so the same pairs inserted in different orders, and
            // so stored in different shapes, compare equal.
            return obj is ImmutableSearchTree<TKey, TValue> other &&
                   Pairs.SequenceEqual(other.Pairs, PairComparer.Instance);
        }

        public override int GetHashCode()
        {
            // Hashes the pairs in ascending key order, so equal contents in any shape give the
            // same hash; each call walks the whole tree.
            var hashCode = new HashCode();
            foreach (var pair in Pairs)
            {
                hashCode.Add(pair.Key);
                hashCode.Add(pair.Value);
            }

            return hashCode.ToHashCode();
        }

        private ImmutableSearchTree<TKey, TValue> Set(TKey key, TValue value, bool replace)
        {
            // An empty subtree is where a new key goes: it becomes a leaf of height 1 between two
            // Empty children.
            if (IsEmpty)
            {
                return new ImmutableSearchTree<TKey, TValue>(key, value, Empty, Empty);
            }

            int compare = key.CompareTo(Key);
            if (compare == 0)
            {
                // Add passes replace false, so a duplicate key throws here, before any node is
                // rebuilt.
                if (!replace)
                {
                    throw new ArgumentException($"An item with the key '{key}' has already been added.", nameof(key));
                }

                // An equal value returns this node, so the reference tests up the path keep the
                // whole tree. Otherwise the node is copied with the new value and the same
                // children; its height is unchanged, so no rebalancing is needed.
                return EqualityComparer<TValue>.Default.Equals(Value, value)
                    ? this
                    : new ImmutableSearchTree<TKey, TValue>(Key, value, Left, Right);
            }

            if (compare < 0)
            {
                var left = Left.Set(key, value, replace);
                // This node is rebuilt only when its child changed; MakeBalanced then repairs any
                // imbalance the insertion caused.
                return ReferenceEquals(left, Left) ? this : MakeBalanced(Key, Value, left, Right);
            }

            var right = Right.Set(key, value, replace);
            return ReferenceEquals(right, Right) ? this : MakeBalanced(Key, Value, Left, right);
        }

        private static ImmutableSearchTree<TKey, TValue> MakeBalanced(TKey key, TValue value, ImmutableSearchTree<TKey, TValue> left, ImmutableSearchTree<TKey, TValue> right)
        {
            // Balance is the right height minus the left height. Example: adding 1, 2, 3 in order
            // gives node 1 with a left height of 0 and a right height of 2, so balance 2. Child 2
            // does not lean left, so a single left rotation makes 2 the root, with 1 and 3 as
            // leaves.
            int balance = right.m_height - left.m_height;

            if (balance > 1)
            {
                // Right heavy: a left-leaning right child is first turned to the right.
                if (right.Right.m_height < right.Left.m_height)
                {
                    // Right-left case: the right child leans left, so it is turned right first;
                    // the left rotation that follows then balances the node.
                    right = RotateRight(right);
                }

                return RotateLeft(key, value, left, right);
            }

            if (balance < -1)
            {
                // Left-right case, the mirror of the one above: the left child leans right, so it
                // is turned left first.
                if (left.Left.m_height < left.Right.m_height)
                {
                    left = RotateLeft(left.Key, left.Value, left.Left, left.Right);
                }

                // RotateRight takes a built node, so the unbalanced node is made first with its
                // repaired left child and then rotated.
                return RotateRight(new ImmutableSearchTree<TKey, TValue>(key, value, left, right));
            }

            // Within one either way: the node is built as it is.
            return new ImmutableSearchTree<TKey, TValue>(key, value, left, right);
        }

        /// <summary>
        /// The right child becomes the root, and the old node becomes its left child, taking over
        /// right.Left. Those keys lie between key and right.Key, so the order is kept.
        /// </summary>
        private static ImmutableSearchTree<TKey, TValue> RotateLeft(TKey key, TValue value, ImmutableSearchTree<TKey, TValue> left, ImmutableSearchTree<TKey, TValue> right) =>
            new(right.Key, right.Value, new ImmutableSearchTree<TKey, TValue>(key, value, left, right.Left), right.Right);

        /// <summary>
        /// Mirror of RotateLeft on a built node: the left child rises and its right subtree moves
        /// under the old root.
        /// </summary>
        private static ImmutableSearchTree<TKey, TValue> RotateRight(ImmutableSearchTree<TKey, TValue> tree) =>
            new(tree.Left.Key, tree.Left.Value, tree.Left.Left, new ImmutableSearchTree<TKey, TValue>(tree.Key, tree.Value, tree.Left.Right, tree.Right));

        #region Interface implementations

        /// <summary>
        /// The interface members forward to the typed ones, so calls through any interface get the
        /// same shared nodes and the same unchanged instance when nothing changes.
        /// </summary>
        IBinaryTree<TValue> IBinaryTree<TValue>.Left => Left;

        IBinaryTree<TValue> IBinaryTree<TValue>.Right => Right;

        IImmutableSearchTree<TKey, TValue> IImmutableSearchTree<TKey, TValue>.Left => Left;

        IImmutableSearchTree<TKey, TValue> IImmutableSearchTree<TKey, TValue>.Right => Right;

        IImmutableSearchTree<TKey, TValue> IImmutableSearchTree<TKey, TValue>.Add(TKey key, TValue value) => Add(key, value);

        IImmutableSearchTree<TKey, TValue> IImmutableSearchTree<TKey, TValue>.Remove(TKey key) => Remove(key);

        IImmutableSearchTree<TKey, TValue> IImmutableSearchTree<TKey, TValue>.RemoveIfExists(TKey key) => RemoveIfExists(key);

        IImmutableSearchTree<TKey, TValue> IImmutableSearchTree<TKey, TValue>.AddOrReplace(TKey key, TValue value) => AddOrReplace(key, value);

        IImmutableSearchTree<TKey, TValue> IImmutableSearchTree<TKey, TValue>.Search(TKey key) => Search(key);

        IImmutableMap<TKey, TValue> IImmutableMap<TKey, TValue>.Add(TKey key, TValue value) => Add(key, value);

        IImmutableMap<TKey, TValue> IImmutableMap<TKey, TValue>.Remove(TKey key) => Remove(key);

        IImmutableMap<TKey, TValue> IImmutableMap<TKey, TValue>.RemoveIfExists(TKey key) => RemoveIfExists(key);

        IImmutableMap<TKey, TValue> IImmutableMap<TKey, TValue>.AddOrReplace(TKey key, TValue value) => AddOrReplace(key, value);

        #endregion

        /// <summary>
        /// Keys match when CompareTo returns zero, the test the tree itself uses to find keys;
        /// values match by their default equality.
        /// </summary>
        private sealed class PairComparer : IEqualityComparer<KeyValuePair<TKey, TValue>>
        {
            public static readonly PairComparer Instance = new();

            public bool Equals(KeyValuePair<TKey, TValue> x, KeyValuePair<TKey, TValue> y) =>
                x.Key.CompareTo(y.Key) == 0 && EqualityComparer<TValue>.Default.Equals(x.Value, y.Value);

            public int GetHashCode(KeyValuePair<TKey, TValue> obj) => HashCode.Combine(obj.Key, obj.Value);
        }
    }
}
