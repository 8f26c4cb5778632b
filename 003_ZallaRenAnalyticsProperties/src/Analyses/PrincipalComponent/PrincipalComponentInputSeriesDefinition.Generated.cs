/*
 * Describes one input series of a principal component model through a single IncludeState setting,
 * added on top of ChannelIdPropertiesBase. The static constructor registers an empty variable
 * hook, because no property here can be bound to a document variable. ApplyTo copies the setting
 * onto another instance when the optional filter allows it. LoadRecordFromStoreGenerated reads the
 * setting back from a property store and takes IncludeState.Default when the store holds nothing.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent
{
    public sealed class PrincipalComponentInputSeriesDefinition : global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase, global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties<global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinition>, global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties, global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord
    {
        private IncludeState m_isIncluded;

        [ManuscriptProperty("Whether to include a series in the principal component model", Default = IncludeState.Default)]
        public IncludeState IsIncluded
        {
            get { return m_isIncluded; }
            set { this.UpdateProperty(ref m_isIncluded, value, "IsIncluded"); }
        }

        static PrincipalComponentInputSeriesDefinition()
        {
            ManuscriptUtilities.RegisterApplyVariables<PrincipalComponentInputSeriesDefinition>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// The cast throws InvalidCastException when the target is some other type. A null target
        /// passes the cast and is then rejected by ApplyTo.
        /// </summary>
        void global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinition)target, recordFactory, filter);
        }

        public void ApplyTo(PrincipalComponentInputSeriesDefinition target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // A null filter copies every property. Otherwise the filter is called with this source
            // instance and the property name, and a false result keeps the target's current value.
            if (filter == null || filter(this, "IsIncluded"))
            {
                target.IsIncluded = IsIncluded;
            }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) { }

        void global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// A stored IncludeState is used as it is, and any other non-null object is converted
        /// through the converter. A missing value falls back to IncludeState.Default, which matches
        /// the attribute's Default.
        /// </summary>
        private void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            var __value_IsIncluded = __store.GetPropertyObject("IsIncluded");
            if (__value_IsIncluded != null)
            {
                if (__value_IsIncluded is global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.IncludeState)
                {
                    var __casted_IsIncluded = (global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.IncludeState)__value_IsIncluded;
                    IsIncluded = __casted_IsIncluded;
                }
                else
                {
                    IsIncluded = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.IncludeState>(__value_IsIncluded);
                }
            }
            else
            {
                IsIncluded = global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.IncludeState.Default;
            }
        }
    }
}
