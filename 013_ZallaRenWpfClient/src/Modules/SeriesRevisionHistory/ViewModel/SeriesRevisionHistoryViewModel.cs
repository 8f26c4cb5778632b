/*
 * Drives the revision history window: choosing a series name loads its revisions through the table
 * loader under a progress tracker, fills the table model and updates the details panel.
 * SelectedSeries is the entry point; it sets SeriesName, which clears the previous table and
 * details, and then triggers the load. m_seriesList mirrors the loaded channels as id and series
 * pairs so that date range changes can recompute the suggested rows without reloading, while a
 * change to automatic formatting reloads the whole series.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ZallaRen.Analytics.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Controls.SeriesGridControl;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.WpfClient.Modules.SeriesRevisionHistory.ViewModel
{
    public sealed class SeriesRevisionHistoryViewModel : WindowViewModelBase<IDialogView<SeriesRevisionHistoryViewModel>>
    {
        private readonly IProgressTrackerController m_progressTracker;
        private readonly ISeriesRevisionHistoryTableLoader m_loader;
        private readonly IErrorSink m_errorSink;

        public ObservableCollection<string> Series { get; } = new ObservableCollection<string>();
        /// <summary>
        /// Kept in step with TableModel.Channels after each load and cleared with it; feeds the
        /// range calculation in HandlePropertiesChanged.
        /// </summary>
        private readonly List<Pair<string, Series>> m_seriesList = new List<Pair<string, Series>>();

        public SeriesRevisionHistoryViewModel(IDialogView<SeriesRevisionHistoryViewModel> view, IShowHelpTopic showHelpTopic, IProgressTrackerController progressTracker, ISeriesRevisionHistoryTableModel tableModel, ISeriesRevisionHistoryTableLoader loader, IErrorSink errorSink)
            : base(view, "SeriesRevisionHistoryViewModel", showHelpTopic, "SeriesRevisionHistoryView")
        {
            m_progressTracker = progressTracker;
            TableModel = tableModel;
            m_loader = loader;
            m_errorSink = errorSink;
            Details = new SeriesRevisionHistoryDetailsViewModel();
            TableModel.Properties.PropertyChanged += HandlePropertiesChanged;
            AddSeriesCommand = new DelegateCommand<string>(HandleAddSeries);
            view.Model = this;
        }
        private void HandleAddSeries(string seriesName)
        {
            SelectedSeries = seriesName;
            // The description is only added after a successful load, so a name that failed to load
            // is not added to the list; duplicates are skipped too.
            if (string.IsNullOrEmpty(Details.Description))
                return;

            if (!Series.Contains(seriesName))
                Series.Add(seriesName);
        }

        private void HandlePropertiesChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Formatting is fixed into the channels when they are built, so changing it
                // reloads the current series.
                case nameof(TableModel.Properties.DisableAutomaticFormatting):
                    ShowRevisionHistoryForSeries(m_seriesName);
                    break;
                case nameof(TableModel.Properties.StartTime):
                case nameof(TableModel.Properties.EndTime):
                case nameof(TableModel.Properties.EndAtShortest):
                case nameof(TableModel.Properties.StartAtShortest):
                    // No titles means no series has loaded yet, so there is nothing to compute a
                    // range from.
                    if (TableModel.TitleResult == null)
                        break;
                    var instruction = TimeSeriesTablePresentation.CreateTableFormatInstruction(TableModel.Properties, new SeriesTableFormattingInstruction.SeriesTitleGeneratorResult(TableModel.TitleResult.CommonTitle, TableModel.TitleResult.UniqueTitles), m_seriesList);
                    TableModel.SuggestedStartIndex = instruction.SuggestedStartIndex;
                    TableModel.SuggestedEndIndex = instruction.SuggestedEndIndex;
                    break;
            }
        }

        public SeriesRevisionHistoryDetailsViewModel Details
        {
            get => m_details;
            set => UpdateProperty(ref m_details, value);
        }

        private void ShowRevisionHistoryForSeries(string seriesName)
        {
            (DataSeries.ISeriesWithRevisions seriesWithRevisions, IEnumerable<ITablePresentationChannel> channels, TitleGeneratorResult titleGeneratorResult)? result = null;
            // The first attempt runs with the integrity check; on InvalidOperationException the
            // load is repeated with the check skipped, and the original error is reported only
            // once the retry has succeeded, so the user gets the data plus the warning.
            try
            {
                result = m_progressTracker.Await(m_loader.CreateChannels(seriesName, m_showValueErrors,
                    TableModel.Properties.DisableAutomaticFormatting), null, "Loading series...");
            }
            catch (InvalidOperationException ex)
            {
                try
                {
                    result = m_progressTracker.Await(m_loader.CreateChannels(seriesName, m_showValueErrors,
                        TableModel.Properties.DisableAutomaticFormatting, skipIntegrityCheck: true), null, "Loading series...");
                    m_errorSink.ReportError(ex);
                }
                catch(Exception x)
                {
                    // If the retry also fails, only its exception is reported and result stays
                    // null.
                    m_errorSink.ReportError(x);
                }
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex);
            }

            // On a failed load the details are cleared and the table keeps whatever it held.
            if (result == null)
            {
                Details.Clear();
                return;
            }

            var (seriesWithRevisions, channels, titleGeneratorResult) = result.Value;
            TableModel.Initialize(channels, titleGeneratorResult);
            m_seriesList.Clear();
            m_seriesList.AddRange(TableModel.Channels.Select(c => Pair.Create(c.AnalysisChannelId, c.Series)));
            // The revision count passed on is one less than the channel count, e.g. four history
            // columns report three revisions.
            if (seriesWithRevisions.HasRevisions)
            {
                Details.Initialize(seriesWithRevisions.TimestampOfFirstRevision, seriesWithRevisions.TimestampOfLastRevision, TableModel.Channels.Count - 1);
            }
            else
            {
                Details.Clear();
            }
            Details.AddDescription(titleGeneratorResult.CreateCompositeTitleWithoutEmptyUniqueParts());
        }

        /// <summary>
        /// Setting SelectedSeries here starts the load at once; the single name is not added to the
        /// Series list.
        /// </summary>
        public void Initialize(string primaryName, bool showValueErrors)
        {
            m_showValueErrors = showValueErrors;
            SelectedSeries = primaryName;
        }

        /// <summary>
        /// Selects and loads the first name (an empty list selects null, which matches the initial
        /// name and loads nothing), adds every name to the Series list without the description
        /// check used by HandleAddSeries, and turns on InternalFeature.
        /// </summary>
        public void Initialize(List<string> primaryNames, bool showValueErrors)
        {
            m_showValueErrors = showValueErrors;
            SelectedSeries = primaryNames.FirstOrDefault();
            primaryNames.ForEach(Series.Add);
            InternalFeature = true;
        }

        private bool m_internalFeature;
        private string m_seriesName;

        /// <summary>
        /// Setting this directly clears the table and also notifies SelectedSeries but loads
        /// nothing; only the SelectedSeries setter loads.
        /// </summary>
        public string SeriesName
        {
            get => m_seriesName;
            set
            {
                if (value != m_seriesName)
                {
                    m_seriesName = value;
                    OnPropertyChanged(nameof(SeriesName));
                    Clear();
                    OnPropertyChanged(nameof(SelectedSeries));   
                }
            }
        }

        private void Clear()
        {
            Details.Clear();
            TableModel.Channels.Clear();
            m_seriesList.Clear();
        }

        public string SelectedSeries
        {
            get => SeriesName;
            set
            {
                if (value != SeriesName)
                {
                    SeriesName = value;
                    OnPropertyChanged(nameof(SelectedSeries));
                    // Runs after SeriesName has cleared the old state, so the load starts from an
                    // empty table.
                    ShowRevisionHistoryForSeries(m_seriesName);
                }
            }
        }

        public bool InternalFeature
        {
            get => m_internalFeature;
            set => UpdateProperty(ref m_internalFeature, value);
        }

        public DelegateCommand<string> AddSeriesCommand { get; set; }

        public ISeriesRevisionHistoryTableModel TableModel { get; }

        private bool m_showValueErrors;

        private SeriesRevisionHistoryDetailsViewModel m_details;
    }
}
