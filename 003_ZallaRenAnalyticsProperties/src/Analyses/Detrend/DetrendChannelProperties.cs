/*
 * Detrend channel settings: a calculation method, a display method, and start and end points.
 * ApplyTo copies them onto another detrend channel after the base copy, each subject to the
 * filter. LoadRecordFromStoreGenerated runs the base load first and then reads the four properties
 * from the store in declaration order. Each value comes from the store if present, otherwise from
 * an IPropertyDefault default, otherwise from a hard-coded fallback. DoneSettingPropertiesFromSet
 * is called only after all four are set.
 */
using System;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Detrend
{
    public class DetrendChannelProperties : ListChannelBase
    {
        private DisplayMethod m_displayMethod;
        private DetrendCalculationMethod m_calculationMethod;
        /// <summary>
        /// Starts as PointInTime.Empty, but a load that finds no stored value and no default sets
        /// Start to null rather than back to Empty.
        /// </summary>
        private PointInTime m_start = PointInTime.Empty;
        private PointInTime m_end = PointInTime.Empty;

        /// <summary>
        /// The Default here matches the hard-coded fallback used by the load when neither the store
        /// nor IPropertyDefault supplies a value.
        /// </summary>
        [ManuscriptProperty("Statistics calculation method", Default = DetrendCalculationMethod.None, DirectsOtherProperties = true)]
        public DetrendCalculationMethod CalculationMethod
        {
            get { return m_calculationMethod; }
            set { this.UpdateProperty(ref m_calculationMethod, value, nameof(CalculationMethod)); }
        }

        [ManuscriptProperty("Statistics display method", Default = DisplayMethod.RemovedAdditive, DirectsOtherProperties = true)]
        public DisplayMethod DisplayMethod
        {
            get { return m_displayMethod; }
            set { this.UpdateProperty(ref m_displayMethod, value, nameof(DisplayMethod)); }
        }

        [ManuscriptProperty("The start point for the statistical method")]
        public PointInTime Start
        {
            get { return m_start; }
            set { this.UpdateProperty(ref m_start, value, nameof(Start)); }
        }

        [ManuscriptProperty("The end point for the statistical method")]
        public PointInTime End
        {
            get { return m_end; }
            set { this.UpdateProperty(ref m_end, value, nameof(End)); }
        }

        /// <summary>
        /// Registers the variable routine once per type before first use.
        /// </summary>
        static DetrendChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<DetrendChannelProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Base properties are copied before the type check, so a non-detrend target still gets
        /// them. A null filter copies all four properties; otherwise each property is copied only
        /// when filter(this, name) returns true.
        /// </summary>
        public override void ApplyTo(ListChannelBase target, AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            base.ApplyTo(target, recordFactory, filter);

            var typedTarget = target as DetrendChannelProperties;
            if (typedTarget == null)
            {
                return;
            }

            if (filter == null || filter(this, nameof(CalculationMethod))) {
                typedTarget.CalculationMethod = this.CalculationMethod;
            }

            if (filter == null || filter(this, nameof(DisplayMethod))) {
                typedTarget.DisplayMethod = this.DisplayMethod;
            }

            if (filter == null || filter(this, nameof(Start))) {
                typedTarget.Start = this.Start;
            }

            if (filter == null || filter(this, nameof(End))) {
                typedTarget.End = this.End;
            }
        }

        /// <summary>
        /// Hands over only the base type, so these four properties are not run through variable
        /// application.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
        }

        /// <summary>
        /// Each property takes one of three paths: a stored value, a default from IPropertyDefault,
        /// or a fixed fallback.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Runs first so inherited properties are loaded before this class's own, and before
            // the completion call at the end.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // A stored value that is already a DetrendCalculationMethod is assigned as is; a value
            // of any other type goes through __converter.ChangeType.
            var __CalculationMethodObject = __store.GetPropertyObject(nameof(CalculationMethod));
            if (__CalculationMethodObject != null)
            {
                if (__CalculationMethodObject is DetrendCalculationMethod __CalculationMethodValue)
                {
                    this.CalculationMethod = __CalculationMethodValue;
                }
                else
                {
                    this.CalculationMethod = __converter.ChangeType<DetrendCalculationMethod>(__CalculationMethodObject);
                }
            }
            else
            {
                // Used only when the object implements IPropertyDefault and reports a default for
                // this name. If that default is null, this branch assigns nothing, so
                // CalculationMethod keeps its current value. For example, a stored null with no
                // IPropertyDefault gives None, but a default that comes back as null leaves a
                // previously loaded value in place.
                if (this is IPropertyDefault __CalculationMethodDefault && __CalculationMethodDefault.HasDefaultValue(nameof(CalculationMethod)))
                {
                    var __CalculationMethodDefaultValue = __CalculationMethodDefault.GetDefaultValue(nameof(CalculationMethod));
                    if (__CalculationMethodDefaultValue is DetrendCalculationMethod TypedCalculationMethodDefaultValue)
                    {
                        this.CalculationMethod = TypedCalculationMethodDefaultValue;
                    }
                    else if (__CalculationMethodDefaultValue != null)
                    {
                        this.CalculationMethod = __converter.ChangeType<DetrendCalculationMethod>(__CalculationMethodDefaultValue);
                    }
                }
                else
                {
                    this.CalculationMethod = DetrendCalculationMethod.None;
                }
                
            }

            // Same three-way pattern as CalculationMethod, with a fallback of RemovedAdditive that
            // matches the attribute default.
            var __DisplayMethodObject = __store.GetPropertyObject(nameof(DisplayMethod));
            if (__DisplayMethodObject != null)
            {
                if (__DisplayMethodObject is DisplayMethod __DisplayMethodValue)
                {
                    this.DisplayMethod = __DisplayMethodValue;
                }
                else
                {
                    this.DisplayMethod = __converter.ChangeType<DisplayMethod>(__DisplayMethodObject);
                }
            }
            else
            {
                // As with CalculationMethod, a null default from IPropertyDefault leaves
                // DisplayMethod unchanged.
                if (this is IPropertyDefault __DisplayMethodDefault && __DisplayMethodDefault.HasDefaultValue(nameof(DisplayMethod)))
                {
                    var __DisplayMethodDefaultValue = __DisplayMethodDefault.GetDefaultValue(nameof(DisplayMethod));
                    if (__DisplayMethodDefaultValue is DisplayMethod TypedDisplayMethodDefaultValue)
                    {
                        this.DisplayMethod = TypedDisplayMethodDefaultValue;
                    }
                    else if (__DisplayMethodDefaultValue != null)
                    {
                        this.DisplayMethod = __converter.ChangeType<DisplayMethod>(__DisplayMethodDefaultValue);
                    }
                }
                else
                {
                    this.DisplayMethod = DisplayMethod.RemovedAdditive;
                }
                
            }

            // Start differs from the enum properties when nothing is found: a null default and a
            // missing default both set Start to null. The field initializer's PointInTime.Empty is
            // not restored.
            var __StartObject = __store.GetPropertyObject(nameof(Start));
            if (__StartObject != null)
            {
                if (__StartObject is PointInTime __StartValue)
                {
                    this.Start = __StartValue;
                }
                else
                {
                    this.Start = __converter.ChangeType<PointInTime>(__StartObject);
                }
            }
            else
            {
                // Three outcomes: a typed default is assigned, a non-null default of another type
                // is converted, and a null default clears Start.
                if (this is IPropertyDefault __StartDefault && __StartDefault.HasDefaultValue(nameof(Start)))
                {
                    var __StartDefaultValue = __StartDefault.GetDefaultValue(nameof(Start));
                    if (__StartDefaultValue is PointInTime TypedStartDefaultValue)
                    {
                        this.Start = TypedStartDefaultValue;
                    }
                    else if (__StartDefaultValue != null)
                    {
                        this.Start = __converter.ChangeType<PointInTime>(__StartDefaultValue);
                    }
                    else
                    {
                        this.Start = null;
                    }
                }
                else
                {
                    this.Start = null;
                }
                
            }

            // Mirrors Start exactly: stored value, then a typed or converted default, then null.
            var __EndObject = __store.GetPropertyObject(nameof(End));
            if (__EndObject != null)
            {
                if (__EndObject is PointInTime __EndValue)
                {
                    this.End = __EndValue;
                }
                else
                {
                    this.End = __converter.ChangeType<PointInTime>(__EndObject);
                }
            }
            else
            {
                // As with Start, both a null default and the absence of any default end with End
                // set to null.
                if (this is IPropertyDefault __EndDefault && __EndDefault.HasDefaultValue(nameof(End)))
                {
                    var __EndDefaultValue = __EndDefault.GetDefaultValue(nameof(End));
                    if (__EndDefaultValue is PointInTime TypedEndDefaultValue)
                    {
                        this.End = TypedEndDefaultValue;
                    }
                    else if (__EndDefaultValue != null)
                    {
                        this.End = __converter.ChangeType<PointInTime>(__EndDefaultValue);
                    }
                    else
                    {
                        this.End = null;
                    }
                }
                else
                {
                    this.End = null;
                }
                
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
