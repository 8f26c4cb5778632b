/*
 * Holds the three settings of a performance analysis (a ChangePeriod, a period count and a
 * PointInTime) as notifying properties, and copies and loads them like the other generated
 * property classes. The attribute on ChangePeriod marks it as directing other properties. Loading
 * resolves each value from the store, then from a declared default, then from a fallback, and ends
 * by calling DoneSettingPropertiesFromSet. ApplyTo copies the values onto another instance under
 * an optional per-name filter. The explicit interface members route untyped callers into these
 * methods.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.Performance
{
    /// <summary>
    /// Description of PerformanceProperties.
    /// </summary>
    public class PerformanceProperties : PropertyChangedBase, IGeneratedApplyProperties<PerformanceProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// The m_change period
        /// </summary>
        private ChangePeriod m_changePeriod;
        /// <summary>
        /// Gets or sets the change period.
        /// </summary>
        /// <value>The change period.</value>
        [ManuscriptProperty("Change peroid", Default = ChangePeriod.None, DirectsOtherProperties = true)]
        public ChangePeriod ChangePeriod
        {
            get { return m_changePeriod; }
            set
            {
                UpdateProperty(ref m_changePeriod, value, nameof(ChangePeriod));
            }
        }

        /// <summary>
        /// The m_number of periods
        /// </summary>
        private int m_numberOfPeriods = 1;
        /// <summary>
        /// Gets or sets the number of periods.
        /// </summary>
        /// <value>The number of periods.</value>
        [ManuscriptProperty("Number of peroids", Default = 1)]
        public int NumberOfPeriods
        {
            // The value starts at 1 in the field, the attribute Default and the load fallback. No
            // range is enforced, so zero or negative counts are stored as given.
            get { return m_numberOfPeriods; }
            set
            {
                UpdateProperty(ref m_numberOfPeriods, value, nameof(NumberOfPeriods));
            }
        }

        /// <summary>
        /// The m_specific time
        /// </summary>
        private PointInTime m_specificTime = PointInTime.Empty;
        /// <summary>
        /// Gets or sets the specific time.
        /// </summary>
        /// <value>The specific time.</value>
        [ManuscriptProperty("Specific time value", Default = "")]
        public PointInTime SpecificTime
        {
            // The field starts as PointInTime.Empty, while the attribute's Default is written as a
            // string, so the load fallback gets its value by converting that string.
            get { return m_specificTime; }
            set
            {
                UpdateProperty(ref m_specificTime, value, nameof(SpecificTime));
            }
        }

        /// <summary>
        /// Runs once for the type before its first use, registering a variable handler that applies
        /// nothing for this class.
        /// </summary>
        static PerformanceProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<PerformanceProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// The cast throws InvalidCastException for a target of another type; a null target passes
        /// the cast and ApplyTo then throws ArgumentNullException.
        /// </summary>
        void global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((PerformanceProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo(PerformanceProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));

            // A null filter copies all three properties; a filter returning false for
            // "ChangePeriod" copies only NumberOfPeriods and SpecificTime. SpecificTime is
            // assigned by reference, so the target and the source then share that PointInTime
            // instance.
            if (filter?.Invoke(this, nameof(ChangePeriod)) ?? true) target.ChangePeriod = ChangePeriod;
            if (filter?.Invoke(this, nameof(NumberOfPeriods)) ?? true) target.NumberOfPeriods = NumberOfPeriods;
            if (filter?.Invoke(this, nameof(SpecificTime)) ?? true) target.SpecificTime = SpecificTime;
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
        }

        /// <summary>
        /// Forwards to the virtual method so that a derived class can extend loading by overriding
        /// it.
        /// </summary>
        void global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            // A stored ChangePeriod is used directly; any other stored type, such as a number or
            // name, goes through ChangeType<ChangePeriod>.
            object __value = __store.GetPropertyObject(nameof(ChangePeriod));
            if (__value != null)
            {
                if (__value is ChangePeriod __v)
                    ChangePeriod = __v;
                else ChangePeriod = ConverterExtensions.ChangeType<ChangePeriod>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(ChangePeriod)) ?? false))
            {
                // A null default cannot be stored in the enum, so ChangePeriod then keeps its
                // current value; ChangePeriod.None is used only when no default is declared.
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(ChangePeriod));
                if (__default is ChangePeriod __defaultT)
                    ChangePeriod = __defaultT;
                else if (__default != null)
                    ChangePeriod = ConverterExtensions.ChangeType<ChangePeriod>(__converter, __default);
            }
            else
                ChangePeriod = global::ZallaRen.AnalyticsProperties.Analyses.Performance.ChangePeriod.None;
            // A stored int is used directly and any other stored type is converted with
            // ChangeType<int>; with no stored value and no declared default, the count becomes 1.
            __value = __store.GetPropertyObject(nameof(NumberOfPeriods));
            if (__value != null)
            {
                if (__value is int __v)
                    NumberOfPeriods = __v;
                else NumberOfPeriods = ConverterExtensions.ChangeType<int>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(NumberOfPeriods)) ?? false))
            {
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(NumberOfPeriods));
                if (__default is int __defaultT)
                    NumberOfPeriods = __defaultT;
                else if (__default != null)
                    NumberOfPeriods = ConverterExtensions.ChangeType<int>(__converter, __default);
            }
            else
                NumberOfPeriods = 1;
            // Unlike the other two properties, a null default is assigned here. The language
            // allows this only because PointInTime is a reference type.
            __value = __store.GetPropertyObject(nameof(SpecificTime));
            if (__value != null)
            {
                if (__value is PointInTime __v)
                    SpecificTime = __v;
                else SpecificTime = ConverterExtensions.ChangeType<PointInTime>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(SpecificTime)) ?? false))
            {
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(SpecificTime));
                if (__default is PointInTime __defaultT)
                    SpecificTime = __defaultT;
                else if (__default != null)
                    SpecificTime = ConverterExtensions.ChangeType<PointInTime>(__converter, __default);
                else 
                    SpecificTime = null;
            }
            else
                SpecificTime = ConverterExtensions.ChangeType<PointInTime>(__converter, "");
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
