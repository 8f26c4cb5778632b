/*
 * Holds the settings for the cross-variance analysis: one class for each channel, which only says
 * whether it is included, and one class for the whole analysis. The analysis class holds the
 * method, the common-values rule and a start and end range. Each class copies its values to
 * another instance through ApplyTo, with an optional filter on property names. Each fills itself
 * from a property store through LoadRecordFromStoreGenerated, which sets every property and then
 * signals IManuscriptPropertiesState when done. Static constructors register each type's variable
 * hook with ManuscriptUtilities.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.CrossVariance
{
    /// <summary>
    /// Settings for each channel. It adds IsIncluded to the base ListChannelBase properties.
    /// </summary>
    public class CrossVarianceChannelProperties : ListChannelBase
    {
        private bool m_isIncluded = true;

        /// <summary>
        /// Sets the inherited LoadPropertiesFromList flag to false for every instance before any
        /// ApplyTo or load can run.
        /// </summary>
        public CrossVarianceChannelProperties()
        {
            this.LoadPropertiesFromList = false;
        }

        [ManuscriptProperty("Include in cross variance", Default = true)]
        public bool IsIncluded
        {
            get => this.m_isIncluded;
            set => this.UpdateProperty(ref this.m_isIncluded, value);
        }

        static CrossVarianceChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<CrossVarianceChannelProperties>(ApplyVariablesGenerated);
        }

        public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory,
            Func<object, string, bool> filter = null)
        {
            if (target is null)
                throw new System.ArgumentNullException("target");

            // Base properties are copied before the type check. A target of another
            // ListChannelBase type still receives them.
            base.ApplyTo(target, recordFactory, filter);

            if (target is not CrossVarianceChannelProperties target_typed)
                return;

            // With a filter, IsIncluded is copied only when filter(this, "IsIncluded") returns
            // true.
            if (filter == null || filter(this, "IsIncluded"))
                target_typed.IsIncluded = this.IsIncluded;
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
        }
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // The stored value wins, then an IPropertyDefault default, then true. A non-bool
            // stored value, such as a string, goes through the converter.
            object isIncludedObj = __store.GetPropertyObject("IsIncluded");
            if (isIncludedObj != null)
            {
                if (isIncludedObj is bool)
                    this.IsIncluded = ((bool)isIncludedObj);
                else
                    this.IsIncluded = __converter.ChangeType<bool>(isIncludedObj);
            }
            else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("IsIncluded"))
            {
                // A null default leaves IsIncluded unchanged.
                object defaultStore = ((IPropertyDefault)this).GetDefaultValue("IsIncluded");
                if (defaultStore is bool)
                    this.IsIncluded = ((bool)defaultStore);
                else if (defaultStore != null)
                    this.IsIncluded = __converter.ChangeType<bool>(defaultStore);
            }
            else
                this.IsIncluded = true;
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}


namespace ZallaRen.AnalyticsProperties.Analyses.CrossVariance
{
    /// <summary>
    /// Settings for the whole analysis. It does not derive from ListChannelBase. Its explicit
    /// interface members send callers that hold only IGeneratedApplyProperties or
    /// IGeneratedLoadRecord to the virtual ApplyTo and LoadRecordFromStoreGenerated.
    /// </summary>
    public class CrossVarianceProperties : PropertyChangedBase, IGeneratedApplyProperties<CrossVarianceProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Starts as Covariance, the same value as the attribute default and the load fallback.
        /// </summary>
        private CrossVarianceMethod m_method = CrossVarianceMethod.Covariance;
        private bool m_includeOnlyCommonValues = true;
        /// <summary>
        /// Start and End both begin as PointInTime.Empty.
        /// </summary>
        private ZallaRen.Common.Entities.PointInTime m_start = ZallaRen.Common.Entities.PointInTime.Empty;
        private ZallaRen.Common.Entities.PointInTime m_end = ZallaRen.Common.Entities.PointInTime.Empty;

        [ManuscriptProperty("The method used for cross variance", Default = CrossVarianceMethod.Covariance)]
        public CrossVarianceMethod Method
        {
            get => this.m_method;
            set => this.UpdateProperty(ref this.m_method, value);
        }
        [ManuscriptProperty("Include only observations where there are valid values for all series", Default = true)]
        public bool IncludeOnlyCommonValues
        {
            get => this.m_includeOnlyCommonValues;
            set => this.UpdateProperty(ref this.m_includeOnlyCommonValues, value);
        }

        /// <summary>
        /// The attribute default is an empty string. A load with no stored value and no default
        /// turns that string into a PointInTime through the converter.
        /// </summary>
        [ManuscriptProperty("Start range for the calculation", Default = "")]
        public ZallaRen.Common.Entities.PointInTime Start
        {
            get => this.m_start;
            set => this.UpdateProperty(ref this.m_start, value);
        }

        [ManuscriptProperty("End range for the calculation", Default = "")]
        public ZallaRen.Common.Entities.PointInTime End
        {
            get => this.m_end;
            set => this.UpdateProperty(ref this.m_end, value);
        }

        static CrossVarianceProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<CrossVarianceProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// The cast throws InvalidCastException for a target of another type. A null target passes
        /// the cast, and ApplyTo then throws ArgumentNullException.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            this.ApplyTo((CrossVarianceProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Virtual, so a subclass can copy more properties. Copy order: Method,
        /// IncludeOnlyCommonValues, Start, End.
        /// </summary>
        public virtual void ApplyTo(CrossVarianceProperties target, IRecordFactory recordFactory,
            Func<object, string, bool> filter = null)
        {
            if (target is null)
                throw new System.ArgumentNullException("target");

            // A null filter copies all four properties. A filter returning false for a name leaves
            // that target property untouched.
            if (filter == null || filter(this, "Method"))
                target.Method = this.Method;
            if (filter == null || filter(this, "IncludeOnlyCommonValues"))
                target.IncludeOnlyCommonValues = this.IncludeOnlyCommonValues;

            if (filter == null || filter(this, "Start"))
                target.Start = this.Start;
            if (filter == null || filter(this, "End"))
                target.End = this.End;
        }

        // build-time generated members
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
        }

        /// <summary>
        /// Sends the call on to the virtual method so that a subclass override runs.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // A stored CrossVarianceMethod is used directly. Any other stored value, such as a
            // string or number, is converted. Without a stored value the order is an
            // IPropertyDefault default, then Covariance.
            object methodObj = __store.GetPropertyObject("Method");
            if (methodObj != null)
            {
                if (methodObj is CrossVarianceMethod)
                    this.Method = ((CrossVarianceMethod)methodObj);
                else
                    this.Method = __converter.ChangeType<CrossVarianceMethod>(methodObj);
            }
            else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("Method"))
            {
                // A null default leaves Method as it was.
                object defaultStore = ((IPropertyDefault)this).GetDefaultValue("Method");
                if (defaultStore is CrossVarianceMethod)
                    this.Method = ((CrossVarianceMethod)defaultStore);
                else if (defaultStore != null)
                    this.Method = __converter.ChangeType<CrossVarianceMethod>(defaultStore);
            }
            else
                this.Method = CrossVarianceMethod.Covariance;
            // Same order as Method, with true as the last fallback. A null default leaves the
            // value unchanged.
            object includeOnlyCommonValuesObj = __store.GetPropertyObject("IncludeOnlyCommonValues");
            if (includeOnlyCommonValuesObj != null)
            {
                if (includeOnlyCommonValuesObj is bool)
                    this.IncludeOnlyCommonValues = ((bool)includeOnlyCommonValuesObj);
                else
                    this.IncludeOnlyCommonValues = __converter.ChangeType<bool>(includeOnlyCommonValuesObj);
            }
            else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("IncludeOnlyCommonValues"))
            {
                object defaultStore = ((IPropertyDefault)this).GetDefaultValue("IncludeOnlyCommonValues");
                if (defaultStore is bool)
                    this.IncludeOnlyCommonValues = ((bool)defaultStore);
                else if (defaultStore != null)
                    this.IncludeOnlyCommonValues = __converter.ChangeType<bool>(defaultStore);
            }
            else
                this.IncludeOnlyCommonValues = true;
            // Pattern matching keeps a stored PointInTime as it is. Anything else goes through the
            // converter. With no stored value and no default, the empty string is converted
            // instead.
            object startObj = __store.GetPropertyObject("Start");
            if (startObj != null)
            {
                if (startObj is ZallaRen.Common.Entities.PointInTime startObj_typed)
                    this.Start = startObj_typed;
                else
                    this.Start = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>(startObj);
            }
            else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("Start"))
            {
                // Unlike the bool and enum branches, a null default here sets Start to null rather
                // than keeping the old value.
                object defaultStore = ((IPropertyDefault)this).GetDefaultValue("Start");
                if (defaultStore is ZallaRen.Common.Entities.PointInTime defaultStore_typed)
                    this.Start = defaultStore_typed;
                else if (defaultStore != null)
                    this.Start = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>(defaultStore);
                else
                    this.Start = null;
            }
            else
                this.Start = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>("");
            // Follows the same steps as Start: stored value, then default (null sets null), then a
            // converted empty string.
            object endObj = __store.GetPropertyObject("End");
            if (endObj != null)
            {
                if (endObj is ZallaRen.Common.Entities.PointInTime endObj_typed)
                    this.End = endObj_typed;
                else
                    this.End = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>(endObj);
            }
            else if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("End"))
            {
                object defaultStore = ((IPropertyDefault)this).GetDefaultValue("End");
                if (defaultStore is ZallaRen.Common.Entities.PointInTime defaultStore_typed)
                    this.End = defaultStore_typed;
                else if (defaultStore != null)
                    this.End = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>(defaultStore);
                else
                    this.End = null;
            }
            else
                this.End = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>("");
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();

        }

    }
}
