/*
 * Loads the aggregate channel's settings from a manuscript property store into typed properties,
 * and registers how document variables are applied to that store. The static constructor hands
 * ApplyVariablesGenerated to ManuscriptUtilities, and that method only runs the ListChannelBase
 * variable step. LoadRecordFromStoreGenerated lets the base class load first. It then fills
 * Period, Frequency, StartDate, Percentage, Rolling and LegacyDoNotUpdateClass in that order. Each
 * of these tries a value found in the store, then a default supplied through IPropertyDefault,
 * then a fixed fallback. The state interface is notified only after all of them are assigned.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.Aggregate
{
    using ZallaRen.AnalyticsProperties;
    using ZallaRen.Common;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Extensions;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;

    public partial class AggregateChannelProperties
    {
        /// <summary>
        /// A static constructor runs once, before the first instance is created or any static
        /// member is used, so the callback is registered before any AggregateChannelProperties
        /// exists.
        /// </summary>
        static AggregateChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<AggregateChannelProperties>(ApplyVariablesGenerated);
        }

        /// <devdoc>
        ///     Applies the specified variables to this object.
        /// </devdoc>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Only the ListChannelBase step runs, on the same store, variables and converter; this
            // method maps no property of this class from a variable.
            ManuscriptUtilities.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.ListChannelBase), __store, __variables, __converter);
        }

        /// <devdoc>
        ///     Populates a record from a property store.
        /// </devdoc>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // The base class loads its own properties first, so inherited values are already set
            // when the properties below are assigned.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // GetPropertyObject returns the raw stored object. A null result counts as "not in the
            // store" and sends Period down the default path.
            var __obj_Period = __store.GetPropertyObject("Period");
            if (__obj_Period != null)
            {
                // Fast path: a stored value that is already an AggregatePeriod is unboxed and
                // assigned without calling the converter.
                if (__obj_Period is global::ZallaRen.AnalyticsProperties.Analyses.Aggregate.AggregatePeriod)
                {
                    var __typedValue = (global::ZallaRen.AnalyticsProperties.Analyses.Aggregate.AggregatePeriod)__obj_Period;
                    this.Period = __typedValue;
                }
                else
                {
                    // Any other stored form, for example a string, goes to the converter's
                    // ChangeType. Nothing here catches an exception, so if ChangeType throws, the
                    // properties after this one are not loaded.
                    this.Period = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.Aggregate.AggregatePeriod>(__obj_Period);
                }
            }
            else if (!(this as ZallaRen.AnalyticsProperties.IPropertyDefault is null) && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("Period"))
            {
                // Default path: taken only when the store has no Period and this object implements
                // IPropertyDefault with a default for that name. A default of the right type is
                // assigned as is, and another non-null default is converted. A null default
                // assigns nothing, so Period keeps its current value.
                var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("Period");
                if (__defaultValue is global::ZallaRen.AnalyticsProperties.Analyses.Aggregate.AggregatePeriod)
                {
                    var __typedDefault = (global::ZallaRen.AnalyticsProperties.Analyses.Aggregate.AggregatePeriod)__defaultValue;
                    this.Period = __typedDefault;
                }
                else if (__defaultValue != null)
                {
                    this.Period = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.Aggregate.AggregatePeriod>(__defaultValue);
                }
            }
            else
            {
                // Neither a store value nor a default: Period falls back to AggregatePeriod.None.
                this.Period = AggregatePeriod.None;
            }
            // Frequency takes the same three steps; only its last fallback differs.
            var __obj_Frequency = __store.GetPropertyObject("Frequency");
            if (__obj_Frequency != null)
            {
                if (__obj_Frequency is global::ZallaRen.Common.Entities.SeriesCalendarFrequency)
                {
                    var __typedValue = (global::ZallaRen.Common.Entities.SeriesCalendarFrequency)__obj_Frequency;
                    this.Frequency = __typedValue;
                }
                else
                {
                    this.Frequency = __converter.ChangeType<global::ZallaRen.Common.Entities.SeriesCalendarFrequency>(__obj_Frequency);
                }
            }
            else if (!(this as ZallaRen.AnalyticsProperties.IPropertyDefault is null) && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("Frequency"))
            {
                var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("Frequency");
                if (__defaultValue is global::ZallaRen.Common.Entities.SeriesCalendarFrequency)
                {
                    var __typedDefault = (global::ZallaRen.Common.Entities.SeriesCalendarFrequency)__defaultValue;
                    this.Frequency = __typedDefault;
                }
                else if (__defaultValue != null)
                {
                    this.Frequency = __converter.ChangeType<global::ZallaRen.Common.Entities.SeriesCalendarFrequency>(__defaultValue);
                }
            }
            else
            {
                // With no store value and no default, the converter builds the value through
                // CreateType. The cast requires CreateType to return a SeriesCalendarFrequency, or
                // it throws InvalidCastException.
                this.Frequency = (global::ZallaRen.Common.Entities.SeriesCalendarFrequency)__converter.CreateType(typeof(global::ZallaRen.Common.Entities.SeriesCalendarFrequency));
            }
            // StartDate is tested with "as" instead of "is" plus a cast, which the language allows
            // only for reference or nullable types. A stored PointInTime is used directly.
            var __obj_StartDate = __store.GetPropertyObject("StartDate");
            if (__obj_StartDate != null)
            {
                var __typedValue = __obj_StartDate as global::ZallaRen.Common.Entities.PointInTime;
                if (!(__typedValue is null))
                {
                    this.StartDate = __typedValue;
                }
                else
                {
                    // A stored object that is not a PointInTime is passed to ChangeType.
                    this.StartDate = __converter.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(__obj_StartDate);
                }
            }
            else if (!(this as ZallaRen.AnalyticsProperties.IPropertyDefault is null) && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("StartDate"))
            {
                var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("StartDate");
                var __typedDefault = __defaultValue as global::ZallaRen.Common.Entities.PointInTime;
                if (!(__typedDefault is null))
                {
                    this.StartDate = __typedDefault;
                }
                else if (__defaultValue != null)
                {
                    this.StartDate = __converter.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(__defaultValue);
                }
                else
                {
                    // A default that exists but is null clears StartDate to null, whereas the
                    // value-type properties in this method keep their current value in that case.
                    this.StartDate = null;
                }
            }
            else
            {
                // With no store value and no default, the converter is asked to turn an empty
                // string into a PointInTime; the outcome depends entirely on the converter.
                this.StartDate = __converter.ChangeType<global::ZallaRen.Common.Entities.PointInTime>("");
            }
            // Percentage, Rolling and LegacyDoNotUpdateClass are booleans that follow the same
            // pattern, and each falls back to false. Trace: if the store holds the string "true"
            // for Percentage, that is not a bool, so ChangeType<bool> decides the result. If the
            // store has no Percentage and no default is declared, Percentage becomes false.
            var __obj_Percentage = __store.GetPropertyObject("Percentage");
            if (__obj_Percentage != null)
            {
                if (__obj_Percentage is bool)
                {
                    var __typedValue = (bool)__obj_Percentage;
                    this.Percentage = __typedValue;
                }
                else
                {
                    this.Percentage = __converter.ChangeType<bool>(__obj_Percentage);
                }
            }
            else if (!(this as ZallaRen.AnalyticsProperties.IPropertyDefault is null) && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("Percentage"))
            {
                var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("Percentage");
                if (__defaultValue is bool)
                {
                    var __typedDefault = (bool)__defaultValue;
                    this.Percentage = __typedDefault;
                }
                else if (__defaultValue != null)
                {
                    this.Percentage = __converter.ChangeType<bool>(__defaultValue);
                }
            }
            else
            {
                this.Percentage = false;
            }
            var __obj_Rolling = __store.GetPropertyObject("Rolling");
            if (__obj_Rolling != null)
            {
                if (__obj_Rolling is bool)
                {
                    var __typedValue = (bool)__obj_Rolling;
                    this.Rolling = __typedValue;
                }
                else
                {
                    this.Rolling = __converter.ChangeType<bool>(__obj_Rolling);
                }
            }
            else if (!(this as ZallaRen.AnalyticsProperties.IPropertyDefault is null) && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("Rolling"))
            {
                var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("Rolling");
                if (__defaultValue is bool)
                {
                    var __typedDefault = (bool)__defaultValue;
                    this.Rolling = __typedDefault;
                }
                else if (__defaultValue != null)
                {
                    this.Rolling = __converter.ChangeType<bool>(__defaultValue);
                }
            }
            else
            {
                this.Rolling = false;
            }
            // LegacyDoNotUpdateClass is the last property loaded. After it is set,
            // DoneSettingPropertiesFromSet is called through the null-conditional operator. The
            // call happens only if this object implements IManuscriptPropertiesState, and then
            // only after every property in this method has been assigned.
            var __obj_LegacyDoNotUpdateClass = __store.GetPropertyObject("LegacyDoNotUpdateClass");
            if (__obj_LegacyDoNotUpdateClass != null)
            {
                if (__obj_LegacyDoNotUpdateClass is bool)
                {
                    var __typedValue = (bool)__obj_LegacyDoNotUpdateClass;
                    this.LegacyDoNotUpdateClass = __typedValue;
                }
                else
                {
                    this.LegacyDoNotUpdateClass = __converter.ChangeType<bool>(__obj_LegacyDoNotUpdateClass);
                }
            }
            else if (!(this as ZallaRen.AnalyticsProperties.IPropertyDefault is null) && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("LegacyDoNotUpdateClass"))
            {
                var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("LegacyDoNotUpdateClass");
                if (__defaultValue is bool)
                {
                    var __typedDefault = (bool)__defaultValue;
                    this.LegacyDoNotUpdateClass = __typedDefault;
                }
                else if (__defaultValue != null)
                {
                    this.LegacyDoNotUpdateClass = __converter.ChangeType<bool>(__defaultValue);
                }
            }
            else
            {
                this.LegacyDoNotUpdateClass = false;
            }
            (this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    
    }
}
