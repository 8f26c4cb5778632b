/*
 * Holds a channel's debug values (an ordinal flag, an error message, a calculation tag, meta
 * attributes and a series) and copies them onto another channel. The copy first lets the base
 * class copy its own properties, then copies these five one at a time, each subject to an optional
 * filter. The static constructor registers a variable-applying routine for this type, and that
 * routine applies only the base type's variables.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.DebugAnalysis
{
    using System;
    using ZallaRen.AnalyticsProperties;
    using ZallaRen.Common;
    using ZallaRen.Common.Entities;

    public class DebugChannelProperties : ListChannelBase
    {
        /// <summary>
        /// Backing field for Series, kept so that writes can go through UpdateProperty instead of a
        /// plain auto-property.
        /// </summary>
        private Series m_series;

        [PresentationProperty]
        public bool IsOrdinal { get; set; }

        [PresentationProperty]
        public string ErrorMessage { get; set; }

        [PresentationProperty]
        public long CalculationTag { get; set; }

        [PresentationProperty]
        public MetaAttributeCollection MetaAttributes { get; set; }

        [PresentationProperty]
        public Series Series
        {
            get { return m_series; }
            set { this.UpdateProperty(ref m_series, value, nameof(Series)); }
        }

        /// <summary>
        /// Runs once before the type is first used, so the registration exists before any variables
        /// are applied to a store of this type.
        /// </summary>
        static DebugChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<DebugChannelProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// The base copy runs before the null-typed check, so a target of another ListChannelBase
        /// subtype still receives the inherited properties but none of the five below. A null
        /// filter copies everything; otherwise the filter is called with this object and the
        /// property name, and returning false skips that property.
        /// </summary>
        public override void ApplyTo(ListChannelBase target, AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            base.ApplyTo(target, recordFactory, filter);

            var typedTarget = target as DebugChannelProperties;
            if (typedTarget == null)
            {
                return;
            }

            if (filter == null || filter(this, nameof(IsOrdinal))) {
                typedTarget.IsOrdinal = this.IsOrdinal;
            }

            if (filter == null || filter(this, nameof(ErrorMessage))) {
                typedTarget.ErrorMessage = this.ErrorMessage;
            }

            if (filter == null || filter(this, nameof(CalculationTag))) {
                typedTarget.CalculationTag = this.CalculationTag;
            }

            if (filter == null || filter(this, nameof(MetaAttributes))) {
                typedTarget.MetaAttributes = this.MetaAttributes;
            }

            if (filter == null || filter(this, nameof(Series))) {
                typedTarget.Series = this.Series;
            }
        }

        /// <summary>
        /// Passes typeof(ListChannelBase), so only the inherited properties take part in variable
        /// application; none of this class's own five properties are handed over here.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
        }
    }
}
