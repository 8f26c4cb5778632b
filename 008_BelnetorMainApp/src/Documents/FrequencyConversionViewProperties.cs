/*
 * Backs the frequency conversion analysis view, holding its settings, channel collections, custom
 * time ranges and the state taken from the last calculation. The constructor wires the Help
 * command, the paste command and a watch on Frequency. Initialize must then be called with the
 * document, because pasting and OnChannelsUpdated both use it. After that, property changes go to
 * the document, and OnChannelsUpdated reloads settings from the calculation result, fills each
 * channel's resolved Auto methods and records the input series' frequency for
 * IsSameFrequencyAsInput.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.FrequencyConversion;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Utilities;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;

namespace Belnetor.MainApp.Documents
{
    public sealed class FrequencyConversionViewProperties : FrequencyConversionProperties, IAnalysisViewModel, ICommandTarget
    {
        private readonly IClipboardAccessor m_clipboardAccessor;
        private readonly IConverter m_converter;
        private readonly IErrorSink m_errorSink;

        public FrequencyConversionViewProperties(IConverter converter, IErrorSink errorSink, IShowHelpTopic showHelp, IViewPropertiesState state, IClipboardAccessor clipboardAccessor)
        {
            m_converter = converter;
            m_errorSink = errorSink;
            m_clipboardAccessor = clipboardAccessor;

            // The Help routed command opens this analysis's help topic through the injected
            // service.
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => showHelp.Show("frequencyconversionanalysis"));

            State = state;
            PasteCustomPeriodCommand = new DelegateCommand<object>(HandlePaste);

            // IsSameFrequencyAsInput is computed from Frequency, so each change of Frequency must
            // announce it again.
            Observe(nameof(Frequency), () => OnPropertyChanged(nameof(IsSameFrequencyAsInput)));
        }

        /// <summary>
        /// m_inputFrequency is set only in OnChannelsUpdated, so this compares against the
        /// frequency read from the last calculation result.
        /// </summary>
        public bool IsSameFrequencyAsInput => Frequency == m_inputFrequency;

        public ICommand PasteCustomPeriodCommand { get; }

        /// <summary>
        /// Turns clipboard rows into custom time ranges: the first cell is the start and the
        /// second, if present, the end. A cell that fails to parse is reported and left empty, and
        /// a row is kept when at least one of its times parsed. For example, a row holding only
        /// "abc" produces one error and no range.
        /// </summary>
        private void HandlePaste(object obj)
        {
            var rows = ClipboardHelper.ParseClipboardData(m_clipboardAccessor);
            if (rows == null || rows.Count == 0)
                return;

            // Rows are parsed first and only the usable ones collected, so every parse error is
            // reported before any range is added, and the undo step covers the additions alone.
            var newItems = new List<(PointInTime startTime, PointInTime endTime)>();

            foreach (var row in rows.Where(row => row.Count != 0))
            {
                PointInTime startTime;
                TryInterpretPointInTime(row[0].Trim(), out startTime);

                var endTime = PointInTime.Empty;
                if (row.Count > 1)
                    TryInterpretPointInTime(row[1].Trim(), out endTime);

                if (!startTime.IsEmpty || !endTime.IsEmpty)
                {
                    newItems.Add((startTime, endTime));
                }
            }

            // All pasted ranges form one undo step under m_document, which Initialize must already
            // have set.
            using (var atom = new ManuscriptViewModelUndoTransaction(m_document, "Pasting custom points in time"))
            {
                foreach (var item in newItems)
                {
                    var (startTime, endTime) = item;
                    // IsNewItem is cleared so that pasted ranges count as existing ones, as
                    // OnChannelsUpdated also does for every range.
                    CustomTimeRanges.TimeRanges.Add(new FrequencyConversionTimeRangeDefinition
                    {
                        StartTime = startTime,
                        EndTime = endTime,
                        IsNewItem = false
                    });
                }
                // Reached only when every addition succeeded.
                atom.Commit();
            }
        }

        /// <summary>
        /// Parses with the current culture. The out value is set to Empty first, so any failure
        /// leaves it empty. FormatException and ArgumentException are reported to the user, while
        /// any other exception reaches the caller.
        /// </summary>
        private void TryInterpretPointInTime(string pattern, out PointInTime pointInTime)
        {
            pointInTime = PointInTime.Empty;
            try
            {
                pointInTime = new PointInTime(pattern, System.Globalization.CultureInfo.CurrentCulture);
                
            }
            catch (FormatException formatException)
            {
                m_errorSink.ReportUserError(formatException, "There is an error in the format of the pasted data, '{0}' could not be interpreted as a date", pattern);
            }
            catch (ArgumentException argumentException)
            {
                m_errorSink.ReportUserError(argumentException, "There is an error in the format of the pasted data, '{0}' could not be interpreted as a date", pattern);
            }
        }

        public IViewPropertiesState State { get; }
        public ObservableCollection<FrequencyConversionChannelViewProperties> Channels { get; } = new ObservableCollection<FrequencyConversionChannelViewProperties>();
        public ObservableCollection<FrequencyConversionChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<FrequencyConversionChannelViewProperties>();

        public FillDownHandler<FrequencyConversionChannelViewProperties> FillDownHandler { get; private set; }

        public IEnumerable<ValueDescription<SeriesCalendarFrequency>> AllFrequencyModes => CommonValueDescriptions.SeriesCalendarFrequencies.Wrap();

        /// <summary>
        /// Only these two merge modes are offered, each with a label and help text.
        /// </summary>
        private readonly ValueDescription<SeriesCalendarMergeMode>[] m_standardMergeModes = new[]
        {
            ValueDescription.Create(SeriesCalendarMergeMode.AvailableInAny, "Any series", "Include points in time where there is data in any series"),
            ValueDescription.Create(SeriesCalendarMergeMode.FullCalendar, "All points", "Include all points in time according to the frequency"),
        };

        public IEnumerable<ValueDescription<SeriesCalendarMergeMode>> MergeModes => m_standardMergeModes.Wrap();

        /// <summary>
        /// A new view is created on every read, always over the same CustomTimeRanges.TimeRanges
        /// list, with a factory for rows added through it.
        /// </summary>
        public BelnetorCollectionView<FrequencyConversionTimeRangeDefinition> TimeRanges
        {
            get
            {
                return new BelnetorCollectionView<FrequencyConversionTimeRangeDefinition>(
                    CustomTimeRanges.TimeRanges, () => new FrequencyConversionTimeRangeDefinition());
            }
        }

        private FrequencyConversionTimeRangeDefinition m_currentTimeRange = null;
        public FrequencyConversionTimeRangeDefinition CurrentTimeRange
        {
            get { return m_currentTimeRange; }
            set { UpdateProperty(ref m_currentTimeRange, value); }
        }

        private IManuscriptDataViewModel m_document;
        private Guid m_analysisId;

        /// <summary>
        /// Stores the document and analysis id first, because the listener, fill-down handler and
        /// helper created next all use them. IsInitializedWithData is set last, once all of these
        /// are in place.
        /// </summary>
        public void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_document = document;
            m_analysisId = analysisId;

            // Every property change the listener reports is forwarded to the document under this
            // analysis id.
            PropertyChangeListener.Listen(
                this,
                (path, itemsInPath, propertyName, source) => m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName));

            FillDownHandler = new FillDownHandler<FrequencyConversionChannelViewProperties>(m_document);

            // OnChannelsUpdated is handed to the helper as its callback, together with both
            // channel collections and a factory for new channels.
            Helper = new AnalysisViewHelperInstance<FrequencyConversionChannelViewProperties>(
                    m_document, 
                    m_converter, 
                    null, 
                    Channels, 
                    VisibleChannels, 
                    m_analysisId, 
                    newChannel: () => new FrequencyConversionChannelViewProperties(),
                    OnChannelsUpdated);
            
            IsInitializedWithData = true;
        }

        /// <summary>
        /// Returns early when there is no calculation result or it has no properties, so the
        /// previous automatic methods and input frequency stay in place.
        /// </summary>
        private void OnChannelsUpdated()
        {
            var calculationResult = m_document.GetCalculationResult(m_analysisId);
            if (calculationResult?.AnalysisProperties == null)
                return;

            // Reloads the analysis settings from the result into this object, and only then marks
            // the ranges as existing.
            calculationResult.AnalysisProperties.LoadRecord(this, m_converter);

            foreach (var range in CustomTimeRanges.TimeRanges)
            {
                range.IsNewItem = false;
            }

            // List channels are skipped, and a channel whose result is missing or carries an error
            // message keeps its previous automatic methods.
            foreach (var channel in Channels.Where(c => !c.IsList))
            {
                var channelCalculationResult = calculationResult.TimeSeries.FindChannelCalculationResult(channel.AnalysisChannelId);
                if (channelCalculationResult != null && string.IsNullOrEmpty(channelCalculationResult.ErrorMessage))
                {
                    channel.AutomaticToHigherFrequencyMethod = SeriesListProcessorUtilities.GetToHigherFrequencyConversionMethodForAuto(channelCalculationResult.MetaAttributes);
                    channel.AutomaticToLowerFrequencyMethod = SeriesListProcessorUtilities.GetToLowerFrequencyConversionMethodForAuto(channelCalculationResult.MetaAttributes);
                    channel.AutomaticPartialPeriodsToLowerMethod = SeriesListProcessorUtilities.GetPartialPeriodsToLowerMethodForAuto(channelCalculationResult.MetaAttributes);
                }
            }

            // The input frequency is read from the metadata of the first internal channel setting;
            // with no settings, or no "Frequency" value, it becomes null.
            var inputSeriesMetaData = calculationResult.InternalChannelSettings?.FirstOrDefault()?.MetaAttributes;

            if (inputSeriesMetaData != null && inputSeriesMetaData.TryGetFirstValue<string>("Frequency", out var frequency))
            {
                m_inputFrequency = WellKnownAttributeNames.ParseFrequency(frequency);
            }
            else
            {
                m_inputFrequency = null;
            }

            // Announced here because m_inputFrequency is a plain field with no change notification
            // of its own.
            OnPropertyChanged(nameof(IsSameFrequencyAsInput));

        }

        public bool IsBusyDuringCalculate => false;


        private bool m_isInitializedWithData;
        public bool IsInitializedWithData
        {
            get { return m_isInitializedWithData; }
            private set { UpdateProperty(ref m_isInitializedWithData, value); }
        }

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;
        public AnalysisViewHelperInstance<FrequencyConversionChannelViewProperties> Helper { get; private set; }

        private SeriesCalendarFrequency? m_inputFrequency;

        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

        /// <summary>
        /// Routed commands are forwarded to the helper that holds the Help handler registered in
        /// the constructor.
        /// </summary>
        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.PreviewExecute(e);
        void ICommandTarget.Execute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.Execute(e);
        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e) => m_routedCommandHelper.CanExecute(e);
    }
}
