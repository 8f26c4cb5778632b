/*
 * Copies the zero rate property tree onto another instance, and loads it from a property store.
 * ZeroRateProperties holds two nested objects, Epochs and Outputs, which are copied with
 * ApplyProperties2 and loaded with LoadNested under their own keys. Below them are record lists:
 * epochs, each with segments, each segment with series; and output definitions. These lists are
 * handled by ForEach and LoadChannels. Every ApplyTo copies a member only when the filter is null
 * or approves the instance and the member name, and it passes the filter down the tree. Record
 * values come from the store, else from an IPropertyDefault value, else from the default in the
 * call.
 */
using System;
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.ZeroRate
{
    // The members that the manuscript source generator makes for the zero rate properties, their
    // nested settings and record sets, written by hand in the shape of the checked-in output (see
    // YieldCurveSeriesDefinitions).
    public partial class ZeroRateProperties : IGeneratedApplyProperties<ZeroRateProperties>, IGeneratedLoadRecord
    {
        /// <summary>
        /// Casts the untyped target; a target of another type throws InvalidCastException.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((ZeroRateProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Epochs and Outputs are copied into the target's existing nested objects; the target's
        /// references are never reassigned.
        /// </summary>
        public virtual void ApplyTo(ZeroRateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) { throw new ArgumentNullException(nameof(target)); }

            if (filter == null || filter(this, "Epochs")) { ManuscriptUtilities.ApplyProperties2(Epochs, target.Epochs, recordFactory, filter); }
            if (filter == null || filter(this, "Outputs")) { ManuscriptUtilities.ApplyProperties2(Outputs, target.Outputs, recordFactory, filter); }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Each nested object is read from the store entry named by the last argument. Epochs
            // loads first, then Outputs, and only then is the state notice sent.
            RecordSetLoader.LoadNested(Epochs, __store, __converter, __factory, "Epochs");
            RecordSetLoader.LoadNested(Outputs, __store, __converter, __factory, "Outputs");
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }

    public partial class ZeroCouponEpochSettings : IGeneratedApplyProperties<ZeroCouponEpochSettings>, IGeneratedLoadRecord
    {
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((ZeroCouponEpochSettings)target, recordFactory, filter);
        }

        /// <summary>
        /// The Epochs list is copied record by record through ForEach, and the filter goes along
        /// with it.
        /// </summary>
        public virtual void ApplyTo(ZeroCouponEpochSettings target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) { throw new ArgumentNullException(nameof(target)); }

            if (filter == null || filter(this, "Epochs")) { ManuscriptUtilities.ForEach(Epochs, target.Epochs, recordFactory, filter); }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // The list is filled before DoneSettingPropertiesFromSet, so the notice sees the
            // loaded epochs.
            RecordSetLoader.LoadChannels(Epochs, __store, __converter, __factory);
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }

    public partial class ZeroCouponEpochSetting : IGeneratedApplyProperties<ZeroCouponEpochSetting>, IGeneratedLoadRecord
    {
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((ZeroCouponEpochSetting)target, recordFactory, filter);
        }

        /// <summary>
        /// Segments and Start are gated separately, so a filter that rejects "Segments" still lets
        /// Start through.
        /// </summary>
        public virtual void ApplyTo(ZeroCouponEpochSetting target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) { throw new ArgumentNullException(nameof(target)); }

            if (filter == null || filter(this, "Segments")) { ManuscriptUtilities.ForEach(Segments, target.Segments, recordFactory, filter); }
            if (filter == null || filter(this, "Start")) { target.Start = Start; }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            RecordSetLoader.LoadChannels(Segments, __store, __converter, __factory);
            // With no stored Start and no IPropertyDefault value, Start becomes PointInTime.Empty.
            // Unlike the set classes, this record sends no state notice after loading.
            Start = RecordSetLoader.Load(this, __store, __converter, "Start", PointInTime.Empty);
        }
    }

    public sealed partial class ZeroCouponSegment : IGeneratedApplyProperties<ZeroCouponSegment>, IGeneratedLoadRecord
    {
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((ZeroCouponSegment)target, recordFactory, filter);
        }

        public void ApplyTo(ZeroCouponSegment target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) { throw new ArgumentNullException(nameof(target)); }

            // The SeriesCollection list is copied first, then the two scalar values.
            if (filter == null || filter(this, "SeriesCollection")) { ManuscriptUtilities.ForEach(SeriesCollection, target.SeriesCollection, recordFactory, filter); }
            if (filter == null || filter(this, "SegmentType")) { target.SegmentType = SegmentType; }
            if (filter == null || filter(this, "PreferBeforePrevious")) { target.PreferBeforePrevious = PreferBeforePrevious; }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            RecordSetLoader.LoadChannels(SeriesCollection, __store, __converter, __factory);
            // A missing SegmentType falls back to ZeroCouponSegmentType.None, and a missing
            // PreferBeforePrevious falls back to false.
            SegmentType = RecordSetLoader.Load(this, __store, __converter, "SegmentType", ZeroCouponSegmentType.None);
            PreferBeforePrevious = RecordSetLoader.Load(this, __store, __converter, "PreferBeforePrevious", false);
        }
    }

    public partial class ZeroCouponInputSeriesDefinition : IGeneratedApplyProperties<ZeroCouponInputSeriesDefinition>, IGeneratedLoadRecord
    {
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((ZeroCouponInputSeriesDefinition)target, recordFactory, filter);
        }

        public virtual void ApplyTo(ZeroCouponInputSeriesDefinition target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) { throw new ArgumentNullException(nameof(target)); }

            // IsIncluded is the only member copied here.
            if (filter == null || filter(this, "IsIncluded")) { target.IsIncluded = IsIncluded; }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // IsIncluded loads as false when the store and IPropertyDefault supply nothing.
            IsIncluded = RecordSetLoader.Load(this, __store, __converter, "IsIncluded", false);
        }
    }

    public partial class ZeroCouponOutputDefinitions : IGeneratedApplyProperties<ZeroCouponOutputDefinitions>, IGeneratedLoadRecord
    {
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((ZeroCouponOutputDefinitions)target, recordFactory, filter);
        }

        public virtual void ApplyTo(ZeroCouponOutputDefinitions target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) { throw new ArgumentNullException(nameof(target)); }

            // Only the Outputs list is copied, through ForEach, with the same factory and filter.
            if (filter == null || filter(this, "Outputs")) { ManuscriptUtilities.ForEach(Outputs, target.Outputs, recordFactory, filter); }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // The outputs are loaded before the optional DoneSettingPropertiesFromSet notice.
            RecordSetLoader.LoadChannels(Outputs, __store, __converter, __factory);
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }

    public sealed partial class ZeroCouponOutputDefinition : IGeneratedApplyProperties<ZeroCouponOutputDefinition>, IGeneratedLoadRecord
    {
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((ZeroCouponOutputDefinition)target, recordFactory, filter);
        }

        public void ApplyTo(ZeroCouponOutputDefinition target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) { throw new ArgumentNullException(nameof(target)); }

            // Five values are copied, each behind its own filter check on the member name.
            if (filter == null || filter(this, "Description")) { target.Description = Description; }
            if (filter == null || filter(this, "Count")) { target.Count = Count; }
            if (filter == null || filter(this, "Unit")) { target.Unit = Unit; }
            if (filter == null || filter(this, "IsActive")) { target.IsActive = IsActive; }
            if (filter == null || filter(this, "TradeDayOffset")) { target.TradeDayOffset = TradeDayOffset; }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // The type argument string is written out because a bare null default gives nothing to
            // infer it from.
            Description = RecordSetLoader.Load<string>(this, __store, __converter, "Description", null);
            // Count falls back to 3 written as a double here, while ZeroRateChannelProperties
            // loads its Count with the int 3.
            Count = RecordSetLoader.Load(this, __store, __converter, "Count", 3d);
            // With all fallbacks applied, an output reads Count 3, Unit Annual, IsActive false and
            // TradeDayOffset 0.
            Unit = RecordSetLoader.Load(this, __store, __converter, "Unit", SeriesCalendarFrequency.Annual);
            IsActive = RecordSetLoader.Load(this, __store, __converter, "IsActive", false);
            TradeDayOffset = RecordSetLoader.Load(this, __store, __converter, "TradeDayOffset", 0);
        }
    }

    public partial class ZeroRateChannelProperties : IGeneratedApplyProperties<ZeroRateChannelProperties>, IGeneratedLoadRecord
    {
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((ZeroRateChannelProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo(ZeroRateChannelProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) { throw new ArgumentNullException(nameof(target)); }

            // Seven values are copied, each behind its own filter check.
            if (filter == null || filter(this, "YieldRate")) { target.YieldRate = YieldRate; }
            if (filter == null || filter(this, "Count")) { target.Count = Count; }
            if (filter == null || filter(this, "Unit")) { target.Unit = Unit; }
            if (filter == null || filter(this, "TradeDayOffset")) { target.TradeDayOffset = TradeDayOffset; }
            if (filter == null || filter(this, "Position")) { target.Position = Position; }
            if (filter == null || filter(this, "CashFlowsPerYear")) { target.CashFlowsPerYear = CashFlowsPerYear; }
            if (filter == null || filter(this, "MaturitySetting")) { target.MaturitySetting = MaturitySetting; }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // The fallbacks are: Effective yield rate, Count 3 with Annual unit, TradeDayOffset 0,
            // Position 1, one cash flow per year, and Automatic maturity.
            YieldRate = RecordSetLoader.Load(this, __store, __converter, "YieldRate", YieldRateType.Effective);
            Count = RecordSetLoader.Load(this, __store, __converter, "Count", 3);
            Unit = RecordSetLoader.Load(this, __store, __converter, "Unit", SeriesCalendarFrequency.Annual);
            TradeDayOffset = RecordSetLoader.Load(this, __store, __converter, "TradeDayOffset", 0);
            Position = RecordSetLoader.Load(this, __store, __converter, "Position", 1);
            CashFlowsPerYear = RecordSetLoader.Load(this, __store, __converter, "CashFlowsPerYear", 1);
            // The state notice is sent only after all seven values are set.
            MaturitySetting = RecordSetLoader.Load(this, __store, __converter, "MaturitySetting", ZeroCouponMaturitySettingType.Automatic);
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
