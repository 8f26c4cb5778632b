/*
 * Provides the view models that edit one zero-coupon rate analysis: epochs that pass drag-and-drop
 * transactions to their owning ZeroRateViewProperties, a provider that exposes the segments of the
 * selected epoch and moves channels between them, and per-channel settings that switch between
 * metadata-derived and user-entered values. ZeroRateViewProperties sets each epoch's Owner and
 * calls each added channel's Initialize before the drag methods are used. The provider's
 * Initialize must receive a document before CategorizeSeries opens an undo transaction or the
 * indexer builds segment views. A channel decides whether automatic values apply each time
 * EvaluateAutomaticValues runs for a segment that includes it.
 */
namespace Belnetor.MainApp.Documents
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Dynamic;
    using System.Linq;
    using System.Windows;
    using System.Xml.Linq;

    using ZallaRen.Analytics.Analyses.YieldCurve;
    using ZallaRen.AnalyticsProperties;
    using ZallaRen.AnalyticsProperties.Analyses.ZeroRate;
    using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Extensions;
    using ZallaRen.Common.Numerics;
    using ZallaRen.WpfClient.Utilities;
    using ZallaRen.WpfClient.ViewModels;

    using Telerik.Windows.Controls;

    using XamlToys;

    using YieldCurvePropertyFilter = System.Func<System.Collections.Generic.IDictionary<string, object>, string>;

    /// <summary>
    /// Epoch settings that pass drag-and-drop transaction calls to Owner; Owner must be set before
    /// any of the three methods runs, and ZeroRateViewProperties assigns it whenever its epoch
    /// collection changes.
    /// </summary>
    public sealed class ZeroCouponEpochViewProperties : ZeroCouponEpochSetting, IDropTransactionProvider
    {
        /// <summary>
        /// Marks an epoch created because the loaded settings held none; while any epoch has it,
        /// the next reported property change is recorded as a whole-properties change and the flag
        /// is cleared on every epoch.
        /// </summary>
        public bool IsNew { get; set; }
        public ZeroRateViewProperties Owner { get; set; }

        /// <summary>
        /// All three methods delegate to the owner's single drag transaction, so begin, abort and
        /// commit from any epoch or channel act on the same shared undo transaction.
        /// </summary>
        public void BeginTransaction()
        {
            this.Owner.BeginDrag("Moved series");
        }

        public void AbortTransaction()
        {
            this.Owner.AbortDrag();
        }

        public void CommitTransaction()
        {
            this.Owner.CommitDrag();
        }
    }

    /// <summary>
    /// Exposes, per segment type, a view over the selected epoch's segment and the full channel
    /// list, and recategorises channels within that epoch.
    /// </summary>
    public sealed class ZeroRateChannelProvider : PropertyChangedBase
    {
        private readonly ZeroRateViewProperties m_zeroRateViewProperties;
        private readonly ObservableCollection<ZeroRateChannelViewProperties> m_channels;

        private ZeroCouponEpochSetting m_selectedEpoch;
        /// <summary>
        /// Null until Initialize runs; passed to each segment view and used for the undo
        /// transaction in CategorizeSeries.
        /// </summary>
        private IManuscriptDataViewModel m_document;

        public ZeroRateChannelProvider(
            ZeroRateViewProperties zeroRateViewProperties,
            ObservableCollection<ZeroRateChannelViewProperties> channels)
        {
            // Any add, remove or reset of the channel list raises "Item[]", so WPF bindings on the
            // indexer re-query and get new segment views over the updated list.
            channels.CollectionChanged += (sender, e) => this.OnPropertyChanged("Item[]");
            m_zeroRateViewProperties = zeroRateViewProperties;
            m_channels = channels;
        }

        /// <summary>
        /// Raising "Item[]" here rebuilds segment views that were created before a document was
        /// available.
        /// </summary>
        public void Initialize(IManuscriptDataViewModel document)
        {
            m_document = document ??
                throw new ArgumentNullException(nameof(document));

            this.OnPropertyChanged("Item[]");
        }

        /// <summary>
        /// Moves the selected channels into the selected epoch's segment of the given type as one
        /// undo step. It does nothing without a selected epoch, with no selected items, or when the
        /// epoch has no segment of that type. Example: channel A sits in Swap and is categorised to
        /// Interest; Interest gains an included definition for A, then Swap loses every definition
        /// with A's channel id.
        /// </summary>
        public void CategorizeSeries(
            ZeroRateChannelViewProperties[] selectedItems,
            ZeroCouponSegmentType segmentType)
        {
            if (m_selectedEpoch == null || (selectedItems == null || selectedItems.Length == 0))
            {
                return;
            }

            // SingleOrDefault throws if the epoch holds two segments of the same type.
            var destSegment = m_selectedEpoch.Segments.SingleOrDefault(a => a.SegmentType == segmentType);
            if (destSegment == null)
            {
                return;
            }

            using (var undoTransaction = new ManuscriptViewModelUndoTransaction(m_document, "Categorized series"))
            {
                // Adds a definition for every selected channel that the destination does not
                // already hold, so recategorising into the same segment adds nothing.
                for (int i = 0; i < selectedItems.Length; i++)
                {
                    string channelid = selectedItems[i].AnalysisChannelId;
                    if (destSegment.SeriesCollection.Any(a => a.ChannelId == channelid))
                    {
                        continue;
                    }

                    destSegment.SeriesCollection.Add(
                        new ZeroCouponInputSeriesDefinition()
                        {
                            IsIncluded = true,
                            ChannelId = channelid
                        });
                }

                // Removal covers only the other segments, so a channel already in the destination
                // keeps its existing definition and its IsIncluded state.
                foreach (ZeroCouponSegment segment in m_selectedEpoch.Segments.Where(a => a.SegmentType != segmentType))
                {
                    ObservableCollection<ZeroCouponInputSeriesDefinition> seriesCollection = segment.SeriesCollection;
                    for (int i = 0; i < selectedItems.Length; i++)
                    {
                        string channelid = selectedItems[i].AnalysisChannelId;
                        // ToList copies the matches first, so removing inside the loop does not
                        // change the collection being enumerated.
                        foreach (var seriesDef in seriesCollection.Where(a => a.ChannelId == channelid).ToList())
                        {
                            seriesCollection.Remove(seriesDef);
                        }
                    }
                }

                // Committing before the using block ends records both the additions and removals
                // under "Categorized series".
                undoTransaction.Commit();
            }
        }

        /// <summary>
        /// Set by ZeroRateViewProperties.SelectedEpoch; raising "Item[]" makes each indexer binding
        /// rebuild for the new epoch's segments.
        /// </summary>
        public ZeroCouponEpochSetting SelectedEpoch
        {
            get => m_selectedEpoch;
            set
            {
                if (value != m_selectedEpoch)
                {
                    m_selectedEpoch = value;
                    this.OnPropertyChanged(nameof(SelectedEpoch));
                    this.OnPropertyChanged("Item[]");
                }
            }
        }

        /// <summary>
        /// Returns null while no epoch is selected; otherwise builds a new
        /// ZeroRateSegmentViewProperties on every read. Single throws if the epoch lacks a segment
        /// of the type or has several; epochs from CreateStandardEpoch hold exactly one each of
        /// Interest, FraImm and Swap.
        /// </summary>
        public ZeroRateSegmentViewProperties this[ZeroCouponSegmentType type]
        {
            get
            {
                if (m_selectedEpoch == null)
                {
                    return null;
                }

                var selectedSegment = m_selectedEpoch.Segments.Single(a => a.SegmentType == type);

                return new ZeroRateSegmentViewProperties(m_document, 
                    m_zeroRateViewProperties,
                    m_channels, 
                    selectedSegment,
                    m_selectedEpoch);
            }
        }
    }

    /// <summary>
    /// Settings for one input channel. Each Current property returns the metadata-derived value
    /// when CanUseAutoValues is true and MaturitySetting is Automatic, otherwise the stored value;
    /// every Current setter writes the stored value.
    /// </summary>
    public sealed class ZeroRateChannelViewProperties :
        ZeroRateChannelProperties,
        IStandardChannelView,
        IDropTransactionProvider
    {
        private static readonly IEnumerable<ValueDescription<YieldRateType>> AllYieldRates =
            new[]
                {
                    ValueDescription.Create(YieldRateType.Effective, "Effective"),
                    ValueDescription.Create(YieldRateType.Simple, "Simple")
                };

        /// <summary>
        /// MaturitySettings drops the Automatic entry whenever automatic values are unavailable.
        /// </summary>
        private static readonly IEnumerable<ValueDescription<ZeroCouponMaturitySettingType>> AllMaturitySettings =
            new[]
                {
                    ValueDescription.Create(ZeroCouponMaturitySettingType.Automatic, "Automatic"),
                    ValueDescription.Create(ZeroCouponMaturitySettingType.CustomPeriod, "Custom")
                };

        private string m_description;
        private bool m_hasInputError;
        private IManuscriptDataViewModel m_document;
        private YieldRateType m_automaticRateType;
        /// <summary>
        /// The automatic fields keep the last values read from Meta; each changes only when its own
        /// lookup succeeds, so values from an earlier evaluation remain when a later lookup fails.
        /// </summary>
        private int m_automaticCount;
        private SeriesCalendarFrequency m_automaticUnit;
        private int m_automaticPosition;
        private bool m_canUseAutoValues;
        private int m_automaticTradeDayOffset;
        private ZeroRateViewProperties m_zeroRateProperties;

        /// <summary>
        /// Called by ZeroRateViewProperties when the channel is added; the document backs the
        /// maturity-setting undo transaction and zeroRateProperties receives the drag calls.
        /// </summary>
        public void Initialize(IManuscriptDataViewModel document, ZeroRateViewProperties zeroRateProperties)
        {
            m_document = document;
            m_zeroRateProperties = zeroRateProperties;
        }

        /// <summary>
        /// Copied from the calculation result's internal channel settings; while null,
        /// EvaluateAutomaticValues changes nothing.
        /// </summary>
        public MetaAttributeCollection Meta { get; set; }

        /// <summary>
        /// Called by ZeroRateViewProperties.EvaluateIsIncluded for each segment of the selected
        /// epoch that includes this channel. It reads the metadata values, decides CanUseAutoValues
        /// by segment type, then notifies every derived property. Example: in Swap with both a rate
        /// type and a maturity the flag becomes true; with a rate type only it stays false.
        /// </summary>
        public void EvaluateAutomaticValues(ZeroCouponSegmentType currentSegment)
        {
            var meta = this.Meta;
            if (meta == null)
            {
                // No meta data
                return;
            }

            // Starting from false on each run means a channel evaluated for a segment whose
            // condition fails loses automatic values; when several segments include the channel,
            // the last call decides.
            bool canUseAutoValues = false;

            if (YieldCurveAutomaticValueProvider.TryGetTradeDayOffset(meta, out var tradeDayOffset))
            {
                m_automaticTradeDayOffset = tradeDayOffset;
            }

            if (YieldCurveAutomaticValueProvider.TryGetRatePosition(meta, out var position))
            {
                m_automaticPosition = position;
                // The FRA (IMM) segment needs only a position from the metadata. Segment types
                // not listed here never enable automatic values.
                if (currentSegment == ZeroCouponSegmentType.FraImm)
                {
                    canUseAutoValues = true;
                }
            }

            bool maturityChanged = false;
            if (YieldCurveAutomaticValueProvider.TryGetMaturityCount(meta, out double numDays))
            {
                // The count is cast to int, dropping any fractional part.
                var countUnits = MaturityHelper.TranslateDaysToUnitAndCount(numDays);
                m_automaticCount = (int)countUnits.Item1;
                m_automaticUnit = countUnits.Item2;
                maturityChanged = true;
                // The interest rate segment accepts automatic values only when the maturity resolves
                // to days. A maturity that translates to weeks, months or years leaves the series
                // on manual settings.
                if (currentSegment == ZeroCouponSegmentType.Interest && m_automaticUnit == SeriesCalendarFrequency.Daily)
                {
                    canUseAutoValues = true;
                }
            }

            if (YieldCurveAutomaticValueProvider.TryGetYieldRateType(meta, out var rateType))
            {
                m_automaticRateType = rateType;
                // The swap segment needs both a rate type and a maturity from the metadata.
                // The maturity check runs first so that maturityChanged is known here.
                if (currentSegment == ZeroCouponSegmentType.Swap && maturityChanged == true)
                {
                    canUseAutoValues = true;
                }
            }

            // The Current properties can change even when the flag does not, so they are notified
            // unconditionally after it.
            this.CanUseAutoValues = canUseAutoValues;

            this.OnPropertyChanged(nameof(IsSettingsEnabled));
            this.OnPropertyChanged(nameof(CurrentPosition));
            this.OnPropertyChanged(nameof(CurrentTradeDayOffset));
            this.OnPropertyChanged(nameof(CurrentRateType));
            this.OnPropertyChanged(nameof(CurrentCount));
            this.OnPropertyChanged(nameof(CurrentUnit));
            this.OnPropertyChanged(nameof(this.MaturitySettings));
            this.OnPropertyChanged(nameof(this.CurrentMaturitySetting));
        }

        public bool CanUseAutoValues
        {
            get => m_canUseAutoValues;
            private set
            {
                this.UpdateProperty(ref m_canUseAutoValues, value, "CanUseAutoValues");
            }
        }

        /// <summary>
        /// The inverse of the condition the Current getters use: editing is disabled only while
        /// automatic values are usable and Automatic is chosen.
        /// </summary>
        public bool IsSettingsEnabled
        {
            get
            {
                if (!this.CanUseAutoValues)
                {
                    return true;
                }
                else if (this.MaturitySetting != ZeroCouponMaturitySettingType.Automatic)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The setter writes Position even in automatic mode; such edits stay hidden behind the
        /// automatic value until Custom is chosen.
        /// </summary>
        public int CurrentPosition
        {
            get
            {
                if (this.CanUseAutoValues && this.MaturitySetting == ZeroCouponMaturitySettingType.Automatic)
                {
                    return m_automaticPosition;
                }

                return this.Position;
            }
            set
            {
                this.Position = value;
            }
        }

        public int CurrentTradeDayOffset
        {
            get
            {
                if (this.CanUseAutoValues && this.MaturitySetting == ZeroCouponMaturitySettingType.Automatic)
                {
                    return m_automaticTradeDayOffset;
                }

                return this.TradeDayOffset;
            }
            set
            {
                this.TradeDayOffset = value;
            }
        }

        public YieldRateType CurrentRateType
        {
            get
            {
                if (this.CanUseAutoValues && this.MaturitySetting == ZeroCouponMaturitySettingType.Automatic)
                {
                    return m_automaticRateType;
                }

                return this.YieldRate;
            }
            set
            {
                this.YieldRate = value;
            }
        }

        public int CurrentCount
        {
            get
            {
                if (this.CanUseAutoValues && this.MaturitySetting == ZeroCouponMaturitySettingType.Automatic)
                {
                    return m_automaticCount;
                }

                return this.Count;
            }
            // Skips the write and notification when the stored Count already approximately equals
            // the value.
            set
            {
                if (!NumericalUtilities.AreValuesApproximatelyEqual(this.Count, value))
                {
                    this.Count = value;
                    this.OnPropertyChanged(nameof(CurrentCount));
                }
            }
        }

        public SeriesCalendarFrequency CurrentUnit
        {
            get
            {
                if (this.CanUseAutoValues && this.MaturitySetting == ZeroCouponMaturitySettingType.Automatic)
                {
                    return m_automaticUnit;
                }

                return this.Unit;
            }
            set
            {
                this.Unit = value;
            }

        }

        /// <summary>
        /// Reports Custom whenever automatic values are unusable, even if the stored
        /// MaturitySetting is Automatic.
        /// </summary>
        public ZeroCouponMaturitySettingType CurrentMaturitySetting
        {
            get
            {
                if (this.CanUseAutoValues && this.MaturitySetting == ZeroCouponMaturitySettingType.Automatic)
                {
                    return ZeroCouponMaturitySettingType.Automatic;
                }

                return ZeroCouponMaturitySettingType.CustomPeriod;
            }

            set
            {
                // Inside one undo transaction, copies every automatic value into the stored
                // settings before switching MaturitySetting. Example: in automatic mode showing 3
                // Monthly, choosing Custom stores Count 3 and Unit Monthly, so the displayed
                // values do not jump.
                if (value != this.CurrentMaturitySetting)
                {
                    using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Change of maturity setting"))
                    {
                        this.CurrentCount = m_automaticCount;
                        this.CurrentUnit = m_automaticUnit;
                        this.CurrentRateType = m_automaticRateType;
                        this.CurrentPosition = m_automaticPosition;
                        this.CurrentTradeDayOffset = m_automaticTradeDayOffset;
                        this.MaturitySetting = value;

                        transaction.Commit();
                    }
                }
            }
        }

        public string AnalysisChannelId { get; set; }

        public string Description
        {
            get => m_description;
            set => this.UpdateProperty(ref m_description, value, nameof(Description));
        }

        public bool HasInputError
        {
            get => m_hasInputError;
            set => this.UpdateProperty(ref m_hasInputError, value, nameof(HasInputError));
        }

        /// <summary>
        /// Maps changes of the stored properties to their Current counterparts so bindings on the
        /// Current properties refresh; a MaturitySetting change also affects IsSettingsEnabled.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            switch (e.PropertyName)
            {
                case "Unit":
                    this.OnPropertyChanged(nameof(CurrentUnit));
                    break;
                case "YieldRate":
                    this.OnPropertyChanged(nameof(CurrentRateType));
                    break;
                case "Count":
                    this.OnPropertyChanged(nameof(CurrentCount));
                    break;
                case "MaturitySetting":
                    this.OnPropertyChanged(nameof(IsSettingsEnabled));
                    this.OnPropertyChanged(nameof(CurrentMaturitySetting));
                    break;
                case "Position":
                    this.OnPropertyChanged(nameof(CurrentPosition));
                    break;
                case "TradeDayOffset":
                    this.OnPropertyChanged(nameof(CurrentTradeDayOffset));
                    break;
            }
        }

        public IEnumerable<ValueDescription<SeriesCalendarFrequency>> Units => YieldCurveViewProperties.AllCountUnits.Wrap();
        public IEnumerable<ValueDescription<YieldRateType>> YieldRates => AllYieldRates.Wrap();

        /// <summary>
        /// Yields in list order: Custom always, Automatic only while CanUseAutoValues is true.
        /// </summary>
        public IEnumerable<ValueDescription<ZeroCouponMaturitySettingType>> MaturitySettings
        {
            get
            {
                foreach (var item in AllMaturitySettings)
                {
                    if (item.Value != ZeroCouponMaturitySettingType.Automatic || this.CanUseAutoValues)
                    {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// These explicit implementations use the ZeroRateViewProperties passed to Initialize, so
        /// they need Initialize to have run.
        /// </summary>
        void IDropTransactionProvider.BeginTransaction()
        {
            m_zeroRateProperties.BeginDrag("Moved series");
        }

        void IDropTransactionProvider.AbortTransaction()
        {
            m_zeroRateProperties.AbortDrag();
        }

        void IDropTransactionProvider.CommitTransaction()
        {
            m_zeroRateProperties.CommitDrag();
        }
    }

}
