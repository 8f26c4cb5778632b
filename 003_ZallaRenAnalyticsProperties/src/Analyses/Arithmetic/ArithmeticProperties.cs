/*
 * Holds one setting, how missing input series are handled, and implements the generated copy and
 * load interfaces for it. The explicit interface methods forward to the virtual ApplyTo and
 * LoadRecordFromStoreGenerated. Callers that know only IGeneratedApplyProperties or
 * IGeneratedLoadRecord therefore reach the same code, including any overrides in a subclass. The
 * static constructor registers a variable callback whose body is empty, so applying variables
 * leaves the store unchanged for this type.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.Arithmetic
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using ZallaRen.AnalyticsProperties;
    using ZallaRen.Common;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Extensions;

    public class ArithmeticProperties : PropertyChangedBase, IGeneratedApplyProperties<ArithmeticProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        MissingInputMode m_selectedMissingInputMode;
        [ManuscriptProperty("The way we should handle missing series", Default = MissingInputMode.Error)]
        public MissingInputMode SelectedMissingInputMode
        {
            get => m_selectedMissingInputMode;
            set => this.UpdateProperty(ref m_selectedMissingInputMode, value);
        }

        static ArithmeticProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<ArithmeticProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// The object parameter is cast to ArithmeticProperties. A target of another type throws
        /// InvalidCastException. A null target gets through the cast and is then rejected by
        /// ApplyTo with ArgumentNullException.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object,string,bool> filter)
        {
            ApplyTo((ArithmeticProperties)target, recordFactory, filter);
        }

        /// <devdoc>
        ///     Copies the properties of this object as set onto a target.
        /// </devdoc>
        public virtual void ApplyTo(ArithmeticProperties target, IRecordFactory recordFactory,
            Func<object,string,bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            // The setting is copied unless a filter is given and returns false for its name. For
            // example, the filter (o, n) => n != "SelectedMissingInputMode" leaves the target
            // unchanged.
            if (filter is null || filter(this, nameof(SelectedMissingInputMode)))
            {
                target.SelectedMissingInputMode = SelectedMissingInputMode;
            }
        }

        /// <devdoc>
        ///     Applies the specified variables to this object.
        /// </devdoc>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
        }

        /// <summary>
        /// This explicit implementation forwards to the virtual loader, so an override in a
        /// subclass is the one that runs.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <devdoc>
        ///     Populates a record from a property store.
        /// </devdoc>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Loads in three steps: the stored value, with ChangeType for forms that are not a
            // MissingInputMode, then an IPropertyDefault default, then MissingInputMode.Error.
            var __obj_SelectedMissingInputMode = __store.GetPropertyObject("SelectedMissingInputMode");
            if (__obj_SelectedMissingInputMode != null)
            {
                if (__obj_SelectedMissingInputMode is global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode)
                {
                    var __typedValue = (global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode)__obj_SelectedMissingInputMode;
                    this.SelectedMissingInputMode = __typedValue;
                }
                else
                {
                    this.SelectedMissingInputMode = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode>(__obj_SelectedMissingInputMode);
                }
            }
            else if (!(this as ZallaRen.AnalyticsProperties.IPropertyDefault is null) && ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).HasDefaultValue("SelectedMissingInputMode"))
            {
                // A null default assigns nothing, so SelectedMissingInputMode keeps its current
                // value.
                var __defaultValue = ((ZallaRen.AnalyticsProperties.IPropertyDefault)this).GetDefaultValue("SelectedMissingInputMode");
                if (__defaultValue is global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode)
                {
                    var __typedDefault = (global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode)__defaultValue;
                    this.SelectedMissingInputMode = __typedDefault;
                }
                else if (__defaultValue != null)
                {
                    this.SelectedMissingInputMode = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.MissingInputMode>(__defaultValue);
                }
            }
            else
            {
                // This fallback is the same value as Default = MissingInputMode.Error on the
                // property's attribute.
                this.SelectedMissingInputMode = MissingInputMode.Error;
            }
            (this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

    }
}
