/*
 * Holds the top-level regression settings: two output flags and a nested
 * RegressionModelDefinitions. ApplyTo copies the flags and then the nested models onto a target,
 * and creates the target's models first if it has none. The registered variable handler processes
 * the store's nested "Models" entry and writes it back under the same key.
 * LoadRecordFromStoreGenerated reads each flag from the store, falling back to a default, and then
 * loads the nested models from the "Models" entry.
 */
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties.Analyses.Regression;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.AnalyticsProperties.Analyses.Regression
{
    public class RegressionProperties : PropertyChangedBase, IGeneratedApplyProperties<RegressionProperties>, IGeneratedLoadRecord
    {
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, System.Func<object, string, bool> filter)
        {
            ApplyTo((RegressionProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo(RegressionProperties target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");

            // Each member is copied only when the filter accepts its name; a null filter copies
            // all of them.
            if (filter == null || filter(this, "OutputDependentSeries"))
                target.OutputDependentSeries = OutputDependentSeries;
            if (filter == null || filter(this, "OutputIndependentSeries"))
                target.OutputIndependentSeries = OutputIndependentSeries;
            if (filter == null || filter(this, "Models"))
            {
                var source = Models;
                if (source == null)
                    throw new System.ArgumentException("Nested property 'Models' in source must not be null.");
                // The factory is asked first, with the name "Models" and the source, and a plain
                // new instance is used if it returns null. The new instance is assigned to the
                // target before the copy, so the copied values end up on the object the target
                // holds.
                var targetProperty = target.Models;
                if (targetProperty == null)
                {
                    targetProperty = (RegressionModelDefinitions?)recordFactory.Create(typeof(RegressionModelDefinitions), "Models", source) ?? new RegressionModelDefinitions();
                    target.Models = targetProperty;
                }
                // The nested copy goes through ManuscriptUtilities.ApplyProperties2 with the same
                // factory and filter.
                ManuscriptUtilities.ApplyProperties2(source, targetProperty, recordFactory, filter);
            }
        }

        /// <summary>
        /// The setter passes the backing field and the new value to UpdateProperty.
        /// </summary>
        private bool m_outputDependentSeries = false;
        [ManuscriptProperty("Flag to output the dependent series", Default = false)]
        public bool OutputDependentSeries
        {
            get => m_outputDependentSeries;
            set => this.UpdateProperty(ref m_outputDependentSeries, value);
        }

        private bool m_outputIndependentSeries = false;
        [ManuscriptProperty("Flag to output the independent series", Default = false)]
        public bool OutputIndependentSeries
        {
            get => m_outputIndependentSeries;
            set => this.UpdateProperty(ref m_outputIndependentSeries, value);
        }

        /// <summary>
        /// This property is settable and virtual, so it can be null. ApplyTo then throws
        /// ArgumentException for a null source, and the load creates an instance through the
        /// factory.
        /// </summary>
        [ManuscriptNestedProperty]
        public virtual RegressionModelDefinitions Models { get; set; } = new();

        static RegressionProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<RegressionProperties>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            // A store without a nested "Models" entry is left untouched.
            if (__store.TryGetNestedProperty("Models", out var __props))
            {
                __props.ApplyVariables(typeof(RegressionModelDefinitions), __variables, __converter);
                __store.StoreProperty("Models", __props.ManuscriptPropertyStore);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // Order for each flag: a stored bool is used as is, and any other stored value goes
            // through ChangeType<bool>, so a stored "true" string becomes true. With no stored
            // value, an IPropertyDefault default is used. If that default is null, the flag keeps
            // its current value. Without a default, the flag becomes false.
            var __value0 = __store.GetPropertyObject("OutputDependentSeries");
            if (__value0 != null)
            {
                if (__value0 is bool tValue0)
                {
                    OutputDependentSeries = tValue0;
                }
                else
                {

                    OutputDependentSeries = __converter.ChangeType<bool>(__value0);
                }
            }
            else if (this is IPropertyDefault op0 && op0.HasDefaultValue("OutputDependentSeries"))
            {
                var dv0 = op0.GetDefaultValue("OutputDependentSeries");
                if (dv0 is bool dtv0)
                {
                    OutputDependentSeries = dtv0;
                }
                else if (dv0 != null)
                {
                    OutputDependentSeries = __converter.ChangeType<bool>(dv0);
                }
            }
            else OutputDependentSeries = false;
            // Same fallback chain as the flag above.
            var __value1 = __store.GetPropertyObject("OutputIndependentSeries");
            if (__value1 != null)
            {
                if (__value1 is bool tValue1)
                {
                    OutputIndependentSeries = tValue1;
                }
                else
                {

                    OutputIndependentSeries = __converter.ChangeType<bool>(__value1);
                }
            }
            else if (this is IPropertyDefault op1 && op1.HasDefaultValue("OutputIndependentSeries"))
            {
                var dv1 = op1.GetDefaultValue("OutputIndependentSeries");
                if (dv1 is bool dtv1)
                {
                    OutputIndependentSeries = dtv1;
                }
                else if (dv1 != null)
                {
                    OutputIndependentSeries = __converter.ChangeType<bool>(dv1);
                }
            }
            else OutputIndependentSeries = false;

            // The "as" cast gives null when the entry is missing or of another type. An empty tree
            // then stands in, so the models are still loaded from empty data.
            var __np0 = __store.GetPropertyObject("Models") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            {
                var target = Models;
                // Existing models are loaded in place through a channel wrapper named "Models".
                // Otherwise the factory creates them, and a null result leaves Models null.
                if (target != null)
                {
                    var channel = new AnalysisChannelProperties("Models", __np0 ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                    channel.LoadRecord(target!, __converter, __factory);
                }
                else
                {
                    var channel = new AnalysisChannelProperties("Models", __np0 ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                    var newValue = (RegressionModelDefinitions?)__factory.Create(typeof(RegressionModelDefinitions), "Models", channel);
                    if (newValue != null)
                    {
                        channel.LoadRecord(newValue, __converter, __factory);
                        Models = newValue;
                    }
                }
            }
            // Marks the end of loading for instances that track property-setting state.
            if (this is IManuscriptPropertiesState st)
                st.DoneSettingPropertiesFromSet();
        }
    }
}
