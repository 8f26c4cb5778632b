/*
 * Base for series editing dialogs that wires OK, Undo and Redo commands to a SeriesViewModel and
 * an IUndoManager. OK is enabled only while the series reports all required data. That flag is
 * computed once in the constructor and recomputed on every PropertyChanged of the series, and each
 * actual change raises CanExecuteChanged on OkCommand. Undo and Redo availability follows the undo
 * manager's UndoStackChanged and RedoStackChanged events. Subclasses supply the OK action and may
 * override SaveState, which by default returns an already completed task.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using ZallaRen.Utilities.Async;

namespace ZallaRen.WpfClient.Modules.SeriesEditor.ViewModels
{
    public abstract class SeriesDialogViewModel<TView> : WindowViewModelBase<TView>
        where TView : IWindowView
    {
        private readonly IUndoManager m_undoManager;
        private bool m_hasAllRequiredData;

        /// <summary>
        /// When configurationName is null, the fallback is the full name of the open generic type,
        /// so every subclass and TView gets the same configuration name.
        /// </summary>
        protected SeriesDialogViewModel(TView view, IUndoManager undoManager, string configurationName, Utilities.IShowHelpTopic showHelp, SeriesViewModel seriesViewModel) : base(view, configurationName ?? typeof(SeriesDialogViewModel<>).FullName, showHelp, null)
        {
            m_undoManager = undoManager;
            Series = seriesViewModel;
            OkCommand = new DelegateCommand<object>(ExecuteOkCommand, CanExecuteOk);
            UndoCommand = new DelegateCommand<object>(ExecuteUndo, CanExecuteUndo);
            RedoCommand = new DelegateCommand<object>(ExecuteRedo, CanExecuteRedo);
            // These subscriptions must exist before the commands are queried, because CanExecute
            // of Undo and Redo is only re-evaluated when these events fire.
            m_undoManager.UndoStackChanged += HandleUndoStackChanged;
            m_undoManager.RedoStackChanged += HandleRedoStackChanged;

            // Without a series, OK stays disabled; otherwise the required-data flag is computed here
            // and then updated by series change events.
            if (Series != null)
            {
                Series.PropertyChanged += SeriesPropertyChanged;
                HasAllRequiredData = Series.HasAllRequiredData();
            }
        }

        protected override bool CanShowHelp => true;

        public virtual Task SaveState()
        {
            return TaskUtilities.CreateCompletedTask<object>(null);
        }

        public DelegateCommand<object> OkCommand { get; }

        protected abstract void ExecuteOkCommand(object commandParameter);

        /// <summary>
        /// Reads the cached field instead of asking the series, so OK changes state only through
        /// the HasAllRequiredData setter.
        /// </summary>
        private bool CanExecuteOk(object arg) => m_hasAllRequiredData;

        public DelegateCommand<object> UndoCommand { get; }

        private bool CanExecuteUndo(object commandParameter) => m_undoManager.Undoable.Any();

        private void ExecuteUndo(object commandParameter)
        {
            // Undoes only the first entry of the Undoable sequence; an empty sequence does
            // nothing, which also guards against the command running while disabled.
            var undo = m_undoManager.Undoable.FirstOrDefault();
            if (undo != null)
                m_undoManager.UndoTo(undo);
        }

        private void HandleUndoStackChanged(object sender, EventArgs e)
        {
            UndoCommand.RaiseCanExecuteChanged();
        }

        public DelegateCommand<object> RedoCommand { get; }

        private void ExecuteRedo(object commandParameter)
        {
            var redo = m_undoManager.Redoable.FirstOrDefault();
            if (redo != null)
                m_undoManager.RedoTo(redo);
        }

        private bool CanExecuteRedo(object commandParameter) => m_undoManager.Redoable.Any();

        private void HandleRedoStackChanged(object sender, EventArgs e)
        {
            RedoCommand.RaiseCanExecuteChanged();
        }

        public SeriesViewModel Series { get; }

        private bool HasAllRequiredData
        {
            get
            {
                return m_hasAllRequiredData;
            }
            set
            {
                // A repeated value is ignored, so OkCommand and bindings are notified only on a
                // real change from false to true or the reverse.
                if (value != m_hasAllRequiredData)
                {
                    m_hasAllRequiredData = value;
                    OkCommand.RaiseCanExecuteChanged();
                    OnPropertyChanged(nameof(HasAllRequiredData));
                }
            }
        }

        private void SeriesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Recomputes on any property change of the series, whatever property name the event
            // carries.
            HasAllRequiredData = Series.HasAllRequiredData();
        }
    }
}
