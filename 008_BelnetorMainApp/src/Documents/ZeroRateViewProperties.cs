/*
 * ZeroRateViewProperties is the view model for a zero-coupon rate analysis's settings. It loads
 * the channel list, epochs and outputs from the document's calculation result, reports user edits
 * back to the document, and keeps NotIncludedChannels matched to the selected epoch. Initialize
 * installs a property-change listener, loads the current result, and subscribes to manuscript
 * changes that trigger a reload. Loads run under an InProgressFlag claim so the listener and
 * ChannelPropertiesChanged do not report them as edits. Adding or removing channels updates series
 * definitions in every epoch, and drags from epochs or channels share one undo transaction held
 * here.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.ZeroRate;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.ZeroRate;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;

namespace Belnetor.MainApp.Documents
{
    public sealed class ZeroRateViewProperties : ZeroRateProperties, IAnalysisViewModel, ICommandTarget
    {
        public static readonly RoutedCommand CategorizeChannel = new RoutedUICommand("Categorize channel", nameof(CategorizeChannel), typeof(BelnetorCommands));
        
        private readonly IConverter m_converter;
        private readonly RecordFactory m_recordFactory;
        private IManuscriptDataViewModel m_document;
        private ZeroCouponEpochSetting m_selectedEpoch;
        private bool m_isInitializedWithData;
        /// <summary>
        /// Claimed for the whole of UpdateChannelsFromResult; the listener and
        /// ChannelPropertiesChanged check it to ignore changes made while loading.
        /// </summary>
        private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();
        private Guid m_analysisId;
        private ZeroCouponOutputDefinition m_selectedOutput;
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        /// <summary>
        /// Non-null between BeginDrag and CommitDrag or AbortDrag; while set, the listener does not
        /// re-run EvaluateIsIncluded.
        /// </summary>
        private ManuscriptViewModelUndoTransaction m_dragAndDropTransaction;

        /// <summary>
        /// Channels is created before ChannelProvider because the provider subscribes to it. The
        /// epoch handlers cast every epoch to ZeroCouponEpochViewProperties, which throws
        /// InvalidCastException for any other epoch type.
        /// </summary>
        public ZeroRateViewProperties(IConverter converter, RecordFactory recordFactory, IShowHelpTopic showHelp, IViewPropertiesState state)
        {
            m_converter = converter;
            m_recordFactory = recordFactory;
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x=>showHelp.Show("zerocouponrateanalysis"));
            State = state;
            Channels = new ObservableCollection<ZeroRateChannelViewProperties>();
            Channels.CollectionChanged += HandleChannelsChanged;
            ChannelProvider = new ZeroRateChannelProvider(this, Channels);
            NotIncludedChannels = new ObservableCollection<ZeroRateChannelViewProperties>();
            NotIncludedChannels.CollectionChanged += (sender, a) =>
                {
                    OnPropertyChanged(nameof(HasNotIncludedChannels));
                };
            m_recordFactory.RegisterType<ZeroCouponEpochSetting, ZeroCouponEpochViewProperties>();
            AddEpochCommand = new DelegateCommand<object>(ExecuteAddEpoch);
            AddOutputCommand = new DelegateCommand<object>(ExecuteAddOutput);
            // The command can run only while more than one epoch exists, so the last epoch cannot
            // be removed through it.
            RemoveEpochCommand = new DelegateCommand<object>(ExecuteRemoveEpoch, a => Epochs.Epochs.Count > 1);
            CategorizeChannelCommand = new DelegateCommand<ZeroCouponSegmentType?>(HandleCategorizeChannels);
            Epochs.Epochs.CollectionChanged += HandleEpochsChanged;
            // The SelectedOutput setter ignores null, so a removed selection is cleared through
            // the field here.
            Outputs.Outputs.CollectionChanged += (sender, e) =>
                {
                    if (m_selectedOutput != null && !Outputs.Outputs.Contains(m_selectedOutput))
                    {
                        m_selectedOutput = null;
                        OnPropertyChanged(nameof(SelectedOutput));
                    }
                    OnPropertyChanged(nameof(HasOutputDefinitions));
                };
        }

        /// <summary>
        /// Owner is reassigned on all epochs, not only new items, which also covers changes that
        /// carry no NewItems.
        /// </summary>
        private void HandleEpochsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RemoveEpochCommand.RaiseCanExecuteChanged();
            foreach (ZeroCouponEpochViewProperties epoch in Epochs.Epochs.Cast<ZeroCouponEpochViewProperties>())
            {
                epoch.Owner = this;
            }
        }

        public DelegateCommand<object> RemoveEpochCommand { get; }

        private void ExecuteRemoveEpoch(object obj)
        {
            if (SelectedEpoch != null)
            {
                Epochs.Epochs.Remove(SelectedEpoch);
            }
        }

        public ICommand AddOutputCommand { get; }

        public bool HasOutputDefinitions => Outputs.Outputs.Count > 0;
        private void ExecuteAddOutput(object obj)
        {
            // A new output starts active with a fresh channel id and becomes the selection.
            var output = new ZeroCouponOutputDefinition() { IsActive = true, ChannelId = Manuscript.CreateChannelId()  };
            Outputs.Outputs.Add(output);
            SelectedOutput = output;
        }

        public ZeroCouponOutputDefinition SelectedOutput
        {
            get => m_selectedOutput;
            // Null is ignored, so the selection cannot be cleared through this setter.
            set 
            {
                if (value != m_selectedOutput && value != null)
                {
                    m_selectedOutput = value;
                    OnPropertyChanged(nameof(SelectedOutput));
                }
             }
        }

        public ICommand AddEpochCommand { get; }
        /// <summary>
        /// The new epoch's channels are placed by metadata, and selecting it re-evaluates which
        /// channels are included.
        /// </summary>
        private void ExecuteAddEpoch(object obj)
        {
            var epoch = CreateStandardEpoch();
            Epochs.Epochs.Add(epoch);
            SelectedEpoch = epoch;
        }

        /// <summary>
        /// Builds one epoch with segments in the order Interest, FraImm, Swap, whichever
        /// channels exist. Each channel is placed by its automatic segment type, and channels typed
        /// None go into no segment.
        /// </summary>
        private ZeroCouponEpochViewProperties CreateStandardEpoch()
        {
            var epoch = new ZeroCouponEpochViewProperties();
            // Only the FraImm segment starts with PreferBeforePrevious set.
            var zeroSegment = new ZeroCouponSegment() {SegmentType = ZeroCouponSegmentType.Interest, PreferBeforePrevious = false};
            var primarySegment = new ZeroCouponSegment() { SegmentType = ZeroCouponSegmentType.FraImm, PreferBeforePrevious = true };
            var secondarySegment = new ZeroCouponSegment() { SegmentType = ZeroCouponSegmentType.Swap, PreferBeforePrevious = false };
            foreach (ZeroRateChannelViewProperties channel in Channels)
            {
                var ruleBasedSegmentType = ZeroCouponSegmentEvaluator.GetAutomaticSegmentType(channel.Meta);
                switch (ruleBasedSegmentType)
                {
                    case ZeroCouponSegmentType.FraImm:
                        primarySegment.SeriesCollection.Add(new ZeroCouponInputSeriesDefinition() { IsIncluded = true, ChannelId = channel.AnalysisChannelId});
                        break;

                    case ZeroCouponSegmentType.Interest:
                        zeroSegment.SeriesCollection.Add(new ZeroCouponInputSeriesDefinition() { IsIncluded = true, ChannelId = channel.AnalysisChannelId });
                        break;

                    case ZeroCouponSegmentType.Swap:
                        secondarySegment.SeriesCollection.Add(new ZeroCouponInputSeriesDefinition() { IsIncluded = true, ChannelId = channel.AnalysisChannelId });
                        break;
                    case ZeroCouponSegmentType.None:
                        break;
                    default:
                        // Any segment type other than the four handled here throws.
                        throw new InvalidOperationException("Unknown segment type " + ruleBasedSegmentType);
                }
            }

            epoch.Segments.Add(zeroSegment);
            epoch.Segments.Add(primarySegment);
            epoch.Segments.Add(secondarySegment);
            return epoch;
        }

        public ObservableCollection<ZeroRateChannelViewProperties> Channels { get; }
        public ZeroRateChannelProvider ChannelProvider { get; }
        public FillDownHandler<ZeroRateChannelViewProperties> FillDownHandler { get; private set; }
        public IViewPropertiesState State { get; }

        #region IAnalysisViewModel

        /// <summary>
        /// Order matters: the listener is installed first, then the load runs under the
        /// internal-update claim, and IsInitializedWithData is set last so channel events raised
        /// during the first load are not reported.
        /// </summary>
        void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            m_document = document;
            PropertyChangeListener.Listen(
                this,
                (path, itemsInPath, propertyName, source) =>
                {
                    // When any epoch is IsNew, the first change is reported as a whole-properties
                    // change with a description, every IsNew flag is cleared, and the early return
                    // skips EvaluateIsIncluded for that change. Otherwise the change is forwarded
                    // with its path details.
                    if (!m_isDoingInternalUpdates.IsClaimed)
                    {
                        var epochs = Epochs.Epochs;
                        if(epochs.Cast<ZeroCouponEpochViewProperties>().Any(a => a.IsNew))
                        {
                            var description = ManuscriptPropertiesBase.GetPropertyDescription(source, propertyName);
                            epochs.Cast<ZeroCouponEpochViewProperties>().ForEach(p => {p.IsNew = false;});
                            m_document.PropertiesChanged(m_analysisId, this, null, string.Format(CultureInfo.CurrentCulture, "Change of {0}", description), null);
                            return;
                        }
                        else
                        {
                            m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName, null, null);
                        }
                    }

                    // Epoch and SeriesCollection changes re-evaluate included channels, but not
                    // during a drag transaction.
                    if (m_dragAndDropTransaction == null)
                    {
                        if (propertyName == nameof(Epochs) || propertyName == nameof(ZeroCouponSegment.SeriesCollection))
                        {
                            EvaluateIsIncluded();
                        }
                    }
                });
            // FillDownHandler stays null until Initialize runs.
            FillDownHandler = new FillDownHandler<ZeroRateChannelViewProperties>(m_document);

            ChannelProvider.Initialize(m_document);
            ManuscriptDataChangedEventManager.AddHandler(m_document, ManuscriptChanged);

            ReadOnlyCalculationResult calculationResult = m_document.GetCalculationResult(m_analysisId);
            UpdateChannelsFromResult(calculationResult);
            IsInitializedWithData = true;
        }

        /// <summary>
        /// Does nothing unless the result carries ZeroRateInternalData with properties. It applies
        /// those properties onto this object, syncs Channels, copies channel metadata, creates a
        /// default epoch if there is none, and repairs the epoch and output selections.
        /// </summary>
        private void UpdateChannelsFromResult(ReadOnlyCalculationResult calculationResult)
        {
            using (m_isDoingInternalUpdates.Claim())
            {
                if (calculationResult?.InternalSettings is ZeroRateAnalysis.ZeroRateInternalData settings && settings.Properties != null)
                {
                    ManuscriptUtilities.ApplyProperties2<ZeroRateProperties>(settings.Properties, this, m_recordFactory, null);
                    AnalysisViewHelper.UpdateChannelsFromPreparedResult(
                        calculationResult,
                        Channels,
                        ChannelPropertiesChanged,
                        m_converter);
                    // Meta is replaced only when the result holds metadata for the channel;
                    // otherwise the previous Meta is kept.
                    foreach (var channel in Channels)
                    {
                        IInternalChannelSettings internalSettings = calculationResult.FindInternalChannelSettings(channel.AnalysisChannelId);
                        if (internalSettings?.MetaAttributes != null)
                        {
                            channel.Meta = internalSettings.MetaAttributes;
                        }
                    }

                    var epochs = Epochs.Epochs;
                    // The generated epoch is flagged IsNew so the listener records the first later
                    // change as a whole-properties change.
                    if (epochs.Count == 0)
                    {
                        var newEpoch = CreateStandardEpoch();
                        newEpoch.IsNew = true;
                        epochs.Add(newEpoch);
                    }

                    if (SelectedEpoch == null || !epochs.Contains(SelectedEpoch))
                    {
                        // Epochs are non-empty at this point, so a stale or missing selection
                        // always resolves to the first epoch.
                        SelectedEpoch = epochs.FirstOrDefault();
                    }

                    var outputs = Outputs.Outputs;
                    if (SelectedOutput == null || !outputs.Contains(SelectedOutput))
                    {
                        // When there are no outputs, the setter ignores the null and the selection
                        // is left as it was.
                        SelectedOutput = outputs.FirstOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// Forwards a channel's property changes to the document as a change of this analysis.
        /// </summary>
        private void ChannelPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            // Channel edits are forwarded only after Initialize has finished and outside internal
            // updates. This keeps populating the channels from being reported as user changes.
            if (m_isInitializedWithData && !m_isDoingInternalUpdates.IsClaimed)
            {
                m_document.ChannelPropertiesChanged(m_analysisId, this, (IStandardChannelView)sender, e.PropertyName, null);
            }
        }

        #endregion

        public bool IsBusyDuringCalculate => false;

        /// <summary>
        /// Pushes the epoch to ChannelProvider, then re-evaluates included channels for it, before
        /// notifying.
        /// </summary>
        public ZeroCouponEpochSetting SelectedEpoch
        {
            get => m_selectedEpoch;
            set
            {
                if (value != m_selectedEpoch)
                {
                    m_selectedEpoch = value;
                    ChannelProvider.SelectedEpoch = value;
                    EvaluateIsIncluded();
                    OnPropertyChanged(nameof(SelectedEpoch));
                }
            }
        }

        public bool IsInitializedWithData
        {
            get => m_isInitializedWithData;
            private set => UpdateProperty(ref m_isInitializedWithData, value, nameof(IsInitializedWithData));
        }

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

        /// <summary>
        /// The three routed-command members delegate to the helper, where the constructor registers
        /// only the Help handler.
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


        /// <summary>
        /// Add initialises each channel and puts an included definition in the segment of its
        /// automatic type in every epoch, unless one exists already. Remove deletes all the
        /// channel's definitions from that segment in every epoch; definitions moved to other
        /// segments stay. Replace, Move and Reset change no definitions.
        /// </summary>
        private void HandleChannelsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (ZeroRateChannelViewProperties addedChannel in e.NewItemsOrEmpty<ZeroRateChannelViewProperties>())
                    {
                        addedChannel.Initialize(m_document, this);
                        var segmentType = ZeroCouponSegmentEvaluator.GetAutomaticSegmentType(addedChannel.Meta);
                        string channelId = addedChannel.AnalysisChannelId;
                        DoActionOnSegmentType(segmentType, a =>
                        {
                            if (!a.SeriesCollection.Any(s => s.IsIncluded && s.ChannelId == channelId))
                            {
                                a.SeriesCollection.Add(new ZeroCouponInputSeriesDefinition() {IsIncluded = true, ChannelId = channelId});
                            }
                        });
                    }
                    OnPropertyChanged(nameof(NotIncludedChannels));
                    return;
                case NotifyCollectionChangedAction.Remove:
                    foreach (ZeroRateChannelViewProperties removedChannel in e.OldItemsOrEmpty<ZeroRateChannelViewProperties>())
                    {
                        var segmentType = ZeroCouponSegmentEvaluator.GetAutomaticSegmentType(removedChannel.Meta);
                        string channelId = removedChannel.AnalysisChannelId;
                        DoActionOnSegmentType(segmentType, a =>
                        {
                            var toRemove = a.SeriesCollection
                                .Where(s => s.ChannelId == channelId)
                                .ToArray();
                            foreach (var definition in toRemove)
                            {
                                a.SeriesCollection.Remove(definition);
                            }
                        });
                    }
                    OnPropertyChanged(nameof(NotIncludedChannels));
                    return;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                case NotifyCollectionChangedAction.Reset:
                    return;
                default:
                    // Any other action value throws.
                    throw new ArgumentOutOfRangeException(nameof(e));
            }
        }

        /// <summary>
        /// Applies the action to the segment of the given type in every epoch; None does nothing,
        /// and epochs without such a segment are skipped.
        /// </summary>
        private void DoActionOnSegmentType(ZeroCouponSegmentType segmentType, Action<ZeroCouponSegment> targetAction)
        {
            if (segmentType == ZeroCouponSegmentType.None)
            {
                return;
            }

            foreach (var epoch in Epochs.Epochs)
            {
                var segment = epoch.Segments.SingleOrDefault(a => a.SegmentType == segmentType);
                if (segment != null)
                {
                    targetAction(segment);
                }
            }
        }

        /// <summary>
        /// Reacts only to results for this analysis that are not yet calculated, reloading from
        /// them and then re-evaluating inclusion.
        /// </summary>
        private void ManuscriptChanged(object sender, PartialCalculationResult e)
        {
            if (!e.IsFor(m_analysisId) || e.Result.IsCalculated)
            {
                return;
            }
            UpdateChannelsFromResult(e.Result);
            EvaluateIsIncluded();
        }

        /// <summary>
        /// For each segment of the selected epoch, each channel with an included definition there
        /// gets EvaluateAutomaticValues for that segment type and counts as included. Example:
        /// channels A, B and C, with Interest including A and Swap holding B with IsIncluded false,
        /// leave B and C not included.
        /// </summary>
        private void EvaluateIsIncluded()
        {
            var epoch = SelectedEpoch;
            if (epoch == null)
            {
                return;
            }

            HashSet<ZeroRateChannelViewProperties> included = new HashSet<ZeroRateChannelViewProperties>();
            foreach (ZeroCouponSegment segment in epoch.Segments)
            {
                foreach (var channel in Channels.Where(c => segment.SeriesCollection.Any(a => a.IsIncluded && a.ChannelId == c.AnalysisChannelId)))
                {
                    channel.EvaluateAutomaticValues(segment.SegmentType);
                    included.Add(channel);
                }
            }

            // Clear and AddRange raise CollectionChanged, which updates HasNotIncludedChannels.
            NotIncludedChannels.Clear();
            NotIncludedChannels.AddRange(Channels.Where(a => !included.Contains(a)));
        }

        public bool HasNotIncludedChannels => NotIncludedChannels.Count > 0;
        public ObservableCollection<ZeroRateChannelViewProperties> NotIncludedChannels { get; }
        public ICommand CategorizeChannelCommand { get; }

        /// <summary>
        /// Needs a segment type and a non-empty selection; every selected item must be a
        /// ZeroRateChannelViewProperties or the cast throws.
        /// </summary>
        private void HandleCategorizeChannels(ZeroCouponSegmentType? segmentType)
        {
            if (segmentType != null && UncategorizedSelectedItems != null && UncategorizedSelectedItems.Count > 0)
            {
                ZeroRateChannelViewProperties[] selected = UncategorizedSelectedItems.Cast<ZeroRateChannelViewProperties>().ToArray();
                ChannelProvider.CategorizeSeries(selected, segmentType.Value);
            }
        }

        public IList UncategorizedSelectedItems { get; set; }

        public IEnumerable<ValueDescription<SeriesCalendarFrequency>> Units => YieldCurveViewProperties.AllCountUnits.Wrap();

        /// <summary>
        /// Called through IDropTransactionProvider by epochs and channels when a drag starts.
        /// </summary>
        public void BeginDrag(string description)
        {
            m_dragAndDropTransaction = new ManuscriptViewModelUndoTransaction(m_document, description);
        }

        /// <summary>
        /// Disposes without committing; does nothing when no drag is open.
        /// </summary>
        public void AbortDrag()
        {
            if (m_dragAndDropTransaction != null)
            {
                m_dragAndDropTransaction.Dispose();
                m_dragAndDropTransaction = null;
            }
        }

        /// <summary>
        /// Commits, disposes and clears the field, after which the listener runs EvaluateIsIncluded
        /// again.
        /// </summary>
        public void CommitDrag()
        {
            if (m_dragAndDropTransaction != null)
            {
                m_dragAndDropTransaction.Commit();
                m_dragAndDropTransaction.Dispose();
                m_dragAndDropTransaction = null;
            }
        }
    }
}
