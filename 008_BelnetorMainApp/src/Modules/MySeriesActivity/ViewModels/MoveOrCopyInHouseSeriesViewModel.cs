/*
 * Drives a dialog for moving or copying a set of series to another writable central database.
 * Initialize must run first, on the UI thread: it downloads the series by name, builds one row per
 * loaded series with a generated title, and fills the target list with writable databases.
 * Choosing a TargetLocation enables the Copy and Move commands. Either command records IsCopy and
 * closes the view with true, so the chosen mode, the target and the rows stay readable after the
 * dialog closes.
 */
using ZallaRen;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Belnetor.MainApp.Modules.MySeriesActivity.ViewModels
{
    public sealed class MoveOrCopyInHouseSeriesViewModel : WindowViewModelBase<IDialogView<MoveOrCopyInHouseSeriesViewModel>>
    {
        private readonly ZallaRen.Common.IErrorSink m_errorSink;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly ICentralDatabaseDefinitionCollectionSource m_definitions;
        private readonly ISeriesCatalog m_seriesCatalog;

        private bool m_isBusy;
        private CentralDatabaseDefinition m_targetLocation;
        private string m_commonTitle;
        /// <summary>
        /// The list starts with a null-valued placeholder, so the picker has an entry for no choice
        /// yet; a null target keeps both commands disabled.
        /// </summary>
        private readonly ObservableCollection<ValueDescription<CentralDatabaseDefinition>> m_targetLocations = new ObservableCollection<ValueDescription<CentralDatabaseDefinition>> {new ValueDescription<CentralDatabaseDefinition>(null, "Select target location")};
        private readonly ObservableCollection<MoveOrCopySeriesViewModel> m_seriesList = new ObservableCollection<MoveOrCopySeriesViewModel>();


        public MoveOrCopyInHouseSeriesViewModel(IDialogView<MoveOrCopyInHouseSeriesViewModel> view, IShowHelpTopic showHelp, ISeriesCatalog seriesCatalog, ZallaRen.Common.IErrorSink errorSink, ITitleGenerator titleGenerator, ICentralDatabaseDefinitionCollectionSource definitions)
            : base(view, typeof(MoveOrCopyInHouseSeriesViewModel).Name, showHelp, "moveorcopyinhouseseriesdialog")
        {
            m_titleGenerator = titleGenerator;
            m_definitions = definitions;

            m_seriesCatalog = seriesCatalog;
            m_errorSink = errorSink;
            // Both commands can run only after a target is chosen. The TargetLocation setter
            // raises CanExecuteChanged, so the UI asks this predicate again.
            CopyCommand = new DelegateCommand<object>(HandleCopy, a => m_targetLocation != null);
            MoveCommand = new DelegateCommand<object>(HandleMove, a => m_targetLocation != null);
            view.Model = this;

        }

        public bool IsBusy
        {
            get => m_isBusy;
            private set => UpdateProperty(ref m_isBusy, value);
        }

        public string CommonTitle
        {
            get => m_commonTitle;
            set => UpdateProperty(ref m_commonTitle, value);
        }

        /// <summary>
        /// Because the method is async void, every exception is caught below and sent to the error
        /// sink instead of escaping to the caller. IsBusy is true while loading and is reset in
        /// finally whether loading succeeds or fails.
        /// </summary>
        public async void Initialize(IReadOnlyCollection<IEntityIdentifier> entities, ISeriesProvider provider, CancellationToken cancellationToken)
        {
            TaskUtilities.VerifyAccess();

            try
            {
                var seriesNames = entities.Select(a => a.PrimaryName).ToArray();
                IsBusy = true;
                // WhenAll waits for every per-series load. ConfigureAwait(true) resumes on the UI
                // thread that VerifyAccess required, so the observable collections below are
                // changed on that thread.
                var downloadResult = await Task
                    .WhenAll(m_seriesCatalog.LoadSeriesAsync(seriesNames, null, cancellationToken)).ConfigureAwait(true);

                var seriesLists = new List<Series>();
                foreach (var download in downloadResult)
                {
                    // A failed download is reported and dropped, so seriesLists can be shorter
                    // than entities. From here on, indexes follow seriesLists, not entities.
                    if (download.Result(out var result, out var error))
                    {
                        seriesLists.Add(result);
                    }
                    else
                    {
                        m_errorSink.ReportUserError(error, "Unable to download series");
                    }
                }

                string first = null;
                // Titles are requested for seriesLists in order. UniqueTitles[index] in the loop
                // below relies on the same order and count.
                var titles = await m_titleGenerator
                    .GetCommonAndUniqueTitlesForEntities("TimeSeries", seriesLists.Select(a => a.MetaAttributes), null, EmptyTitleTreatment.Accept, cancellationToken)
                    .ConfigureAwait(true);

                CommonTitle = titles.CommonTitle;
                for (var index = 0; index < seriesLists.Count; index++)
                {
                    var seriesList = seriesLists[index];
                    var description = titles.UniqueTitles[index];
                    // Only one series sets first: the earliest one whose name, after
                    // RemovePrefixFromSeriesName, is not empty. Until then, each iteration tries
                    // again.
                    if (string.IsNullOrEmpty(first))
                    {
                        first = SeriesCatalog.RemovePrefixFromSeriesName(seriesList.PrimaryName, provider);
                    }

                    m_seriesList.Add(new MoveOrCopySeriesViewModel(seriesList, description));
                }

                foreach (var database in m_definitions.Collection)
                {
                    if (!database.IsReadOnly)
                    {
                        // Hides a database whose Name the first stripped series name begins with,
                        // using ordinal comparison. For example, the stripped name "DbA.Price"
                        // hides database "DbA". If no series loaded, first stays null and every
                        // writable database is offered.
                        if (first == null || !first.StartsWith(database.Name, StringComparison.Ordinal))
                        {
                            m_targetLocations.Add(new ValueDescription<CentralDatabaseDefinition>(database, database.Description));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Failed to initialize move or copy operation");
            }
            finally
            {
                IsBusy = false;
            }
        }

        public IEnumerable<MoveOrCopySeriesViewModel> SeriesList => m_seriesList;

        /// <summary>
        /// IsCopy is null until a command runs, false after Move and true after Copy.
        /// </summary>
        public bool? IsCopy { get; private set; }

        void HandleMove(object obj)
        {
            TaskUtilities.VerifyAccess();
            IsCopy = false;
            View.Close(true);
        }

        void HandleCopy(object obj)
        {
            TaskUtilities.VerifyAccess();
            IsCopy = true;
            View.Close(true);
        }

        public DelegateCommand<object> CopyCommand { get; }

        public DelegateCommand<object> MoveCommand { get; }

        public CentralDatabaseDefinition TargetLocation
        {
            get => m_targetLocation;
            set
            {
                // Only a changed value makes the commands re-evaluate and raises PropertyChanged,
                // so setting the same target again does nothing.
                if (value != m_targetLocation)
                {
                    m_targetLocation = value;
                    CopyCommand.RaiseCanExecuteChanged();
                    MoveCommand.RaiseCanExecuteChanged();
                    OnPropertyChanged();
                }
            }
        }

        public IEnumerable<ValueDescription<CentralDatabaseDefinition>> TargetLocations => m_targetLocations;
    }

    /// <summary>
    /// One row per loaded series. A calculated series gets a fixed explanation as its Description
    /// and HasError set to true, and its title is ignored. Any other series shows the title passed
    /// in.
    /// </summary>
    public sealed class MoveOrCopySeriesViewModel
    {
        public MoveOrCopySeriesViewModel(Series series, string title)
        {
            Series = series;
            PrimaryName = series.PrimaryName;
            if (CentralDatabaseSeriesProvider.IsCalculatedSeries(series.MetaAttributes))
            {
                Description = "Calculated series cannot currently be moved or copied";
                HasError = true;
            }
            else
            {
                Description = title;
            }
        }

        public string PrimaryName { get; }

        public string Description { get; }

        public Series Series { get; }

        public bool HasError { get; }
    }
}
