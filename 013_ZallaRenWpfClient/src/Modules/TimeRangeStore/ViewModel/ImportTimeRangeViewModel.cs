/*
 * Backs the import dialog: the user chooses a directory and an existing time-range file, and Ok or
 * a double-click closes the dialog with a true result once a file is selected. Each change of
 * SelectedFile requeries OkCommand so the button follows that single condition.
 */
using System.ComponentModel;
using ZallaRen.Analytics.TimeRange;
using ZallaRen.Common;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.TimeRangeStore.ViewModel
{
    public sealed class ImportTimeRangeViewModel : TimeRangeViewModelBase
    {
        public ImportTimeRangeViewModel(IDialogView<TimeRangeViewModelBase> view, ITimeRangeRepository timeRangeRepository, ITimeRangeViewState state,
            IShowHelpTopic showHelpTopic, IMessageBoxFacade messageBoxFacade, IErrorSink errorSink, IProgressTrackerController progressTrackerController)
            : base(view, timeRangeRepository, state, showHelpTopic, "importtimerange", messageBoxFacade, errorSink, nameof(ImportTimeRangeViewModel), progressTrackerController)
        {
            View.Model = this;
        }

        protected override bool HasRequiredData()
        {
            // Unlike export, neither a name nor the directory is checked; any selected file is
            // enough.
            return SelectedFile != null;
        }

        protected override void HandleDoubleClick(object commandParameter)
        {
            // A double-click with nothing selected leaves the dialog open.
            if (SelectedFile != null)
            {
                View.Close(true);
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            switch (e.PropertyName)
            {
                case "SelectedFile":
                    // Needed because the RelayCommand does not notice on its own that
                    // HasRequiredData has changed.
                    OkCommand.NotifyCanExecuteChanged();
                    break;
            }
        }
    }
}
