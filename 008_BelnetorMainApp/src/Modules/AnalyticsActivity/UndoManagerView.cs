/*
 * Wraps an IUndoManager as two WPF commands, Undo and Redo, for binding in a view. Each command
 * acts on the first unit the manager lists as undoable or redoable. It is enabled only while the
 * manager reports that it has such units. The manager's stack-change events re-query the matching
 * command's enabled state, so the bindings follow the stacks without polling.
 */
using System;
using ZallaRen.Analytics.Document;
using Prism.Commands;
using System.Linq;
using System.Windows.Input;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    public sealed class UndoManagerView
    {
        private readonly DelegateCommand<object> m_undoCommand;
        private readonly DelegateCommand<object> m_redoCommand;

        public UndoManagerView(IUndoManager undoManager)
        {
            UndoManager = undoManager ?? throw new ArgumentNullException(nameof(undoManager));

            // These subscriptions last for this object's lifetime. Without them the buttons would
            // keep their first enabled state.
            UndoManager.UndoStackChanged += UndoStackChanged;
            UndoManager.RedoStackChanged += RedoStackChanged;

            m_undoCommand = new DelegateCommand<object>(ExecuteUndo, CanExecuteUndo);
            m_redoCommand = new DelegateCommand<object>(ExecuteRodo, CanExecuteRodo);
        }

        public IUndoManager UndoManager { get; }

        public ICommand Undo => m_undoCommand;

        public ICommand Redo => m_redoCommand;

        private void ExecuteUndo(object param)
        {
            // An empty list gives null and the call is skipped, so executing while disabled does
            // nothing.
            var unit = UndoManager.Undoable.FirstOrDefault();
            if (unit != null)
            {
                UndoManager.UndoTo(unit);
            }
        }

        private bool CanExecuteUndo(object param)
        {
            return UndoManager.HasUndoUnits;
        }

        private void ExecuteRodo(object param)
        {
            var unit = UndoManager.Redoable.FirstOrDefault();
            if (unit != null)
            {
                UndoManager.RedoTo(unit);
            }
        }

        private bool CanExecuteRodo(object param)
        {
            return UndoManager.HasRedoUnits;
        }

        private void UndoStackChanged(object sender, EventArgs e)
        {
            m_undoCommand.RaiseCanExecuteChanged();
        }

        private void RedoStackChanged(object sender, EventArgs e)
        {
            m_redoCommand.RaiseCanExecuteChanged();
        }
    }
}
