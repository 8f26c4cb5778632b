namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// A single reversible change recorded by the undo manager.
    /// </summary>
    public interface IUndoUnit
    {
        /// <summary>
        /// Execute undo change.
        /// </summary>
        void Execute(IUndoManager undoManager);

        /// <summary>
        /// Gets the undo description.
        /// </summary>
        /// <value>The undo description.</value>
        string Description { get; }

        /// <summary>
        /// Executed when the undo unit is added into an undo group 
        /// to store the asynchronous changes between the moment it was 
        /// created and when it was added.
        /// </summary>
        /// <remarks>
        /// A typical example is to store the current selection
        /// so the undo unit implementation can restore the selection when 
        /// it is undone.
        /// </remarks>
        void OnNextAdd();
    }

    /// <summary>
    /// An undo group unit is a container of one or more undo units, whether
    /// they are undo groups or undo units. It is possible to create new 
    /// undo groups to aggregate units or groups.
    /// </summary>
    public interface IUndoGroupUnit : IUndoUnit
    {
        /// <summary>
        /// Opens a nested group; it must later be passed to Close.
        /// </summary>
        IUndoGroupUnit CreateNewGroup(string description);

        /// <summary>
        /// Adds a unit to this group.
        /// </summary>
        void Add(IUndoUnit undoUnit);

        /// <summary>
        /// With commit false, the group's changes are discarded instead of being kept as one undo
        /// step.
        /// </summary>
        void Close(IUndoGroupUnit undoGroup, bool commit);

        /// <summary>
        /// An empty group records no change.
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// Returns the unit that was added last.
        /// </summary>
        IUndoUnit GetLastAddedUndoUnit();
    }
}
