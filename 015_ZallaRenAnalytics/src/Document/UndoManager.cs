using System;
using System.Collections.Generic;
using System.Globalization;
using ZallaRen.Common;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Manages undo and redo actions.
    /// </summary>
    public sealed class UndoManager : IUndoManager
    {
        /// <summary>
        /// Both stacks keep the newest unit at the head; undo and redo take from the head.
        /// </summary>
        private readonly LinkedList<IUndoUnit> m_undoStack = new LinkedList<IUndoUnit>();
        private readonly LinkedList<IUndoUnit> m_redoStack = new LinkedList<IUndoUnit>();
        /// <summary>
        /// Decides which stack a newly added unit goes to: Normal and Redoing go to undo, Undoing
        /// goes to redo.
        /// </summary>
        private UndoState m_state;
        private IUndoGroupUnit m_parentGroup;
        /// <summary>
        /// Applies only to the undo stack; the redo stack has no limit.
        /// </summary>
        private int m_maxDepth;
        private bool m_enabled = true;

        /// <summary>
        /// Initializes an undo manager.
        /// </summary>
        public UndoManager()
        {
            // Default of 50 undo steps.
            m_maxDepth = 50;
        }

        private enum UndoState
        {
            Normal,
            Undoing,
            Redoing 
        }

        /// <summary>
        /// Gets or sets the maximum depth (undo points).
        /// </summary>
        /// <value>The maximum depth that can be undone / redone.</value>
        public int MaxDepth
        {
            get { return m_maxDepth; }
            set
            {
                // Zero or less is rejected; lowering the limit trims the oldest undo units at
                // once.
                if (value <= 0) throw new ArgumentOutOfRangeException("value");
                m_maxDepth = value;
                EnforceUndoMaxLength();
            }
        }

        #region IUndoManager Members

        /// <summary>
        /// Gets the undo stack.
        /// </summary>
        /// <value>The undo stack.</value>
        IEnumerable<IUndoUnit> IUndoManager.Undoable
        {
            get { return m_undoStack; }
        }

        /// <summary>
        /// Gets the redo stack.
        /// </summary>
        /// <value>The redo stack.</value>
        IEnumerable<IUndoUnit> IUndoManager.Redoable
        {
            get { return m_redoStack; }
        }

        /// <summary>
        /// Undoes to a specified undo unit.
        /// </summary>
        /// <param name="undoUnit">The undo unit undo until.</param>
        void IUndoManager.UndoTo(IUndoUnit undoUnit)
        {
            DoUndoTo(undoUnit);
        }

        /// <summary>
        /// Redoes the specified undo unit.
        /// </summary>
        /// <param name="undoUnit">The undo unit redo until.</param>
        void IUndoManager.RedoTo(IUndoUnit undoUnit)
        {
            DoRedoTo(undoUnit);
        }

        /// <summary>
        /// Rollbacks (Undo / Redo) to the specified undo unit.
        /// </summary>
        /// <param name="undoUnit">The undo unit rollback to.</param>
        void IUndoManager.RollbackTo(IUndoUnit undoUnit)
        {
            // A rollback that happens while redoing must go through the redo path, otherwise
            // the rollback is run in the context of UndoState.Undoing.
            if (m_state == UndoState.Redoing)
                DoRedoTo(undoUnit);
            else
                DoUndoTo(undoUnit);
        }

        /// <summary>
        /// Also drops any open group, so a group still being recorded is discarded.
        /// </summary>
        void IUndoManager.Clear()
        {
            DoClear();
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IUndoManager"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        bool IUndoManager.Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        /// <summary>
        /// Gets true if undoable items are available.
        /// </summary>
        bool IUndoManager.HasUndoUnits
        {
            get { return m_undoStack.Count > 0; }
        }

        /// <summary>
        /// Gets true if redoable items are available.
        /// </summary>
        bool IUndoManager.HasRedoUnits
        {
            get { return m_redoStack.Count > 0; }
        }

        /// <summary>
        /// Gets the description of the next undo unit.
        /// </summary>
        string IUndoManager.NextUndoDescription
        {
            get
            {
                if (m_undoStack.Count == 0)
                    return null;

                var firstUndo = System.Linq.Enumerable.First(m_undoStack);
                return firstUndo.Description;
            }
        }

        /// <summary>
        /// Gets the description of the next redo unit.
        /// </summary>
        string IUndoManager.NextRedoDescription
        {
            get
            {
                if (m_redoStack.Count == 0) 
                    return null;

                var firstRedo = System.Linq.Enumerable.First(m_redoStack);
                return firstRedo.Description;
            }
        }

        /// <summary>
        /// Occurs when an undo or redo is (at least partially) done.
        /// </summary>
        public event EventHandler UndoRedoDone;

        /// <summary>
        /// Occurs when the undo stack has been changed.
        /// </summary>
        public event EventHandler UndoStackChanged;

        /// <summary>
        /// Occurs when the redo stack has been changed.
        /// </summary>
        public event EventHandler RedoStackChanged;

        /// <summary>
        /// During undo / redo when <see cref="IUndoUnit.Execute"/> throws an error, this event is fired.
        /// An undo manager will not stop undoing / redoing.
        /// </summary>
        public event EventHandler<ExceptionEventArgs> ErrorOccurred; 
        #endregion

        #region IUndoGroupUnit Members

        /// <summary>
        /// Creates a new undo group.
        /// </summary>
        /// <param name="description">The description the group should show in the UI.</param>
        /// <returns>A group.</returns>
        IUndoGroupUnit IUndoGroupUnit.CreateNewGroup(string description)
        {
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

            if (m_parentGroup == parentUnit)
            {
                m_parentGroup = null;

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
                return m_parentGroup == null || m_parentGroup.IsEmpty;
            }
        }

        /// <summary>
        /// Gets the last added undo unit.
        /// </summary>
        /// <returns>An undo unit.</returns>
        IUndoUnit IUndoGroupUnit.GetLastAddedUndoUnit()
        {
            // While redoing, null is returned, so a unit being re-executed is not merged with the
            // one before it.
            if (m_state == UndoState.Redoing || (m_undoStack.Count == 0 && m_parentGroup == null))
                return null;

            if (m_parentGroup != null)
                return m_parentGroup.GetLastAddedUndoUnit();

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
        void IUndoUnit.Execute(IUndoManager undoManager)
        {
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        string IUndoUnit.Description
        {
            // The manager as a unit has an empty description and does nothing when executed.
            get { return string.Empty; }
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
            // While a group is open, adds go into the group and the enabled check and stack logic
            // apply only when it is closed.
            if (m_parentGroup != null)
            {
                m_parentGroup.Add(undoUnit);
                return;
            }

            // With undo disabled, top-level units are dropped, though open groups still collect
            // theirs.
            if (!m_enabled) return;

            // Optimize undo chain for concatenating similar items
            IUndoUnit previousUndo = null;
            switch (m_state)
            {
                case UndoState.Normal:
                    // A new user action makes the redo history invalid, so it is discarded.
                    if (m_redoStack.Count > 0)
                    {
                        m_redoStack.Clear();
                        OnRedoStackChanged();
                    }

                    // Optimize undo chain for concatenating similar items
                    if (m_undoStack.Count > 0)
                        previousUndo = System.Linq.Enumerable.First(m_undoStack);

                    m_undoStack.AddFirst(undoUnit);
                    // The limit is applied only here, after a normal add, and cuts from the tail
                    // (the oldest units).
                    EnforceUndoMaxLength();
                    OnUndoStackChanged();
                    break;
                // Inverse units recorded while undoing become redo units; no change event is
                // raised here, since DoUndoTo raises it by comparing counts.
                case UndoState.Undoing:
                    // Optimize undo chain for concatenating similar items
                    if (m_redoStack.Count > 0)
                        previousUndo = System.Linq.Enumerable.First(m_redoStack);

                    m_redoStack.AddFirst(undoUnit);
                    break;
                // Units recorded while redoing go back onto the undo stack without clearing redo
                // and without enforcing MaxDepth.
                case UndoState.Redoing:
                    // Optimize undo chain for concatenating similar items
                    if (m_undoStack.Count > 0)
                        previousUndo = System.Linq.Enumerable.First(m_undoStack);

                    m_undoStack.AddFirst(undoUnit);
                    break;
                default:
                    throw new InvalidOperationException("Unknown state");
            }

            if (previousUndo == null) return;

            previousUndo.OnNextAdd();
        }

        /// <summary>
        /// Does an undo (including re-undos) to a specified undo unit. Specify null to undo all.
        /// </summary>
        private void DoUndoTo(IUndoUnit undoUnit)
        {
            // Counts are taken before and after so change events fire only for the stacks that
            // actually changed.
            int undoCount = m_undoStack.Count;
            int redoCount = m_redoStack.Count;
            DoHelper(undoUnit, m_undoStack, m_redoStack, UndoState.Undoing, UndoState.Redoing, true);
            OnUndoRedoDone();
            if (undoCount != m_undoStack.Count) OnUndoStackChanged();
            if (redoCount != m_redoStack.Count) OnRedoStackChanged();
        }

        /// <summary>
        /// Does a redo (including re-redos) to a specified undo unit. Specify null to redo all.
        /// </summary>
        private void DoRedoTo(IUndoUnit undoUnit)
        {
            int undoCount = m_undoStack.Count;
            int redoCount = m_redoStack.Count;
            DoHelper(undoUnit, m_redoStack, m_undoStack, UndoState.Redoing, UndoState.Undoing, true);
            OnUndoRedoDone();
            if (undoCount != m_undoStack.Count) OnUndoStackChanged();
            if (redoCount != m_redoStack.Count) OnRedoStackChanged();
        }

        /// <summary>
        /// The open group is dropped before clearing, and events fire only for stacks that were not
        /// already empty.
        /// </summary>
        private void DoClear()
        {
            m_parentGroup = null;
            int undoCount = m_undoStack.Count;
            int redoCount = m_redoStack.Count;
            m_redoStack.Clear();
            m_undoStack.Clear();

            if (undoCount > 0) OnUndoStackChanged();
            if (redoCount > 0) OnRedoStackChanged();
        }

        private void OnErrorOccurred(Exception error)
        {
            var handler = ErrorOccurred;
            if (handler != null) handler(this, new ExceptionEventArgs(error));
        }

        private void OnUndoRedoDone()
        {
            var handler = UndoRedoDone;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void OnUndoStackChanged()
        {
            var handler = UndoStackChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void OnRedoStackChanged()
        {
            var handler = RedoStackChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// doStack is the stack being consumed, undoStack the one receiving inverse units.
        /// handleErrors is false only on the recursive rollback, so a failure inside the rollback
        /// stops it.
        /// </summary>
        private void DoHelper(IUndoUnit untilUnit, LinkedList<IUndoUnit> doStack, LinkedList<IUndoUnit> undoStack, UndoState doState, UndoState undoState, bool handleErrors)
        {
            if (doStack == null)
            {
                throw new ArgumentNullException("doStack");
            }

            if (undoStack == null)
            {
                throw new ArgumentNullException("undoStack");
            }

            // Re-entry is refused: an undo or redo started from inside a unit's Execute throws.
            if (m_state != UndoState.Normal)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unexpected undo state: {0}", m_state));
            }

            // The target must be on the stack being consumed; null means only the head unit.
            if (untilUnit != null)
            {
                if (!doStack.Contains(untilUnit))
                {
                    throw new ArgumentException("UndoUnit not found.", "untilUnit");
                }
            }
            else
                untilUnit = doStack.First.Value;

            m_state = doState;
            try
            {
                while (doStack.Count > 0)
                {
                    IUndoUnit undoUnit = doStack.First.Value;
                    // The unit is removed before it runs, so a unit that fails is not retried and
                    // is not put back.
                    doStack.RemoveFirst();
                    // Inverse units added during Execute raise the count above this value; the
                    // difference shows what to roll back after a failure.
                    int count = undoStack.Count;
                    try
                    {
                        undoUnit.Execute(this);
                    }
                    catch (Exception exception)
                    {
                        if (!handleErrors) throw;
                        // Errors are reported and the loop goes on with the next unit, as
                        // ErrorOccurred describes.
                        OnErrorOccurred(exception);

                        // If undoUnit.Execute calls one or more CreateNewGroup and Close,
                        // the count (m_undoStack or m_redoStack) wont match. In that case
                        // the other stack should be trimmed / rollbacked.
                        if (undoStack.Count > count)
                        {
                            // The recursive call requires Normal state; it undoes the partial
                            // inverse units, newest first, down to the oldest of them, which moves them
                            // back onto this stack.
                            m_state = UndoState.Normal;
                            DoHelper(System.Linq.Enumerable.ElementAt(undoStack, undoStack.Count - count - 1), undoStack, doStack, undoState, doState, false);
                            m_state = doState;
                        }
                    }
                    // Checked after executing, so the target unit itself is included. Example: a
                    // stack of A,B,C with target B runs A and then B.
                    if (ReferenceEquals(undoUnit, untilUnit))
                    {
                        break;
                    }
                }
            }
            finally
            {
                // The state is restored even when an exception escapes, so later undo and redo are
                // not blocked.
                m_state = UndoState.Normal;
            }
        }

        private void EnforceUndoMaxLength()
        {
            while (m_undoStack.Count > m_maxDepth)
            {
                m_undoStack.RemoveLast();
            }
        }
    }
}
