using System;
using System.Collections.Generic;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// An undo manager is a special kind of undo group unit that acts as the 
    /// container for all other undo unit, as well as being able to undo 
    /// and redo the last unit or group.
    /// </summary>
    public interface IUndoManager : IUndoGroupUnit, IUndoUnit
    {
        /// <summary>
        /// The undo tree map.
        /// </summary>
        IEnumerable<IUndoUnit> Undoable { get; }

        /// <summary>
        /// The redo tree map.
        /// </summary>
        IEnumerable<IUndoUnit> Redoable { get; }

        /// <summary>
        /// Undo to the specified undo unit or group.
        /// </summary>
        /// <param name="unit">The specified undo unit.</param>
        void UndoTo(IUndoUnit unit);

        /// <summary>
        /// Redo to the specified redo or undo unit or group.
        /// </summary>
        /// <param name="unit">The specified redo or undo unit.</param>
        void RedoTo(IUndoUnit unit);

        /// <summary>
        /// Revoke all undo unit to the specified undo unit or group.
        /// </summary>
        /// <param name="unit">The specified undo unit.</param>
        void RollbackTo(IUndoUnit unit);

        /// <summary>
        /// Clear all.
        /// </summary>
        void Clear();

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IUndoManager"/> is enabled.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IUndoManager"/> has undo units.
        /// </summary>
        bool HasUndoUnits { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IUndoManager"/> has redo units.
        /// </summary>
        bool HasRedoUnits { get; }
        
        /// <summary>
        /// Text for the next undo step, for example to label a menu item.
        /// </summary>
        string NextUndoDescription { get; }

        /// <summary>
        /// Text for the next redo step.
        /// </summary>
        string NextRedoDescription { get; }

        /// <summary>
        /// Undo redo done event.
        /// </summary>
        event EventHandler UndoRedoDone;

        /// <summary>
        /// Undo stack changed done event.
        /// </summary>
        event EventHandler UndoStackChanged;

        /// <summary>
        /// Redo stack changed done event.
        /// </summary>
        event EventHandler RedoStackChanged;

        /// <summary>
        /// Error occured event.
        /// </summary>
        event EventHandler<ExceptionEventArgs> ErrorOccurred;
    }
}
