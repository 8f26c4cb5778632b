/*
 * Holds the settings of a rebase channel: a method, a base value, a relative channel name and a
 * base point in time. None of these settings can be bound to a document variable, so the
 * registered variable hook only runs the ListChannelBase step. LoadRecordFromStoreGenerated loads
 * the base class part first. It then loads each setting from the stored value, an IPropertyDefault
 * default or a built-in fallback, and finally calls DoneSettingPropertiesFromSet. ApplyTo copies
 * the base part and then the four settings to another rebase channel under an optional filter.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Rebase
{
    public class RebaseChannelProperties : global::ZallaRen.AnalyticsProperties.Analyses.ListChannelBase
    {
        private RebaseMethod m_method;
        private double m_baseValue;
        private string m_relativeChannel;
        /// <summary>
        /// Initialized to PointInTime.Empty. A load with nothing stored and no IPropertyDefault
        /// uses the converter's result for an empty string instead.
        /// </summary>
        private global::ZallaRen.Common.Entities.PointInTime m_basePointInTime = global::ZallaRen.Common.Entities.PointInTime.Empty;

        [ManuscriptProperty("Rebase method", Default = RebaseMethod.None)]
        public RebaseMethod Method
        {
            get { return m_method; }
            set { this.UpdateProperty(ref m_method, value, "Method"); }
        }

        /// <summary>
        /// The field has no initializer. The value 100 is applied by LoadRecordFromStoreGenerated
        /// when nothing is stored and no IPropertyDefault value exists.
        /// </summary>
        [ManuscriptProperty("Base value", Default = 100)]
        public double BaseValue
        {
            get { return m_baseValue; }
            set { this.UpdateProperty(ref m_baseValue, value, "BaseValue"); }
        }

        /// <summary>
        /// No Default is declared, so a load with nothing stored leaves RelativeChannel null unless
        /// an IPropertyDefault supplies a value.
        /// </summary>
        [ManuscriptProperty("Relative channel")]
        public string RelativeChannel
        {
            get { return m_relativeChannel; }
            set { this.UpdateProperty(ref m_relativeChannel, value, "RelativeChannel"); }
        }

        /// <summary>
        /// The Default is given as a string. The load fallback feeds that same string to the
        /// converter to build a PointInTime.
        /// </summary>
        [ManuscriptProperty("Point in time for rebase", Default = "")]
        public global::ZallaRen.Common.Entities.PointInTime BasePointInTime
        {
            get { return m_basePointInTime; }
            set { this.UpdateProperty(ref m_basePointInTime, value, "BasePointInTime"); }
        }

        static RebaseChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<RebaseChannelProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Only the ListChannelBase bindings are applied, because this type has no source
        /// properties to resolve.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) { ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListChannelBase), __store, __variables, __converter); }
        /// <summary>
        /// Throws on a null target, copies the base ListChannelBase part, and stops there if the
        /// target is not a RebaseChannelProperties. Otherwise each setting is copied unless the
        /// filter, called with this instance and the property name, returns false.
        /// </summary>
        public override void ApplyTo(global::ZallaRen.AnalyticsProperties.Analyses.ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            base.ApplyTo(target, recordFactory, filter);

            var __typedTarget = target as RebaseChannelProperties;
            if (__typedTarget == null)
            {
                return;
            }

            if (filter == null || filter(this, "Method"))
            {
                __typedTarget.Method = Method;
            }

            if (filter == null || filter(this, "BaseValue"))
            {
                __typedTarget.BaseValue = BaseValue;
            }

            // RelativeChannel is copied as a reference to the same string. Strings are immutable,
            // so the two instances cannot affect each other through it.
            if (filter == null || filter(this, "RelativeChannel"))
            {
                __typedTarget.RelativeChannel = RelativeChannel;
            }

            if (filter == null || filter(this, "BasePointInTime"))
            {
                __typedTarget.BasePointInTime = BasePointInTime;
            }
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Base properties are loaded before this type's own, in the same order that ApplyTo
            // copies them.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            var __value_Method = __store.GetPropertyObject("Method");
            // An exact RebaseMethod is assigned directly, and any other stored object goes through
            // the converter. With nothing stored, an IPropertyDefault default is preferred over
            // None, and a null default leaves Method unchanged.
            if (__value_Method != null)
            {
                if (__value_Method is global::ZallaRen.AnalyticsProperties.Analyses.Rebase.RebaseMethod)
                {
                    var __casted_Method = (global::ZallaRen.AnalyticsProperties.Analyses.Rebase.RebaseMethod)__value_Method;
                    Method = __casted_Method;
                }
                else
                {
                    Method = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.Rebase.RebaseMethod>(__value_Method);
                }
            }
            else
            {
                if (this is IPropertyDefault __default_Method && __default_Method.HasDefaultValue("Method"))
                {
                    var __defaultValue_Method = __default_Method.GetDefaultValue("Method");
                    if (__defaultValue_Method is global::ZallaRen.AnalyticsProperties.Analyses.Rebase.RebaseMethod)
                    {
                        var __defaultCasted_Method = (global::ZallaRen.AnalyticsProperties.Analyses.Rebase.RebaseMethod)__defaultValue_Method;
                        Method = __defaultCasted_Method;
                    }
                    else if (__defaultValue_Method != null)
                    {
                        Method = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.Rebase.RebaseMethod>(__defaultValue_Method);
                    }
                }
                else
                {
                    Method = global::ZallaRen.AnalyticsProperties.Analyses.Rebase.RebaseMethod.None;
                }
            }

            var __value_BaseValue = __store.GetPropertyObject("BaseValue");
            if (__value_BaseValue != null)
            {
                if (__value_BaseValue is double)
                {
                    var __casted_BaseValue = (double)__value_BaseValue;
                    BaseValue = __casted_BaseValue;
                }
                else
                {
                    // A stored number of another type goes through the converter, because unboxing
                    // a boxed int straight to double would throw InvalidCastException.
                    BaseValue = __converter.ChangeType<double>(__value_BaseValue);
                }
            }
            else
            {
                if (this is IPropertyDefault __default_BaseValue && __default_BaseValue.HasDefaultValue("BaseValue"))
                {
                    var __defaultValue_BaseValue = __default_BaseValue.GetDefaultValue("BaseValue");
                    if (__defaultValue_BaseValue is double)
                    {
                        var __defaultCasted_BaseValue = (double)__defaultValue_BaseValue;
                        BaseValue = __defaultCasted_BaseValue;
                    }
                    else if (__defaultValue_BaseValue != null)
                    {
                        BaseValue = __converter.ChangeType<double>(__defaultValue_BaseValue);
                    }
                }
                else
                {
                    // 100d here is the attribute's Default of 100, written as a double.
                    BaseValue = 100d;
                }
            }

            var __value_RelativeChannel = __store.GetPropertyObject("RelativeChannel");
            if (__value_RelativeChannel != null)
            {
                if (__value_RelativeChannel is string __stringValue_RelativeChannel)
                {
                    RelativeChannel = __stringValue_RelativeChannel;
                }
                else
                {
                    RelativeChannel = __converter.ChangeType<string>(__value_RelativeChannel);
                }
            }
            else
            {
                // Unlike the value-type settings, a null IPropertyDefault value is assigned
                // explicitly here. RelativeChannel becomes null rather than keeping its previous
                // value.
                if (this is IPropertyDefault __default_RelativeChannel && __default_RelativeChannel.HasDefaultValue("RelativeChannel"))
                {
                    var __defaultValue_RelativeChannel = __default_RelativeChannel.GetDefaultValue("RelativeChannel");
                    if (__defaultValue_RelativeChannel is string __defaultString_RelativeChannel)
                    {
                        RelativeChannel = __defaultString_RelativeChannel;
                    }
                    else if (__defaultValue_RelativeChannel != null)
                    {
                        RelativeChannel = __converter.ChangeType<string>(__defaultValue_RelativeChannel);
                    }
                    else
                    {
                        RelativeChannel = null;
                    }
                }
                else
                {
                    RelativeChannel = null;
                }
            }

            var __value_BasePointInTime = __store.GetPropertyObject("BasePointInTime");
            if (__value_BasePointInTime != null)
            {
                // A stored PointInTime is taken as it is; anything else goes through the
                // converter.
                if (__value_BasePointInTime is global::ZallaRen.Common.Entities.PointInTime __typedValue_BasePointInTime)
                {
                    BasePointInTime = __typedValue_BasePointInTime;
                }
                else
                {
                    BasePointInTime = __converter.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(__value_BasePointInTime);
                }
            }
            else
            {
                if (this is IPropertyDefault __default_BasePointInTime && __default_BasePointInTime.HasDefaultValue("BasePointInTime"))
                {
                    var __defaultValue_BasePointInTime = __default_BasePointInTime.GetDefaultValue("BasePointInTime");
                    if (__defaultValue_BasePointInTime is global::ZallaRen.Common.Entities.PointInTime __typedDefault_BasePointInTime)
                    {
                        BasePointInTime = __typedDefault_BasePointInTime;
                    }
                    else if (__defaultValue_BasePointInTime != null)
                    {
                        BasePointInTime = __converter.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(__defaultValue_BasePointInTime);
                    }
                    else
                    {
                        // Assigning null relies on PointInTime being a reference type. A null
                        // IPropertyDefault value clears the property instead of keeping it.
                        BasePointInTime = null;
                    }
                }
                else
                {
                    // With no stored value and no IPropertyDefault, the empty-string Default is
                    // converted into a PointInTime. This path therefore depends on how the
                    // converter handles that string.
                    BasePointInTime = __converter.ChangeType<global::ZallaRen.Common.Entities.PointInTime>("");
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
