/*
 * Copies a set of yield curve series definitions onto another instance, and loads it from a
 * property store. ApplyTo copies the Definitions list through ManuscriptUtilities.ForEach when the
 * filter allows "Definitions". Loading fills that list through RecordSetLoader.LoadChannels, then
 * sends DoneSettingPropertiesFromSet if the set implements IManuscriptPropertiesState. Each record
 * holds a single IsIncluded flag, which is copied and loaded the same way.
 */
using System;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.YieldCurve
{
    // The members that the manuscript source generator makes for a record set and its records,
    // written by hand in the shape of the checked-in output (see VectorAutoregressionLagDefinitions).
    public partial class YieldCurveSeriesDefinitions : IGeneratedApplyProperties<YieldCurveSeriesDefinitions>, IGeneratedLoadRecord
    {
        /// <summary>
        /// Casts the untyped target; a target of another type throws InvalidCastException.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((YieldCurveSeriesDefinitions)target, recordFactory, filter);
        }

        public virtual void ApplyTo(YieldCurveSeriesDefinitions target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) { throw new ArgumentNullException(nameof(target)); }

            // The filter is also passed down, so ForEach can use it for the records in the list.
            if (filter == null || filter(this, "Definitions"))
            {
                ManuscriptUtilities.ForEach(Definitions, target.Definitions, recordFactory, filter);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            RecordSetLoader.LoadChannels(Definitions, __store, __converter, __factory);
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }

    public sealed partial class YieldCurveSeriesDefinition : IGeneratedApplyProperties<YieldCurveSeriesDefinition>, IGeneratedLoadRecord
    {
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((YieldCurveSeriesDefinition)target, recordFactory, filter);
        }

        public void ApplyTo(YieldCurveSeriesDefinition target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) { throw new ArgumentNullException(nameof(target)); }

            // IsIncluded is the only member copied, and only when the filter is null or allows it.
            if (filter == null || filter(this, "IsIncluded")) { target.IsIncluded = IsIncluded; }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // IsIncluded loads as false when neither the store nor an IPropertyDefault value
            // supplies it.
            IsIncluded = RecordSetLoader.Load(this, __store, __converter, "IsIncluded", false);
        }
    }
}
