/*
 * Holds a single setting for rebase analyses, which controls how missing input series are handled,
 * and connects it to the apply and load interfaces. The static constructor registers an empty
 * variable hook, because nothing here binds to a document variable. ApplyTo and
 * LoadRecordFromStoreGenerated are virtual, and the explicit interface methods forward to them. A
 * derived class that overrides these methods is therefore also reached through the interfaces.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Rebase
{
    public class RebaseProperties : global::ZallaRen.AnalyticsProperties.PropertyChangedBase, global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties<global::ZallaRen.AnalyticsProperties.Analyses.Rebase.RebaseProperties>, global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties, global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord
    {
        private MissingInputMode m_selectedMissingInputMode;

        /// <summary>
        /// Error is the fallback used on load when nothing is stored and no IPropertyDefault value
        /// exists.
        /// </summary>
        [ManuscriptProperty("The way we should handle missing series", Default = MissingInputMode.Error)]
        public MissingInputMode SelectedMissingInputMode
        {
            get { return m_selectedMissingInputMode; }
            set { this.UpdateProperty(ref m_selectedMissingInputMode, value, "SelectedMissingInputMode"); }
        }

        static RebaseProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<RebaseProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// The cast throws InvalidCastException for a target of another type. A null target passes
        /// through to ApplyTo, which throws ArgumentNullException.
        /// </summary>
        void global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((global::ZallaRen.AnalyticsProperties.Analyses.Rebase.RebaseProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// A null filter copies the setting; otherwise the filter, given this instance and the
        /// property name, decides. Overrides should keep the null-target check or call this method
        /// first.
        /// </summary>
        public virtual void ApplyTo(RebaseProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (filter == null || filter(this, "SelectedMissingInputMode"))
            {
                target.SelectedMissingInputMode = SelectedMissingInputMode;
            }
        }

        /// <summary>
        /// Empty because the class declares no source properties.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) { }

        void global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Stored MissingInputMode values are assigned directly and other objects are converted.
        /// With nothing stored, an IPropertyDefault default is tried before Error, and a null
        /// default leaves the property as it was. DoneSettingPropertiesFromSet runs last, after the
        /// property is set.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            var __value_SelectedMissingInputMode = __store.GetPropertyObject("SelectedMissingInputMode");
            if (__value_SelectedMissingInputMode != null)
            {
                if (__value_SelectedMissingInputMode is global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode)
                {
                    var __casted_SelectedMissingInputMode = (global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode)__value_SelectedMissingInputMode;
                    SelectedMissingInputMode = __casted_SelectedMissingInputMode;
                }
                else
                {
                    // Any object that is not a MissingInputMode, for example a string, is handed
                    // to the converter instead of being cast.
                    SelectedMissingInputMode = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode>(__value_SelectedMissingInputMode);
                }
            }
            else
            {
                if (this is IPropertyDefault __default_SelectedMissingInputMode && __default_SelectedMissingInputMode.HasDefaultValue("SelectedMissingInputMode"))
                {
                    var __defaultValue_SelectedMissingInputMode = __default_SelectedMissingInputMode.GetDefaultValue("SelectedMissingInputMode");
                    if (__defaultValue_SelectedMissingInputMode is global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode)
                    {
                        var __defaultCasted_SelectedMissingInputMode = (global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode)__defaultValue_SelectedMissingInputMode;
                        SelectedMissingInputMode = __defaultCasted_SelectedMissingInputMode;
                    }
                    else if (__defaultValue_SelectedMissingInputMode != null)
                    {
                        SelectedMissingInputMode = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode>(__defaultValue_SelectedMissingInputMode);
                    }
                }
                else
                {
                    SelectedMissingInputMode = global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode.Error;
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
