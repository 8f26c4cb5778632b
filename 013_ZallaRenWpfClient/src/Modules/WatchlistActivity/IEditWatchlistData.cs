/*
 * Binding surface for the watchlist item edit view. It offers an editable name and comment,
 * read-only metadata, related document links with validation, and series rows with fill-down. It
 * also provides commands for resources, the underlying document and browsing for files or folders,
 * plus drag-and-drop handlers. The alert part holds the update alert, the day interval,
 * notification choices, and a program to execute with its path, command, working directory and
 * executable type. Python and R version options complete it. Validation errors are reported
 * through IDataErrorInfo.
 */
using ZallaRen.Analytics.Watchlist;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Modules.Watchlist.Service;
using ZallaRen.WpfClient.Modules.WatchlistActivity.ViewModels;
using ZallaRen.WpfClient.Utilities;
using Prism.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

namespace ZallaRen.WpfClient.Modules.WatchlistActivity
{
    public interface IEditWatchlistData: IDataErrorInfo
    {
        /// <summary>
        /// WatchlistName and Comment are the only settable properties here; every other member is
        /// read-only.
        /// </summary>
        string WatchlistName { get; set; }
        string Author { get; }
        string LastModified { get; }
        string Comment { get; set; }
        string FormattedDocumentPath { get; }
        ShareLevel ShareLevel { get; }
        ObservableCollection<ResourceLinkWithValidationViewModel> RelatedDocuments { get; }
        string CommonTitle { get; }
        IReadOnlyList<SeriesDataViewModel> Series { get; }
        IEditWatchlistItemViewState AdditionalState { get; }
        SimpleFillDownHandler<SeriesDataViewModel> FillDownHandler { get; }
        ICommand RemoveResourceCommand { get; }
        ICommand EditResourceCommand { get; }
        ICommand AddResourceCommand { get; }
        ICommand ChangeUnderlyingDocumentCommand { get; }
        /// <summary>
        /// TestExecutable is a Prism DelegateCommand, so callers can raise its can-execute change
        /// directly, unlike the plain ICommand members.
        /// </summary>
        DelegateCommand TestExecutable { get; }
        IDropSource DropSourceHandler { get; }
        IDropTarget DropTargetHandler { get; }
        DelegateCommand<object> BrowseForFileCommand { get; }
        DelegateCommand<object> BrowseForFolderCommand { get; }

        // Alerts
        bool AlertOnUpdated { get; }
        int DayInterval { get; }
        bool ShowOnStartPage { get; }
        bool WindowsNotification { get; }
        bool ExecuteProgram { get; }
        string ExecuteProgramPath { get; }
        string ExecuteProgramCommand { get; }
        string ExecuteProgramWorkingDirectory { get; }
        bool SendEmail { get; }

        // Alert programs
        IReadOnlyCollection<int> IntervalStandardOptions { get; }
        WatchListAlertActionExecutableType ExecutableTypeEnum { get; }
        IReadOnlyCollection<WatchListAlertActionExecutableType> ExecutableTypeOptions { get; }
        ObservableCollection<WatchlistAlertActionsRegistryInformation> PythonVersionOptions { get; }
        WatchlistAlertActionsRegistryInformation PythonVersion { get; }
        ObservableCollection<WatchlistAlertActionsRegistryInformation> RVersionOptions { get; }
        WatchlistAlertActionsRegistryInformation RVersion { get; }
    }
}
