/*
 * Backs the export dialog: the user picks a writable directory and types a name, and the dialog
 * closes with a true result. Picking an existing file copies its name into ExportName, and changes
 * to the name or directory requery OkCommand so the button follows HasRequiredData.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using CommunityToolkit.Mvvm.Input;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Analytics.TimeRange;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.TimeRangeStore.ViewModel
{
    public sealed class ExportTimeRangeViewModel : TimeRangeViewModelBase, IDataErrorInfo
    {
        public ExportTimeRangeViewModel(IDialogView<TimeRangeViewModelBase> view, ITimeRangeRepository timeRangeRepository, ITimeRangeViewState state,
            IShowHelpTopic showHelpTopic, IMessageBoxFacade messageBoxFacade, IErrorSink errorSink, IProgressTrackerController progressTrackerController)
            : base(view, timeRangeRepository, state, showHelpTopic, "exporttimerange", messageBoxFacade, errorSink, nameof(ExportTimeRangeViewModel), progressTrackerController)
        {
            View.Model = this;
        }

        /// <summary>
        /// Keeps only directories whose IsReadOnly is false, lazily through yield, so the export
        /// dialog offers no target it cannot write to. The base class runs this once in Initialize
        /// while building the directory list.
        /// </summary>
        protected override IEnumerable<IDirectoryItem> FilterDirectories(IEnumerable<IDirectoryItem> allDirectories)
        {
            foreach (var directory in allDirectories)
            {
                if (!directory.IsReadOnly)
                {
                    yield return directory;
                }
            }
        }

        protected override bool HasRequiredData()
        {
            // The indexer returns an empty string when ExportName passes validation, so Ok is
            // enabled only for a valid name together with a chosen directory.
            return string.IsNullOrEmpty(this["ExportName"]) && SelectedDirectory != null;
        }

        private string m_exportName;

        public string ExportName
        {
            get
            {
                return m_exportName;
            }
            set
            {
                if (value != m_exportName)
                {
                    m_exportName = value;
                    OnPropertyChanged(nameof(ExportName));
                    // Requerying here makes the Ok button react while the user types, since a
                    // RelayCommand does not re-evaluate its CanExecute method by itself.
                    OkCommand.NotifyCanExecuteChanged();
                }
            }
        }

        public string FileName
        {
            get
            {
                // Adds DefaultExtension (".mbtr") through AppendIfNotEndingWith, so the resulting
                // name carries the time-range extension even when the user leaves it off.
                return ExportName.AppendIfNotEndingWith(DefaultExtension);
            }
        }

        protected override void HandleDoubleClick(object commandParameter)
        {
            // Only a null name blocks closing here; an empty or invalid name still closes the
            // dialog with a true result.
            if (ExportName == null)
            {
                return;
            }

            View.Close(true);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            switch (e.PropertyName)
            {
                case "SelectedFile":
                    // Selecting an existing file pre-fills its name so it can be overwritten. The
                    // base class sets SelectedFile to null after every directory change, which
                    // therefore also clears ExportName.
                    if (SelectedFile == null)
                    {
                        ExportName = null;
                    }
                    else
                    {
                        ExportName = SelectedFile.FileNameWithoutExtension;
                    }
                    break;

                case "ExportName":
                case "SelectedDirectory":
                    OkCommand.NotifyCanExecuteChanged();
                    break;
            }
        }

        public string Error
        {
            get
            {
                // Errors are reported only per property through the indexer; the object as a whole
                // never reports one.
                return string.Empty;
            }
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "ExportName")
                {
                    // A non-empty message from Mri.ValidateName becomes the binding error for the
                    // name field and keeps Ok disabled.
                    return Mri.ValidateName(ExportName);
                }

                return string.Empty;
            }
        }
    }
}
