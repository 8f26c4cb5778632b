/*
 * Describes one series taking part in a regression as a list channel item. It records whether the
 * series is included and whether it is dependent, holds lag range expressions for itself and for
 * the dependent channel, and holds differencing options. It also has two presentation-only
 * members, Description and HasInputError. ApplyTo lets ListChannelBase copy its members first and
 * then copies this class's members when the target is also a RegressionSeriesDefinition.
 * LoadRecordFromStoreGenerated loads the base members and then reads each manuscript property from
 * the store. ApplyTo copies Description and HasInputError, but the load never reads them.
 */
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties.Analyses.Regression;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.AnalyticsProperties.Analyses.Regression
{
    public class RegressionSeriesDefinition : ListChannelBase, IChannelItem
    {
        /// <summary>
        /// The IChannelItem id reads and writes ChannelId directly, so the two names always hold
        /// the same value.
        /// </summary>
        string IChannelItem.AnalysisChannelId
        {
            get => ChannelId;
            set => ChannelId = value;
        }

        /// <summary>
        /// The collection class RegressionSeriesDefinitions indexes its items on this value and
        /// assigns it to every item it creates.
        /// </summary>
        [ManuscriptChannelIdProperty()]
        public string ChannelId { get; set; }

        public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");

            // The base copy runs even when the target is another ListChannelBase subclass; only
            // the base members are copied then.
            base.ApplyTo(target, recordFactory, filter);

            // For any other subclass, "as" yields null and the method returns after the base copy.
            var targetSeriesDefinition = target as RegressionSeriesDefinition;
            if (targetSeriesDefinition == null)
                return;

            // Each member is copied only when the filter accepts its property name; a null filter
            // copies all eight.
            if (filter == null || filter(this, "Description"))
                targetSeriesDefinition.Description = Description;
            if (filter == null || filter(this, "HasInputError"))
                targetSeriesDefinition.HasInputError = HasInputError;
            if (filter == null || filter(this, "IncludeInRegressionCalculation"))
                targetSeriesDefinition.IncludeInRegressionCalculation = IncludeInRegressionCalculation;
            if (filter == null || filter(this, "IsDependentSeries"))
                targetSeriesDefinition.IsDependentSeries = IsDependentSeries;
            if (filter == null || filter(this, "LagRangeSpecification"))
                targetSeriesDefinition.LagRangeSpecification = LagRangeSpecification;
            if (filter == null || filter(this, "CalculateDiff"))
                targetSeriesDefinition.CalculateDiff = CalculateDiff;
            if (filter == null || filter(this, "DiffMethod"))
                targetSeriesDefinition.DiffMethod = DiffMethod;
            if (filter == null || filter(this, "DependentLagRangeSpecification"))
                targetSeriesDefinition.DependentLagRangeSpecification = DependentLagRangeSpecification;
        }

        private string m_description;
        /// <summary>
        /// Presentation members are not read by LoadRecordFromStoreGenerated, so a load from the
        /// store leaves them unchanged.
        /// </summary>
        [PresentationProperty]
        public string Description
        {
            get => m_description;
            set => this.UpdateProperty(ref m_description, value);
        }

        private bool m_hasInputError = false;
        [PresentationProperty]
        public bool HasInputError
        {
            get => m_hasInputError;
            set => this.UpdateProperty(ref m_hasInputError, value);
        }

        private bool m_includeInRegressionCalculation = false;
        /// <summary>
        /// The attribute default, the field initialiser and the final fallback in the load all give
        /// false.
        /// </summary>
        [ManuscriptProperty("Include in regression setting", Default = false)]
        public bool IncludeInRegressionCalculation
        {
            get => m_includeInRegressionCalculation;
            set => this.UpdateProperty(ref m_includeInRegressionCalculation, value);
        }

        private bool m_isDependentSeries = false;
        [ManuscriptProperty("Include in regression as dependent setting", Default = false)]
        public bool IsDependentSeries
        {
            get => m_isDependentSeries;
            set => this.UpdateProperty(ref m_isDependentSeries, value);
        }

        /// <summary>
        /// The expression is kept as text and not parsed here. "0" is the field initialiser, the
        /// attribute default and the load's final fallback.
        /// </summary>
        private string m_lagRangeSpecification = "0";
        [ManuscriptProperty("Expression representing the range of lags to use for the channel", Default = "0")]
        public string LagRangeSpecification
        {
            get => m_lagRangeSpecification;
            set => this.UpdateProperty(ref m_lagRangeSpecification, value);
        }

        private bool m_calculateDiff = false;
        [ManuscriptProperty("Whether to calculate differentials", Default = false)]
        public bool CalculateDiff
        {
            get => m_calculateDiff;
            set => this.UpdateProperty(ref m_calculateDiff, value);
        }

        /// <summary>
        /// Nothing in this class ties DiffMethod to CalculateDiff; each is stored, copied and
        /// loaded on its own.
        /// </summary>
        private RegressionDiffCalculationMethod m_diffMethod = RegressionDiffCalculationMethod.None;
        [ManuscriptProperty("Method used to calculate differentials", Default = RegressionDiffCalculationMethod.None)]
        public RegressionDiffCalculationMethod DiffMethod
        {
            get => m_diffMethod;
            set => this.UpdateProperty(ref m_diffMethod, value);
        }

        private string m_dependentLagRangeSpecification = "0";
        /// <summary>
        /// Same defaults as LagRangeSpecification, applied separately to the dependent channel.
        /// </summary>
        [ManuscriptProperty("Expression representing the range of lags to use for the dependent channel", Default = "0")]
        public string DependentLagRangeSpecification
        {
            get => m_dependentLagRangeSpecification;
            set => this.UpdateProperty(ref m_dependentLagRangeSpecification, value);
        }

        static RegressionSeriesDefinition()
        {
            // Registered once per type, before first use, so variables can be applied to stores of
            // this item type.
            ManuscriptUtilities.RegisterApplyVariables<RegressionSeriesDefinition>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            // Variables are applied through ManuscriptUtilities with ListChannelBase passed as the
            // type.
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // The base members load first, so the assignments below come after them.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // Chain for each bool: a stored bool is used as is, and any other stored value goes
            // through ChangeType<bool>. With no stored value, an IPropertyDefault default is used
            // if there is one, and a null default leaves the property unchanged. Otherwise the
            // property becomes false.
            var __value0 = __store.GetPropertyObject("IncludeInRegressionCalculation");
            if (__value0 != null)
            {
                if (__value0 is bool tValue0)
                {
                    IncludeInRegressionCalculation = tValue0;
                }
                else
                {

                    IncludeInRegressionCalculation = __converter.ChangeType<bool>(__value0);
                }
            }
            else if (this is IPropertyDefault op0 && op0.HasDefaultValue("IncludeInRegressionCalculation"))
            {
                var dv0 = op0.GetDefaultValue("IncludeInRegressionCalculation");
                if (dv0 is bool dtv0)
                {
                    IncludeInRegressionCalculation = dtv0;
                }
                else if (dv0 != null)
                {
                    IncludeInRegressionCalculation = __converter.ChangeType<bool>(dv0);
                }
            }
            else IncludeInRegressionCalculation = false;
            var __value1 = __store.GetPropertyObject("IsDependentSeries");
            if (__value1 != null)
            {
                if (__value1 is bool tValue1)
                {
                    IsDependentSeries = tValue1;
                }
                else
                {

                    IsDependentSeries = __converter.ChangeType<bool>(__value1);
                }
            }
            else if (this is IPropertyDefault op1 && op1.HasDefaultValue("IsDependentSeries"))
            {
                var dv1 = op1.GetDefaultValue("IsDependentSeries");
                if (dv1 is bool dtv1)
                {
                    IsDependentSeries = dtv1;
                }
                else if (dv1 != null)
                {
                    IsDependentSeries = __converter.ChangeType<bool>(dv1);
                }
            }
            else IsDependentSeries = false;
            // Strings differ from the bools on one point: a null IPropertyDefault default sets the
            // property to null instead of leaving it. With no stored value and no default
            // provider, the result is "0".
            var __value2 = __store.GetPropertyObject("LagRangeSpecification");
            if (__value2 != null)
            {
                if (__value2 is string tValue2)
                {
                    LagRangeSpecification = tValue2;
                }
                else
                {
                    LagRangeSpecification = __converter.ChangeType<string>(__value2);
                }
            }
            else if (this is IPropertyDefault op2 && op2.HasDefaultValue("LagRangeSpecification"))
            {
                var dv2 = op2.GetDefaultValue("LagRangeSpecification");
                if (dv2 is string dtv2)
                {
                    LagRangeSpecification = dtv2;
                }
                else if (dv2 != null)
                {
                    LagRangeSpecification = __converter.ChangeType<string>(dv2);
                }
                else
                {
                    LagRangeSpecification = default;
                }
            }
            else LagRangeSpecification = "0";
            // Same chain as the other bools, ending in false.
            var __value3 = __store.GetPropertyObject("CalculateDiff");
            if (__value3 != null)
            {
                if (__value3 is bool tValue3)
                {
                    CalculateDiff = tValue3;
                }
                else
                {

                    CalculateDiff = __converter.ChangeType<bool>(__value3);
                }
            }
            else if (this is IPropertyDefault op3 && op3.HasDefaultValue("CalculateDiff"))
            {
                var dv3 = op3.GetDefaultValue("CalculateDiff");
                if (dv3 is bool dtv3)
                {
                    CalculateDiff = dtv3;
                }
                else if (dv3 != null)
                {
                    CalculateDiff = __converter.ChangeType<bool>(dv3);
                }
            }
            else CalculateDiff = false;
            // A stored value that is not already the enum, such as a name or a number, goes
            // through ChangeType. A null default leaves the value unchanged. Without a default,
            // the value becomes None.
            var __value4 = __store.GetPropertyObject("DiffMethod");
            if (__value4 != null)
            {
                if (__value4 is RegressionDiffCalculationMethod tValue4)
                {
                    DiffMethod = tValue4;
                }
                else
                {

                    DiffMethod = __converter.ChangeType<RegressionDiffCalculationMethod>(__value4);
                }
            }
            else if (this is IPropertyDefault op4 && op4.HasDefaultValue("DiffMethod"))
            {
                var dv4 = op4.GetDefaultValue("DiffMethod");
                if (dv4 is RegressionDiffCalculationMethod dtv4)
                {
                    DiffMethod = dtv4;
                }
                else if (dv4 != null)
                {
                    DiffMethod = __converter.ChangeType<RegressionDiffCalculationMethod>(dv4);
                }
            }
            else DiffMethod = RegressionDiffCalculationMethod.None;
            // Same chain as LagRangeSpecification: a null default sets null, and with no default
            // at all the result is "0".
            var __value5 = __store.GetPropertyObject("DependentLagRangeSpecification");
            if (__value5 != null)
            {
                if (__value5 is string tValue5)
                {
                    DependentLagRangeSpecification = tValue5;
                }
                else
                {
                    DependentLagRangeSpecification = __converter.ChangeType<string>(__value5);
                }
            }
            else if (this is IPropertyDefault op5 && op5.HasDefaultValue("DependentLagRangeSpecification"))
            {
                var dv5 = op5.GetDefaultValue("DependentLagRangeSpecification");
                if (dv5 is string dtv5)
                {
                    DependentLagRangeSpecification = dtv5;
                }
                else if (dv5 != null)
                {
                    DependentLagRangeSpecification = __converter.ChangeType<string>(dv5);
                }
                else
                {
                    DependentLagRangeSpecification = default;
                }
            }
            else DependentLagRangeSpecification = "0";
            // Marks the end of loading for instances that track property-setting state.
            if (this is IManuscriptPropertiesState st)
                st.DoneSettingPropertiesFromSet();
        }
    }
}
