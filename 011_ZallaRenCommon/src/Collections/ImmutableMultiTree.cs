/*
 * An immutable tree of values in which every node holds a value, a child array and an equality
 * comparer that it uses for its own matches. Find and FindParent walk depth-first, testing a node
 * before the subtrees of its later siblings, and return the first match. The single-target edits
 * rebuild only the nodes on the path to the first match, copy the child array at each level and
 * share every untouched subtree. If nothing matches, they return the same instance, and callers
 * use reference equality to tell whether anything changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Common.Collections
{
    /// <summary>
    /// An immutable <see cref="IMultiTree{T}"/> implementation. All mutations except Prune produce new results rather than mutating the original.
    /// </summary>
    public sealed class ImmutableMultiTree<T> : IMultiTree<T>
    {
        /// <summary>
        /// Kept as the array passed to the constructor, not as a copy; Children exposes this same
        /// array.
        /// </summary>
        private readonly IMultiTree<T>[] m_children;

        /// <summary>
        /// Used for this node's own comparisons and handed to every node that this node's edits
        /// create; existing children keep whatever comparer they were built with.
        /// </summary>
        private readonly IEqualityComparer<T> m_comparer;

        /// <summary>
        /// Creates a new <see cref="ImmutableMultiTree{T}"/> with the given value and no children.
        /// </summary>
        public ImmutableMultiTree(T value, IEqualityComparer<T> comparer)
          : this(value, Array.Empty<IMultiTree<T>>(), comparer)
        {
        }

        /// <summary>
        /// Creates a new <see cref="ImmutableMultiTree{T}"/> with the given value and children.
        /// </summary>
        public ImmutableMultiTree(T value, IMultiTree<T>[] children, IEqualityComparer<T> comparer)
        {
            Value = value;
            m_children = children;
            // A null comparer falls back to the type's default equality.
            m_comparer = comparer ?? EqualityComparer<T>.Default;
        }

        /// <inheritdoc />
        public T Value { get; }

        /// <inheritdoc />
        public IEnumerable<T> Values
        {
            // Pre-order depth-first walk using an explicit stack, so deep trees do not recurse.
            // Children are pushed in reverse order, so siblings come out in their original order.
            get
            {
                var stack = new Stack<IMultiTree<T>>();
                IMultiTree<T> current = this;

                while (true)
                {
                    yield return current.Value;

                    // For A[B[D], C], C is pushed first and B last, so the walk yields A, B, D, C.
                    foreach (var child in current.Children.Reverse())
                    {
                        stack.Push(child);
                    }

                    if (stack.Count == 0)
                    {
                        yield break;
                    }

                    current = stack.Pop();
                }
            }
        }

        /// <inheritdoc />
        public bool Contains(T value) => Find(value) != null;

        /// <inheritdoc />
        public IMultiTree<T> Find(T value)
        {
            // When values repeat, the node that comes first in pre-order wins.
            if (m_comparer.Equals(Value, value))
            {
                return this;
            }

            for (int i = 0; i < m_children.Length; i++)
            {
                var result = m_children[i].Find(value);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <inheritdoc />
        public IMultiTree<T> FindParent(T value)
        {
            // Only child values are compared, so a value held only by this node gives null. Each
            // child is tested before its subtree is searched.
            for (int i = 0; i < m_children.Length; i++)
            {
                var child = m_children[i];

                if (m_comparer.Equals(child.Value, value))
                {
                    return this;
                }

                var result = child.FindParent(value);

                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <inheritdoc />
        public IReadOnlyCollection<IMultiTree<T>> Children => m_children;

        /// <inheritdoc />
        public IMultiTree<T> AddAfter(T target, IEnumerable<T> values)
        {
            // The new values become leaf children appended after the existing ones, and only at
            // the first matching node. For example, AddAfter(A, [C, D]) on A[B] gives A[B, C, D].
            if (m_comparer.Equals(Value, target))
            {
                var newChildren = m_children.Concat(values.Select(v => new ImmutableMultiTree<T>(v, m_comparer)));
                return new ImmutableMultiTree<T>(Value, newChildren.ToArray(), m_comparer);
            }

            for (int i = 0; i < m_children.Length; i++)
            {
                var child = m_children[i];
                var newChild = child.AddAfter(target, values);
                // A changed reference means the target was found in this child's subtree, so the
                // search stops and later children are left as they are.
                if (!ReferenceEquals(child, newChild))
                {
                    var newChildren = (IMultiTree<T>[])m_children.Clone();
                    newChildren[i] = newChild;
                    return new ImmutableMultiTree<T>(Value, newChildren, m_comparer);
                }
            }

            return this;
        }

        /// <inheritdoc />
        public IMultiTree<T> InsertBefore(T target, T value)
        {
            // The new value becomes the parent of the matched node. At the root, the result is
            // rooted at the new value: InsertBefore(A, X) on A gives X[A].
            if (m_comparer.Equals(Value, target))
            {
                var newChildren = new IMultiTree<T>[]
                {
                    this
                };
                return new ImmutableMultiTree<T>(value, newChildren, m_comparer);
            }

            for (int i = 0; i < m_children.Length; i++)
            {
                var child = m_children[i];
                var newChild = child.InsertBefore(target, value);
                if (!ReferenceEquals(child, newChild))
                {
                    var newChildren = (IMultiTree<T>[])m_children.Clone();
                    newChildren[i] = newChild;
                    return new ImmutableMultiTree<T>(Value, newChildren, m_comparer);
                }
            }

            return this;
        }

        /// <inheritdoc />
        public IMultiTree<T> InsertAfter(T target, T value)
        {
            if (m_comparer.Equals(Value, target))
            {
                // The new node takes over all the children of the matched node and becomes its
                // only child. For example, InsertAfter(A, X) on A[B, C] gives A[X[B, C]].
                var newChild = new ImmutableMultiTree<T>(value, m_children, m_comparer);
                var newChildren = new IMultiTree<T>[]
                {
                    newChild
                };
                return new ImmutableMultiTree<T>(Value, newChildren, m_comparer);
            }

            for (int i = 0; i < m_children.Length; i++)
            {
                var child = m_children[i];
                var newChild = child.InsertAfter(target, value);
                if (!ReferenceEquals(child, newChild))
                {
                    var newChildren = (IMultiTree<T>[])m_children.Clone();
                    newChildren[i] = newChild;
                    return new ImmutableMultiTree<T>(Value, newChildren, m_comparer);
                }
            }

            return this;
        }

        /// <inheritdoc />
        public IMultiTree<T> Remove(T target)
        {
            // Only children are compared, so the root itself is never removed. The matched node's
            // children are spliced into its place. For example, Remove(A) on R[A[B, C], D] gives
            // R[B, C, D].
            for (int i = 0; i < m_children.Length; i++)
            {
                var child = m_children[i];
                if (m_comparer.Equals(child.Value, target))
                {
                    var remainingChildren = m_children.Take(i).Concat(child.Children).Concat(m_children.Skip(i + 1));
                    var newChildren = remainingChildren.ToArray();
                    return new ImmutableMultiTree<T>(Value, newChildren, m_comparer);
                }

                var newChild = child.Remove(target);
                if (!ReferenceEquals(child, newChild))
                {
                    var newChildren = (IMultiTree<T>[])m_children.Clone();
                    newChildren[i] = newChild;
                    return new ImmutableMultiTree<T>(Value, newChildren, m_comparer);
                }
            }

            return this;
        }

        /// <inheritdoc />
        public IMultiTree<T> Prune(T target)
        {
            for (int i = 0; i < m_children.Length; i++)
            {
                var child = m_children[i];
                if (m_comparer.Equals(child.Value, target))
                {
                    // Unlike Remove, the matched child is dropped together with its whole subtree.
                    // For example, Prune(A) on R[A[B, C], D] gives R[D].
                    var remainingChildren = m_children.Take(i).Concat(m_children.Skip(i + 1));
                    var newChildren = remainingChildren.ToArray();
                    return new ImmutableMultiTree<T>(Value, newChildren, m_comparer);
                }

                var newChild = child.Prune(target);
                if (!ReferenceEquals(child, newChild))
                {
                    var newChildren = (IMultiTree<T>[])m_children.Clone();
                    newChildren[i] = newChild;
                    return new ImmutableMultiTree<T>(Value, newChildren, m_comparer);
                }
            }

            return this;
        }

        /// <inheritdoc />
        public IMultiTree<T> Replace(IDictionary<T, T> replacements)
        {
            bool changed = false;
            // The lookup uses the dictionary's own key equality, not m_comparer. Every node is
            // looked up, so all matches are replaced, not only the first.
            if (!replacements.TryGetValue(Value, out T newValue))
            {
                newValue = Value;
            }
            else
            {
                changed = true;
            }

            // The array is always built, but it is thrown away when neither this value nor any
            // child changed.
            var newChildren = new IMultiTree<T>[m_children.Length];
            for (int i = 0; i < m_children.Length; ++i)
            {
                var child = m_children[i];
                var newChild = child.Replace(replacements);
                if (!ReferenceEquals(child, newChild))
                {
                    changed = true;
                }

                newChildren[i] = newChild;
            }

            if (changed)
            {
                return new ImmutableMultiTree<T>(newValue, newChildren, m_comparer);
            }

            return this;
        }

        /// <inheritdoc />
        public IMultiTree<T> Move(T parent, T target, T source, bool before)
        {
            var newChildren = new List<IMultiTree<T>>(m_children.Length);

            // A node whose value is not the parent only passes the call down. Every node in the
            // tree that matches the parent has its children reordered.
            if (!m_comparer.Equals(Value, parent))
            {
                var changed = false;
                foreach (var child in m_children)
                {
                    var newChild = child.Move(parent, target, source, before);
                    changed |= !ReferenceEquals(child, newChild);
                    newChildren.Add(newChild);
                }

                return changed ? new ImmutableMultiTree<T>(Value, newChildren.ToArray(), m_comparer) : this;
            }

            // The source is filtered out first, then re-added next to the target. If the target is
            // not found among the children, nothing moves. If there is no source child, First
            // throws when the target is reached.
            if (!m_children.Any(c => m_comparer.Equals(c.Value, target)))
            {
                return new ImmutableMultiTree<T>(Value, m_children, m_comparer);
            }

            // The filter is lazy and runs once, in the loop below. SourceNode searches the
            // original children again on each call. For children [A, B, C] with source A and
            // target C, before gives [B, A, C] and after gives [B, C, A].
            var sourceChildren = m_children.Where(t => !m_comparer.Equals(t.Value, source));
            IMultiTree<T> SourceNode() => m_children.First(c => m_comparer.Equals(c.Value, source));

            foreach (var child in sourceChildren)
            {
                // If several children match the target, the first source child is placed next to
                // each of them.
                if (m_comparer.Equals(child.Value, target))
                {
                    if (before)
                    {
                        newChildren.Add(SourceNode());
                        newChildren.Add(child);
                    }
                    else
                    {
                        newChildren.Add(child);
                        newChildren.Add(SourceNode());
                    }
                }
                else
                {
                    newChildren.Add(child);
                }
            }

            return new ImmutableMultiTree<T>(Value, newChildren.ToArray(), m_comparer);
        }
    }
}
