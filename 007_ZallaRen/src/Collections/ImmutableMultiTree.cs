using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Collections
{
    /// <summary>
    /// Defines an immutable multi-way tree.
    /// </summary>
    /// <typeparam name="T">The type of each value within the tree.</typeparam>
    public sealed class ImmutableMultiTree<T> : IMultiTree<T>
    {
        #region Fields
        // Used to contain the collection of children.
        private readonly IMultiTree<T>[] m_children;

        // Used to compare values
        private readonly IEqualityComparer<T> m_comparer;
        #endregion

        #region Constructors
        /// <summary>
        /// Initialise a new instance of the <see cref="ImmutableMultiTree{T}"/> class.
        /// </summary>
        /// <param name="value">The value for this node.</param>
        /// <param name="comparer">The comparer used to compare values.</param>
        public ImmutableMultiTree(T value, IEqualityComparer<T> comparer) :
            this(value, Array.Empty<IMultiTree<T>>(), comparer)
        {
        }

        /// <summary>
        /// Initialise a new instance of the <see cref="ImmutableMultiTree{T}"/> class.
        /// </summary>
        /// <param name="value">The value for this node.</param>
        /// <param name="children">The collection of child nodes.</param>
        /// <param name="comparer">The comparer used to compare values.</param>
        /// <remarks>The children collection is not cloned, and so should not be modified by the caller afterwards.</remarks>
        public ImmutableMultiTree(T value, IMultiTree<T>[] children, IEqualityComparer<T>? comparer)
        {
            // Every update method builds new nodes and never writes to an existing array. This is
            // what keeps the tree immutable and lets unchanged subtrees be shared between
            // versions.
            Value = value;
            m_children = children;
            if (comparer == null)
            {
                // With a null comparer, the default equality for T is used.
                m_comparer = EqualityComparer<T>.Default;
            }
            else
            {
                m_comparer = comparer;
            }
        }
        #endregion

        #region IMultiTree<T>
        /// <summary>
        /// Gets the value for this node.
        /// </summary>
        public T Value { get; }
        #endregion

        #region IMultiTree<T>
        /// <summary>
        /// Gets all values in the tree, using a depth-first enumeration.
        /// </summary>
        public IEnumerable<T> Values
        {
            get
            {
                // This uses an explicit stack instead of recursion, so deep trees cannot overflow
                // the call stack. Because it is a stack, siblings come out in reverse order: for
                // children A, B, C the order is root, C, then C's subtree, B, A.
                Stack<IMultiTree<T>> trees = new Stack<IMultiTree<T>>();
                IMultiTree<T>? tree = this;

                while (true)
                {
                    // yield the value (contained in the tree).
                    yield return tree.Value;

                    // Push the child nodes onto the stack.
                    foreach (var child in tree.Children)
                    {
                        // Children are pushed in forward order, so the last child pops first.
                        trees.Push(child);
                    }

                    // If no more trees then stop.
                    if (trees.Count == 0)
                    {
                        break;
                    }

                    // Pop the next tree off the stack.
                    tree = trees.Pop();
                }
            }
        }
        #endregion

        #region IMultiTree<T>
        /// <summary>
        /// Determine whether a value exists within the tree.
        /// </summary>
        /// <param name="value">The value to find.</param>
        public bool Contains(T value)
        {
            // Matching uses this node's comparer, and child nodes use their own comparer.
            return Find(value) != null;
        }

        /// <summary>
        /// Find the node with the specified value.
        /// </summary>
        /// <param name="value">The value to find.</param>
        /// <returns>The first tree node that may contain the value, or <see langword="null"/> if no tree nodes were found.</returns>
        public IMultiTree<T>? Find(T value)
        {
            // Is this the value?
            if (m_comparer.Equals(Value, value))
            {
                // Search is pre-order, depth-first and left to right, so with duplicate values the
                // first match in that order wins.
                return this;
            }

            // Recurse down trees.
            for (int i = 0; i < m_children.Length; i++)
            {
                var node = m_children[i].Find(value);
                if (node is not null)
                {
                    return node;
                }
            }

            // If we get here then we didn't find it in this trees.
            return null;
        }
        #endregion

        #region IMultiTree<T>
        /// <summary>
        /// Find the parent node of the tree node with the specified value.
        /// </summary>
        /// <param name="value">The value of the node to find the parent of.</param>
        /// <returns>The parent node with the specified value, or <see langword="null"/> if no parent node was found.</returns>
        /// <remarks>
        /// This method only searches for the parent node of a single tree, which may exist at different locations in the overall tree. 
        /// This method will return the first parent node of the first tree node with the specified value.
        /// </remarks>
        public IMultiTree<T>? FindParent(T value)
        {
            // Checkin each child to see if it is the trees we are looking for.
            for (int i = 0; i < m_children.Length; i++)
            {
                // The root itself is never a match, because only children are compared. Looking up
                // the root's value returns null.
                var child = m_children[i];

                // Is the child the trees.
                if (m_comparer.Equals(child.Value, value))
                {
                    // Returns this tree, as it is the parent.
                    return this;
                }

                // Look for the parent within the child.
                var found = child.FindParent(value);
                if (found is not null)
                {
                    return found;
                }
            }

            // If we cannot find it in this node or its children then return null.
            return null;
        }
        #endregion

        #region IMultiTree<T>
        /// <summary>
        /// Gets the child nodes.
        /// </summary>
        public IReadOnlyCollection<IMultiTree<T>> Children
        {
            get
            {
                // The array itself is returned, typed as read-only. It is shared with any newer
                // trees built from this one.
                return m_children;
            }
        }
        #endregion

        #region IMultiTree<T>
        /// <summary>
        /// Add the values specified to a node, after a specified target.
        /// </summary>
        /// <param name="target">The target value that the values are to be inserted after.</param>
        /// <param name="values">The values to add.</param>
        /// <returns>The updated tree including the new values.</returns>
        public IMultiTree<T> AddAfter(T target, IEnumerable<T> values)
        {
            // If the trees matches the target then append the new child nodes.
            if (m_comparer.Equals(Value, target))
            {
                // Appending happens only at the first node matching the target, found depth-first.
                // An empty values sequence still builds a new node, so the tree counts as changed.
                var children = m_children.Concat(values.Select(v => (IMultiTree<T>)new ImmutableMultiTree<T>(v, m_comparer)));
                return new ImmutableMultiTree<T>(Value, children.ToArray(), m_comparer);
            }

            // Loop through each child to see if it can be updated.
            for (int i = 0; i < m_children.Length; i++)
            {
                var child = m_children[i];

                var newchild = child.AddAfter(target, values);

                // A different reference signals that the subtree changed. Only the first changed
                // child is replaced, so at most one matching node is updated.
                if (!ReferenceEquals(child, newchild))
                {
                    // The array is cloned because m_children may be shared with other trees.
                    // Editing it in place would change them too.
                    var children = (IMultiTree<T>[])m_children.Clone();
                    children[i] = newchild;

                    return new ImmutableMultiTree<T>(Value, children, m_comparer);
                }
            }

            // If we cannot find it in this node or its children then return unchanged.
            return this;
        }
        #endregion

        #region IMultiTree<T>
        /// <summary>
        /// Insert a value before another value.
        /// </summary>
        /// <param name="target">The value to insert before.</param>
        /// <param name="value">The value to insert.</param>
        /// <returns>The updated tree including the inserted value.</returns>
        public IMultiTree<T> InsertBefore(T target, T value)
        {
            // If the trees matches the target then insert it before.
            if (m_comparer.Equals(Value, target))
            {
                // The new value becomes the parent of the target node and takes its position. It
                // is not added as a sibling.
                var children = new IMultiTree<T>[] { this };
                return new ImmutableMultiTree<T>(value, children, m_comparer);
            }

            // Loop through each child to see if it can be updated.
            for (int i = 0; i < m_children.Length; i++)
            {
                var child = m_children[i];

                var newchild = child.InsertBefore(target, value);

                if (!ReferenceEquals(child, newchild))
                {
                    var children = (IMultiTree<T>[])m_children.Clone();
                    children[i] = newchild;

                    return new ImmutableMultiTree<T>(Value, children, m_comparer);
                }
            }

            // If we cannot find it in this node or its children then return unchanged.
            return this;
        }
        #endregion

        #region IMultiTree<T>
        /// <summary>
        /// Insert a value after another value.
        /// </summary>
        /// <param name="target">The value to insert after.</param>
        /// <param name="value">The value to insert.</param>
        /// <returns>The updated tree including the inserted value.</returns>
        public IMultiTree<T> InsertAfter(T target, T value)
        {
            // If the trees matches the target then insert it after.
            if (m_comparer.Equals(Value, target))
            {
                // The new node takes over the target's children, and the target then has it as its
                // only child. For example, target T with children [A, B] becomes T → new → [A, B].
                ImmutableMultiTree<T> newsibling = new ImmutableMultiTree<T>(value, m_children, m_comparer);
                var children = new IMultiTree<T>[] { newsibling };
                return new ImmutableMultiTree<T>(Value, children, m_comparer);
            }

            // Loop through each child to see if it can be updated.
            for (int i = 0; i < m_children.Length; i++)
            {
                var child = m_children[i];

                var newchild = child.InsertAfter(target, value);

                if (!ReferenceEquals(child, newchild))
                {
                    var children = (IMultiTree<T>[])m_children.Clone();
                    children[i] = newchild;

                    return new ImmutableMultiTree<T>(Value, children, m_comparer);
                }
            }

            // If we cannot find it in this node or its children then return unchanged.
            return this;
        }
        #endregion

        #region IMultiTree<T>
        /// <summary>
        /// Remove a target value from the tree, promoting its children.
        /// </summary>
        /// <param name="target">The target to remove.</param>
        /// <returns>The updated tree.</returns>
        public IMultiTree<T> Remove(T target)
        {
            // Loop through each child to see if it can be updated.
            for (int i = 0; i < m_children.Length; i++)
            {
                var child = m_children[i];

                // The matched child's children are spliced in at its position. For example, [A, X,
                // B] with X → [Y, Z] becomes [A, Y, Z, B]. The root itself cannot be removed.
                if (m_comparer.Equals(child.Value, target))
                {
                    // Remove the child, but any grandchildren should be promoted to children.
                    var newchildren = m_children.Take(i).Concat(child.Children).Concat(m_children.Skip(i + 1));
                    return new ImmutableMultiTree<T>(Value, newchildren.ToArray(), m_comparer);
                }

                var newchild = child.Remove(target);

                if (!ReferenceEquals(child, newchild))
                {
                    var children = (IMultiTree<T>[])m_children.Clone();
                    children[i] = newchild;

                    return new ImmutableMultiTree<T>(Value, children, m_comparer);
                }
            }

            // If we cannot find it in this node or its children then return unchanged.
            return this;
        }
        #endregion

        #region IMultiTree<T>
        /// <summary>
        /// Prune a target value and any children from the tree.
        /// </summary>
        /// <param name="target">The target to remove.</param>
        /// <returns>The updated tree.</returns>
        public IMultiTree<T> Prune(T target)
        {
            // Loop through each child to see if it can be updated.
            for (int i = 0; i < m_children.Length; i++)
            {
                var child = m_children[i];

                // The whole subtree is dropped. As with Remove, the root cannot be pruned, and
                // only the first match is removed.
                if (m_comparer.Equals(child.Value, target))
                {
                    // Remove the child, and all its kids.
                    var newchildren = m_children.Take(i).Concat(m_children.Skip(i + 1));
                    return new ImmutableMultiTree<T>(Value, newchildren.ToArray(), m_comparer);
                }

                var newchild = child.Prune(target);

                if (!ReferenceEquals(child, newchild))
                {
                    var children = (IMultiTree<T>[])m_children.Clone();
                    children[i] = newchild;

                    return new ImmutableMultiTree<T>(Value, children, m_comparer);
                }
            }

            // If we cannot find it in this node or its children then return unchanged.
            return this;
        }
        #endregion

        #region IMultiTree<T>
        /// <summary>
        /// Replaces values.
        /// </summary>
        /// <param name="replacements">A collection of replacements</param>
        /// <returns>The updated tree.</returns>
        public IMultiTree<T> Replace(IDictionary<T, T> replacements)
        {
            // Every node is visited, unlike the other updates, so all matches are replaced.
            // Lookups use the dictionary's own comparer, not m_comparer.
            bool changed = false;

            T value;
            // With a non-nullable T this line is safe. If Value is null, Dictionary throws
            // ArgumentNullException.
            if (replacements.TryGetValue(Value, out value))
            {
                changed = true;
            }
            else
            {
                value = Value;
            }

            var children = new IMultiTree<T>[m_children.Length];
            for (int i = 0; i < m_children.Length; i++)
            {
                var child = m_children[i];

                var newchild = child.Replace(replacements);

                if (!ReferenceEquals(child, newchild))
                {
                    changed = true;
                }

                children[i] = newchild;
            }

            // Unchanged subtrees keep their original instances, so callers can detect no-op
            // replacements by reference.
            if (changed)
            {
                return new ImmutableMultiTree<T>(value, children, m_comparer);
            }

            return this;
        }
        #endregion

        #region IMultiTree<T>
        /// <summary>
        /// Move a value with the tree before or after a specified target.
        /// </summary>
        /// <param name="parent">The parent of the target child.</param>
        /// <param name="target">The sibling to move relative to.</param>
        /// <param name="source">The source to move.</param>
        /// <param name="before"><see langword="true"/> to move before; otherwise, <see langword="false"/> to move after.</param>
        /// <returns>The updated tree.</returns>
        public IMultiTree<T> Move(T parent, T target, T source, bool before)
        {
            // This only applies at the first node whose value equals parent. Deeper nodes with the
            // same value are not visited once this node matches.
            var children = new List<IMultiTree<T>>(m_children.Length);

            // If the trees is not the parent then move through each child.
            if (!m_comparer.Equals(Value, parent))
            {
                var changed = false;

                foreach (var child in m_children)
                {
                    var c = child.Move(parent, target, source, before);
                    changed |= !ReferenceEquals(child, c);
                    children.Add(c);
                }

                // If no node matches parent, every level returns this, and the caller gets the
                // same instance back.
                if (!changed)
                {
                    return this;
                }

                return new ImmutableMultiTree<T>(Value, children.ToArray(), m_comparer);
            }

            // The source is removed first and put back next to the target, so the sibling count
            // stays the same. If source equals target, the target is skipped and the source is
            // dropped, so the source is lost. A missing source throws from First, but only when
            // the target is present.
            if (!m_children.Any(t => m_comparer.Equals(t.Value, target)))
            {
                return new ImmutableMultiTree<T>(Value, m_children, m_comparer);
            }

            foreach (var c in this.m_children.Where(t => !m_comparer.Equals(t.Value, source)))
            {
                if (m_comparer.Equals(c.Value, target))
                {
                    // Find the source.
                    var s = this.m_children.First(t => m_comparer.Equals(t.Value, source));

                    if (before)
                    {
                        children.Add(s);
                        children.Add(c);
                    }
                    else
                    {
                        children.Add(c);
                        children.Add(s);
                    }
                }
                else
                {
                    children.Add(c);
                }
            }

            // A new node is always built at the parent, even when nothing moved, so callers cannot
            // use reference equality to detect a no-op here.
            return new ImmutableMultiTree<T>(Value, children.ToArray(), m_comparer);
        }
        #endregion
    }
}
