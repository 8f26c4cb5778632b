/*
 * Holds the editable settings of a slice analysis on top of SliceProperties. It adds clipboard
 * paste and delete commands for custom periods and custom points in time, a single rebase choice
 * stored as the UseRebase and AdditiveRebase flags, and validation messages for the grid.
 * Initialize sets the document, the channel helper and a listener that forwards each property
 * change to the document, so the commands and the RebaseOption setter that record undo steps
 * depend on that call. When channels are updated, OnChannelsUpdated reloads the stored settings
 * from the calculation result. It holds m_isDoingInternalUpdates for that work, so the listener
 * and the list-channel handler ignore the changes it makes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Slice;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Acts as the analysis view model for the host, as a routed command target for the Help
    /// command, and as the source of per-column validation text.
    /// </summary>
    public sealed class SliceViewProperties : SliceProperties, IAnalysisViewModel, ICommandTarget, IDataErrorInfo
    {
        /// <summary>
        /// Filled by the helper created in Initialize, using the channel factory given there;
        /// OnChannelsUpdated checks it to drop a series source id that no longer matches any
        /// visible channel.
        /// </summary>
        public ObservableCollection<SliceChannelViewProperties> VisibleChannels { get; } =
            new ObservableCollection<SliceChannelViewProperties>();

        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

        private readonly IErrorSink m_errorSink;
        private readonly IClipboardAccessor m_clipboardAccessor;
        private readonly IConverter m_converter;
        private readonly IUsageCounter m_usageCounter;
        private IManuscriptDataViewModel m_document;
        /// <summary>
        /// Claimed while settings are reloaded from a result or while list inclusion is copied to
        /// sub-channels; while it is claimed, the property listener and ChannelPropertiesChanged
        /// return early, so these programmatic changes are neither forwarded nor cascaded again.
        /// </summary>
        private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();
        private bool m_isInitializedWithData;
        private Guid m_analysisId;
        /// <summary>
        /// Backs CurrentCustomPeriod, the row at which a pasted block of periods starts
        /// overwriting.
        /// </summary>
        private CustomSlicePeriod m_currentCustomPeriod;

        public SliceViewProperties(
            IConverter converter,
            IErrorSink errorSink,
            IShowHelpTopic showHelp,
            IViewPropertiesState state,
            IClipboardAccessor clipboardAccessor,
            IUsageCounter usageCounter)
        {
            m_converter = converter;
            // The Help routed command opens the slice analysis topic; it reaches this helper
            // through the ICommandTarget methods at the end of the class.
            m_routedCommandHelper.AddHandler(
                ApplicationCommands.Help,
                x => showHelp.Show("sliceanalysis"));
            State = state;

            m_errorSink = errorSink;
            m_clipboardAccessor = clipboardAccessor;
            PasteCustomPeriodCommand = new DelegateCommand<object>(DoPasteCustomPeriod);
            DeleteCustomPeriodCommand = new DelegateCommand<object>(DoDeleteCustomPeriod);
            PasteCustomPointsInTimeCommand = new DelegateCommand<object>(ExecutePasteCustomPointsInTime);
            DeleteCustomPointsInTimeCommand = new DelegateCommand<object>(ExecuteDeleteCustomPointsInTime);
            // The derived properties store nothing of their own, so their change notices are
            // raised when their sources change: setting UseRebase or AdditiveRebase refreshes
            // RebaseOption and DefaultRebaseValue, and a RebaseOption notice is observed in turn
            // to refresh RebaseBaseValue.
            Observe(nameof(SlicePeriod), () => OnPropertyChanged(nameof(PeriodViewType)));
            Observe(nameof(UseRebase), () => OnPropertyChanged(nameof(RebaseOption)));
            Observe(
                nameof(UseRebase),
                () => OnPropertyChanged(
                    nameof(DefaultRebaseValue)));
            Observe(
                nameof(AdditiveRebase),
                () => OnPropertyChanged(nameof(RebaseOption)));
            Observe(
                nameof(AdditiveRebase),
                () => OnPropertyChanged(
                    nameof(DefaultRebaseValue)));
            Observe(nameof(RebaseOption), () => OnPropertyChanged(nameof(RebaseBaseValue)));
            m_usageCounter = usageCounter;
        }

        public ICommand PasteCustomPointsInTimeCommand { get; }

        /// <summary>
        /// Each clipboard row must hold exactly one cell. Every row is parsed before anything is
        /// changed, so one bad row leaves the list untouched. Valid rows are appended after the
        /// existing entries as one undo step.
        /// </summary>
        private void ExecutePasteCustomPointsInTime(object obj)
        {
            var data = ClipboardHelper.ParseClipboardData(m_clipboardAccessor);
            // An empty or unreadable clipboard is ignored without any message.
            if (data == null || data.Count == 0)
            {
                return;
            }

            var newPointInTimeProperties = new List<CustomPointInTimeProperties>();
            foreach (var line in data)
            {
                if (line.Count != 1)
                {
                    m_errorSink.ReportUserError(
                        "Unexpected format in the pasted data, format should include both start and end time");
                    return;
                }

                // TryInterpretPointInTime has already reported the bad value to the user, so the
                // paste just stops here.
                if (!TryInterpretPointInTime(line[0], out var pointInTime))
                {
                    return;
                }

                // IsNew is false, so the listener treats later edits of these rows as ordinary
                // changes rather than the first edit of a newly added row.
                newPointInTimeProperties.Add(
                    new CustomPointInTimeProperties
                    {
                        PointInTime = pointInTime,
                        IsNew = false
                    });
            }

            using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Pasting custom points in time"))
            {
                CustomPointsInTime.PointsInTime.AddRange(newPointInTimeProperties);
                transaction.Commit();
            }
        }

        public ICommand DeleteCustomPointsInTimeCommand { get; }

        /// <summary>
        /// Only grid copy events are handled. Cancel is set before the selection is looked at, so
        /// the event is cancelled even when nothing ends up being removed.
        /// </summary>
        private void ExecuteDeleteCustomPointsInTime(object commandParameter)
        {
            if (!(commandParameter is CustomCopyEventArgs e))
            {
                return;
            }

            e.Cancel = true;
            using var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Delete custom periods");
            // The placeholder row (IsNewItem) is skipped, so the empty add-row stays in place;
            // ToList takes a snapshot so removing items does not change the sequence being looped
            // over.
            foreach (var periodToDelete in
                e.Selection.Select(c => c.Item)
                    .OfType<CustomPointInTimeProperties>()
                    .Where(c => !c.IsNewItem)
                    .ToList())
            {
                CustomPointsInTime.PointsInTime.Remove(periodToDelete);
            }

            transaction.Commit();
        }

        /// <summary>
        /// Normal rebase defaults to 100; additive rebase and no rebase both default to 0.
        /// </summary>
        public double DefaultRebaseValue => UseRebase ? 100 : 0;

        /// <summary>
        /// Read from two flags, with UseRebase taking precedence if both were true. The setter
        /// writes both flags in one undo step; an unknown value throws before the transaction
        /// opens. Usage is counted only for additive rebase, after the commit.
        /// </summary>
        public SliceRebaseOption RebaseOption
        {
            get =>
                UseRebase
                    ? SliceRebaseOption.Normal
                    : AdditiveRebase
                        ? SliceRebaseOption.Additive
                        : SliceRebaseOption.None;
            set
            {
                var (useRebase, additiveRebase) = value switch
                {
                    SliceRebaseOption.None => (false, false),
                    SliceRebaseOption.Normal => (true, false),
                    SliceRebaseOption.Additive => (false, true),
                    _ => throw new InvalidOperationException()
                };

                using var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Change rebase method");
                UseRebase = useRebase;
                AdditiveRebase = additiveRebase;
                transaction.Commit();
                if (value == SliceRebaseOption.Additive)
                {
                    m_usageCounter.Increment("MainApp.Documents.Slice.Set.AdditiveRebase");
                }
            }
        }

        /// <summary>
        /// Year, Quarter, Month and Quarter Legacy all fall to the Standard view.
        /// </summary>
        public SlicePeriodViewType PeriodViewType => SlicePeriod switch
        {
            SlicePeriod.Custom => SlicePeriodViewType.CustomRanges,
            SlicePeriod.FromSeries => SlicePeriodViewType.FromSeries,
            SlicePeriod.CustomPointsInTime => SlicePeriodViewType.CustomPointsInTime,
            _ => SlicePeriodViewType.Standard
        };

        public IViewPropertiesState State { get; }
        public FillDownHandler<SliceChannelViewProperties> FillDownHandler { get; private set; }

        public ICommand PasteCustomPeriodCommand { get; }

        public ICommand DeleteCustomPeriodCommand { get; }

        /// <summary>
        /// Each non-blank line is split on tabs: the first cell gives the start and the second
        /// gives the end. A cell written as "A - B" is cut by GetPartNFromCustomSlicePeriodString,
        /// so a second cell "C - D" yields the end "D". Any parse failure stops the paste before
        /// any period changes.
        /// </summary>
        private void DoPasteCustomPeriod(object commandParameter)
        {
            if (!(commandParameter is CustomCopyEventArgs e))
            {
                return;
            }

            e.Cancel = true;
            var dataObject = m_clipboardAccessor.GetClipboardDataObject();
            if (dataObject == null || !dataObject.GetDataPresent(DataFormats.UnicodeText))
            {
                return;
            }

            var copyString = (string)dataObject.GetData(DataFormats.UnicodeText);
            if (copyString == null)
            {
                return;
            }

            List<Tuple<PointInTime, PointInTime>> periods = new List<Tuple<PointInTime, PointInTime>>();
            foreach (var line in copyString.SplitAtNewLines())
            {
                var splitLine = line.Trim().Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (splitLine.Length == 0)
                {
                    continue;
                }

                if (!TryInterpretPointInTime(GetPartNFromCustomSlicePeriodString(0, splitLine[0].Trim()),
                    out var start))
                {
                    return;
                }

                PointInTime end;
                if (splitLine.Length > 1)
                {
                    if (!TryInterpretPointInTime(GetPartNFromCustomSlicePeriodString(1, splitLine[1].Trim()), out end)
                    )
                    {
                        return;
                    }
                }
                else
                {
                    // With a single cell the end is left as an empty point in time, even if that
                    // cell held "A - B".
                    end = new PointInTime(null, CultureInfo.CurrentCulture);
                }

                periods.Add(Tuple.Create(start, end));
            }

            // Pasting overwrites from the current row onward and appends once it passes the count
            // taken before the loop. Example: with 3 periods and row 1 current, 4 lines overwrite
            // rows 1 and 2 and append 2 more. If the current period is not in the list, IndexOf
            // gives -1 and every line is appended.
            var currentPeriod = CurrentCustomPeriod;
            var currentIndex = CustomProperties.Periods.IndexOf(currentPeriod);
            var currentPeriodsCount = CustomProperties.Periods.Count;
            using var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Pasting custom periods");
            foreach (var period in periods)
            {
                if (currentIndex < 0 || currentIndex >= currentPeriodsCount)
                {
                    CustomProperties.Periods.Add(
                        new CustomSlicePeriod
                        {
                            StartTime = period.Item1,
                            EndTime = period.Item2
                        });
                }
                else
                {
                    var prop = CustomProperties.Periods[currentIndex++];
                    prop.StartTime = period.Item1;
                    prop.EndTime = period.Item2;
                }
            }

            transaction.Commit();
        }

        /// <summary>
        /// Works like the points-in-time delete: the event is cancelled, placeholder rows are
        /// skipped, and the removals form one undo step.
        /// </summary>
        private void DoDeleteCustomPeriod(object commandParameter)
        {
            if (!(commandParameter is CustomCopyEventArgs e))
            {
                return;
            }

            e.Cancel = true;
            using var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Delete custom periods");
            foreach (var periodToDelete in
                e.Selection.Select(c => c.Item)
                    .OfType<CustomSlicePeriod>()
                    .Where(c => !c.IsNewItem)
                    .ToList())
            {
                CustomProperties.Periods.Remove(periodToDelete);
            }

            transaction.Commit();
        }

        /// <summary>
        /// Splits on a dash with optional surrounding spaces and returns part n trimmed, or the
        /// first part when there are too few. Example: "A - B" gives "A" for n 0 and "B" for n 1;
        /// "B" alone with n 1 gives "B".
        /// </summary>
        private static string GetPartNFromCustomSlicePeriodString(int n, string copyString)
        {
            string[] split = copyString.Split(new[] { " - ", " -", "- " }, StringSplitOptions.None);
            if (split.Length - 1 < n)
            {
                return split[0].Trim();
            }

            return split[n].Trim();
        }

        /// <summary>
        /// Parses with the current culture. FormatException and ArgumentException are reported to
        /// the user with the offending text and give false with PointInTime.Empty; any other
        /// exception propagates to the caller.
        /// </summary>
        private bool TryInterpretPointInTime(string pattern, out PointInTime pointInTime)
        {
            try
            {
                pointInTime = new PointInTime(pattern, CultureInfo.CurrentCulture);
                return true;
            }
            catch (FormatException exception)
            {
                m_errorSink.ReportUserError(
                    exception,
                    "There is an error in the format of the pasted data, '{0}' could not be interpreted as a date",
                    pattern);
            }
            catch (ArgumentException exception)
            {
                m_errorSink.ReportUserError(
                    exception,
                    "There is an error in the format of the pasted data, '{0}' could not be interpreted as a date",
                    pattern);
            }

            pointInTime = PointInTime.Empty;
            return false;
        }

        /// <summary>
        /// The selected custom period row; DoPasteCustomPeriod begins overwriting at its index.
        /// </summary>
        public CustomSlicePeriod CurrentCustomPeriod
        {
            get => m_currentCustomPeriod;
            set => UpdateProperty(ref m_currentCustomPeriod, value);
        }

        /// <summary>
        /// Stores the analysis id and the document, then builds the fill-down handler and the
        /// channel helper. Next it starts the listener that forwards every nested property change
        /// to the document. IsInitializedWithData is set last, once all of these exist.
        /// </summary>
        public void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            m_document = document;
            FillDownHandler = new FillDownHandler<SliceChannelViewProperties>(m_document);

            Helper = new AnalysisViewHelperInstance<SliceChannelViewProperties>(
                m_document,
                m_converter,
                VisibleChannels,
                m_analysisId,
                () =>
                {
                    var channel = new SliceChannelViewProperties();
                    // The weak subscription listens only to IsIncluded, which drives the
                    // list-to-sub-channel copy in ChannelPropertiesChanged.
                    PropertyChangedEventManager.AddHandler(channel, ChannelPropertiesChanged, nameof(channel.IsIncluded));

                    return channel;
                },
                OnChannelsUpdated);

            PropertyChangeListener.Listen(
                this,
                (
                    path,
                    itemsInPath,
                    propertyName,
                    source) =>
                {
                    // Changes made during reloads or list propagation are not reported back to the
                    // document.
                    if (m_isDoingInternalUpdates.IsClaimed)
                    {
                        return;
                    }

                    // Usage is counted per chosen period, keyed by the new SlicePeriod value.
                    if (source is SliceViewProperties slice && propertyName == nameof(SlicePeriod))
                    {
                        m_usageCounter.Increment("MainApp.Documents.Slice.SlicePeriod." + slice.SlicePeriod);
                    }

                    // The first edit of a new point-in-time row clears IsNew, so only that edit
                    // takes this branch. It is reported against this whole object with no item
                    // path, described as a change of the edited property.
                    if (source is CustomPointInTimeProperties c && c.IsNew)
                    {
                        c.IsNew = false;

                        var description = ManuscriptPropertiesBase.GetPropertyDescription(source, propertyName);
                        m_document.PropertiesChanged(
                            m_analysisId,
                            this,
                            null,
                            string.Format(CultureInfo.CurrentCulture, "Change of {0}", description));
                    }
                    else
                    {
                        // All other changes are forwarded with the full path and the items along
                        // it, so the document can locate the exact value.
                        m_document.PropertiesChanged(
                            m_analysisId,
                            path,
                            itemsInPath,
                            source,
                            propertyName);
                    }
                });

            IsInitializedWithData = true;
        }

        public bool IsBusyDuringCalculate => false;

        /// <summary>
        /// Becomes true only at the end of Initialize; UpdateProperty raises the change notice for
        /// bindings.
        /// </summary>
        public bool IsInitializedWithData
        {
            get => m_isInitializedWithData;
            private set => UpdateProperty(ref m_isInitializedWithData, value);
        }

        private static readonly IEnumerable<ValueDescription<ObservationsCountUseType>>
            AllCountUsageTypes =
            (
            [
                ValueDescription.Create(ObservationsCountUseType.After, "After"),
                ValueDescription.Create(ObservationsCountUseType.Around, "Around"),
                ValueDescription.Create(ObservationsCountUseType.Before, "Before")
            ]);

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

        public static IEnumerable<ValueDescription<ObservationsCountUseType>> AvailableCountUsageTypes =>
            AllCountUsageTypes.Wrap();

        /// <summary>
        /// Quarter Legacy is hidden unless ShowLegacyQuarter is set; Take relies on it being the
        /// last entry of AllPeriods.
        /// </summary>
        public IEnumerable<ValueDescription<SlicePeriod>> Periods =>
            ShowLegacyQuarter ? AllPeriods : AllPeriods.Take(AllPeriods.Length - 1);

        /// <summary>
        /// Order matters: Quarter Legacy must stay last for the Periods filter above.
        /// </summary>
        private static readonly ValueDescription<SlicePeriod>[] AllPeriods = new ValueDescription<SlicePeriod>[]
        {
            new(SlicePeriod.Year, "Year"),
            new(SlicePeriod.Quarter, "Quarter"),
            new(SlicePeriod.Month, "Month"),
            new(SlicePeriod.FromSeries, "From series"),
            new(SlicePeriod.Custom, "Custom ranges"),
            new(SlicePeriod.CustomPointsInTime, "Custom points in time"),
            new(SlicePeriod.QuarterLegacy, "Quarter Legacy")
        };

        /// <summary>
        /// Labels for the three values the RebaseOption setter accepts.
        /// </summary>
        public static readonly ValueDescription<SliceRebaseOption>[] RebaseOptions =
        {
            ValueDescription.Create(SliceRebaseOption.None, "No rebase"),
            ValueDescription.Create(SliceRebaseOption.Normal, "Rebase with base value"),
            ValueDescription.Create(SliceRebaseOption.Additive, "Additive rebase with base value")
        };

        /// <summary>
        /// Reacts only to list channels: their IsIncluded value is copied to every sub-channel in
        /// one undo step. The flag is held during the copy, so the sub-channel changes do not
        /// re-enter this handler and the listener skips them too.
        /// </summary>
        private void ChannelPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            if (m_isDoingInternalUpdates.IsClaimed)
            {
                return;
            }

            var channel = (SliceChannelViewProperties)sender;
            if (!channel.IsList)
            {
                return;
            }

            using (m_isDoingInternalUpdates.Claim())
            {
                using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Changed list property"))
                {
                    foreach (var subChannel in channel.ListChannels)
                    {
                        ((SliceChannelViewProperties)subChannel).IsIncluded = channel.IsIncluded;
                    }

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Reloads the stored settings from the calculation result; without a result the current
        /// values stay as they are. Loaded rows then lose their new flags. Because every flag was
        /// just cleared, both checks below always hold, so each list ends with exactly one fresh
        /// placeholder row.
        /// </summary>
        private void OnChannelsUpdated()
        {
            using (m_isDoingInternalUpdates.Claim())
            {
                var analysis = m_document.GetCalculationResult(m_analysisId);
                if (analysis?.AnalysisProperties == null)
                {
                    return;
                }

                analysis.AnalysisProperties.LoadRecord(this, m_converter);

                foreach (var c in CustomPointsInTime.PointsInTime)
                {
                    c.IsNew = false;
                    c.IsNewItem = false;
                }

                foreach (var c in CustomProperties.Periods)
                {
                    c.IsNewItem = false;
                }

                if (CustomPointsInTime.PointsInTime.All(p => !p.IsNewItem))
                {
                    CustomPointsInTime.PointsInTime.Add(new CustomPointInTimeProperties { IsNewItem = true });
                }

                if (CustomProperties.Periods.All(p => !p.IsNewItem))
                {
                    CustomProperties.Periods.Add(new CustomSlicePeriod { IsNewItem = true });
                }

                // A series source that no visible channel carries is cleared, which then makes the
                // validation indexer report that a series must be selected.
                if (!SeriesSliceSourceId.IsNullOrEmpty() && VisibleChannels.All(c => c.AnalysisChannelId != SeriesSliceSourceId))
                {
                    SeriesSliceSourceId = string.Empty;
                }
            }
        }

        /// <summary>
        /// The three ICommandTarget members pass routed command events to the helper that holds the
        /// Help handler.
        /// </summary>
        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e)
        {
            m_routedCommandHelper.PreviewExecute(e);
        }

        void ICommandTarget.Execute(ExecutedRoutedEventArgs e)
        {
            m_routedCommandHelper.Execute(e);
        }

        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e)
        {
            m_routedCommandHelper.CanExecute(e);
        }

        public AnalysisViewHelperInstance<SliceChannelViewProperties> Helper { get; private set; }
        /// <summary>
        /// No object-level error is reported; validation is per column only.
        /// </summary>
        public string Error => string.Empty;

        /// <summary>
        /// Normal rebase with a base value of 0 is rejected; an empty series source id is reported
        /// whenever it is empty, whatever the period; any other column yields no message.
        /// </summary>
        public string this[string columnName] => columnName switch
        {
            nameof(RebaseBaseValue) when RebaseOption == SliceRebaseOption.Normal && RebaseBaseValue == 0 =>
                "Rebase value cannot be 0 when using normal rebase",
            nameof(SeriesSliceSourceId) when string.IsNullOrEmpty(SeriesSliceSourceId) => "A series must be selected",
            _ => string.Empty
        };
    }
}
