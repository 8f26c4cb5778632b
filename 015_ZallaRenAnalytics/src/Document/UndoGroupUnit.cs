using System;
using System.Collections.Generic;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// A concrete group of undo units.
    /// </summary>
    public sealed class UndoGroupUnit : IUndoGroupUnit
    {
        private readonly string m_description;
        /// <summary>
        /// The newest unit is at the head; Execute walks from head to tail, newest first.
        /// </summary>
        private readonly LinkedList<IUndoUnit> m_undoStack = new LinkedList<IUndoUnit>();
        /// <summary>
        /// An open child group; while it is set, adds, closes and new groups are forwarded down to
        /// it.
        /// </summary>
        private IUndoGroupUnit m_parentGroup;

        /// <summary>
        /// Makes a group.
        /// </summary>
        /// <param name="description">The description of the group.</param>
        public UndoGroupUnit(string description)
        {
            m_description = description;
        }

        #region IUndoGroupUnit Members

        /// <summary>
        /// Creates a new undo group.
        /// </summary>
        /// <param name="description">The description the group should show in the UI.</param>
        /// <returns></returns>
        IUndoGroupUnit IUndoGroupUnit.CreateNewGroup(string description)
        {
            // Only one open group per level: a nested request is pushed down to the innermost open
            // group.
            if (m_parentGroup != null)
                return m_parentGroup.CreateNewGroup(description);
            else
            {
                m_parentGroup = new UndoGroupUnit(description);

                return m_parentGroup;
            }
        }

        /// <summary>
        /// Adds an undo unit.
        /// </summary>
        /// <param name="undoUnit">The undo unit to add.</param>
        void IUndoGroupUnit.Add(IUndoUnit undoUnit)
        {
            if (undoUnit == null) throw new ArgumentNullException("undoUnit");

            DoAdd(undoUnit);
        }

        /// <summary>
        /// Closes an undo group.
        /// </summary>
        /// <param name="parentUnit">The undo group unit to close.</param>
        /// <param name="commit">Determines whether the close commits or not.</param>
        void IUndoGroupUnit.Close(IUndoGroupUnit parentUnit, bool commit)
        {
            if (parentUnit == null) throw new ArgumentNullException("parentUnit");

            // Matching by reference: when this is not the open child, the close is forwarded,
            // which throws on null if no child is open.
            if (m_parentGroup == parentUnit)
            {
                m_parentGroup = null;

                // An empty group or one that is not committed is dropped, so it never becomes an
                // undo step.
                if (commit && !parentUnit.IsEmpty)
                    DoAdd(parentUnit);
            }
            else
                m_parentGroup.Close(parentUnit, commit);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
        bool IUndoGroupUnit.IsEmpty
        {
            get
            {
                if (m_undoStack.Count > 0)
                    return false;
                // Counts as empty only if nothing was added here and any open child group is empty
                // too.
                return m_parentGroup == null || m_parentGroup.IsEmpty;
            }
        }

        /// <summary>
        /// Gets the last added undo unit.
        /// </summary>
        /// <returns></returns>
        IUndoUnit IUndoGroupUnit.GetLastAddedUndoUnit()
        {
            if (m_undoStack.Count == 0 && m_parentGroup == null)
                return null;

            // An open child group holds the most recent additions, so it is asked first.
            if (m_parentGroup != null)
                return m_parentGroup.GetLastAddedUndoUnit();

            // Descends into a nested group so the caller gets the innermost leaf unit instead of
            // the group itself.
            var group = m_undoStack.First.Value as IUndoGroupUnit;
            if (group != null)
                return group.GetLastAddedUndoUnit();

            return m_undoStack.First.Value;
        }

        #endregion

        #region IUndoUnit Members

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <param name="undoManager">The undo manager that executed us.</param>
        void IUndoUnit.Execute(IUndoManager undoManager)
        {
            // Replaying the units inside a new manager group makes the inverse actions they record
            // become one step again.
            var group = undoManager.CreateNewGroup(m_description);
            foreach (var unit in m_undoStack)
            {
                try
                {
                    // Each unit may add inverse units to the manager; these go into the group
                    // opened above.
                    unit.Execute(undoManager);
                }
                catch (Exception)
                {
                    // The partial group is committed first so RollbackTo can find it on the stack
                    // and reverse what has already run.
                    undoManager.Close(group, true);
                    undoManager.RollbackTo(group);
                    throw;
                }
            }
            undoManager.Close(group, true);
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        string IUndoUnit.Description
        {
            get
            {
                // With no description of its own, the group uses the description of its most
                // recent unit.
                if (string.IsNullOrEmpty(m_description) && m_undoStack.Count > 0)
                    return System.Linq.Enumerable.First(m_undoStack).Description;

                return m_description;
            }
        }

        /// <summary>
        /// Called when [next add].
        /// </summary>
        void IUndoUnit.OnNextAdd()
        {
        }

        #endregion

        private void DoAdd(IUndoUnit undoUnit)
        {
            if (m_parentGroup != null)
            {
                m_parentGroup.Add(undoUnit);
                return;
            }

            // The previous head is remembered so it can be told a new unit arrived after it.
            var previousUndo = m_undoStack.Count > 0 ? System.Linq.Enumerable.First(m_undoStack) : null;
            m_undoStack.AddFirst(undoUnit);

            if (previousUndo == null)
                return;

            // OnNextAdd is called only after the new unit is in place; nothing is called on an
            // empty stack.
            previousUndo.OnNextAdd();
        }
    }
}
