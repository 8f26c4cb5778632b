/*
 * Holds three bindable channel settings (Description, IsResult and Meta) and moves them between a
 * property store, another instance and change notification. Each setter goes through
 * UpdateProperty with the property's name, so bound views hear of the change.
 * LoadRecordFromStoreGenerated fills the properties from a ManuscriptPropertiesBase store and ends
 * by calling DoneSettingPropertiesFromSet. For each property it falls back first to an
 * IPropertyDefault value and then to the literal matching the attribute's Default. ApplyTo copies
 * values onto another instance under an optional per-name filter. The explicit interface members
 * route untyped callers into these two methods.
 */
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.MacroOutputPresentation
{
    /// <summary>
    /// Description of MacroOutputAnalysisChannelProperties.
    /// </summary>
    public class MacroOutputAnalysisChannelProperties : PropertyChangedBase, IGeneratedApplyProperties<MacroOutputAnalysisChannelProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// The m_description
        /// </summary>
        private string m_description = string.Empty;
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [ManuscriptProperty("Description", Default = "")]
        public string Description
        {
            get { return m_description; }
            set
            {
                UpdateProperty(ref m_description, value, nameof(Description));
            }
        }

        /// <summary>
        /// The m_is result
        /// </summary>
        private bool m_isResult;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is result.
        /// </summary>
        /// <value><c>true</c> if this instance is result; otherwise, <c>false</c>.</value>
        [ManuscriptProperty("IsResult", Default = false)]
        public bool IsResult
        {
            get { return m_isResult; }
            set
            {
                UpdateProperty(ref m_isResult, value, nameof(IsResult));
            }
        }

        /// <summary>
        /// The m_meta
        /// </summary>
        private string m_meta;
        /// <summary>
        /// Gets or sets the meta.
        /// </summary>
        /// <value>The meta.</value>
        [ManuscriptProperty("Meta", Default = null)]
        public string Meta
        {
            get { return m_meta; }
            set
            {
                UpdateProperty(ref m_meta, value, nameof(Meta));
            }
        }

        /// <summary>
        /// Runs once for the type before its first use, so the handler is registered with
        /// ManuscriptUtilities before any instance exists; the handler it registers applies no
        /// document variables.
        /// </summary>
        static MacroOutputAnalysisChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<MacroOutputAnalysisChannelProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Untyped entry point: the cast throws InvalidCastException for a target of another type,
        /// while a null target passes the cast and is then rejected by ApplyTo with
        /// ArgumentNullException.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((MacroOutputAnalysisChannelProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo(MacroOutputAnalysisChannelProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));

            // A null filter makes each test true, so every property is copied; a filter returning
            // false for a name skips it. For example, a filter that rejects "Meta" copies only
            // Description and IsResult. The filter is handed this source instance, not the target.
            if (filter?.Invoke(this, nameof(Description)) ?? true) target.Description = Description;
            if (filter?.Invoke(this, nameof(IsResult)) ?? true) target.IsResult = IsResult;
            if (filter?.Invoke(this, nameof(Meta)) ?? true) target.Meta = Meta;
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
        }

        /// <summary>
        /// Forwards to the virtual method so that derived classes can extend loading by overriding
        /// it.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            // Resolution order: a stored value wins and is converted through the converter unless
            // it is already a string. If the store returns null, a default from IPropertyDefault
            // is used when this instance provides one. Otherwise the literal matching the
            // attribute's Default, an empty string, is assigned.
            object __value = __store.GetPropertyObject(nameof(Description));
            if (__value != null)
            {
                if (__value is string __v)
                    Description = __v;
                else Description = ConverterExtensions.ChangeType<string>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(Description)) ?? false))
            {
                // A null declared default is assigned as null here, rather than falling through to
                // the empty-string literal.
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(Description));
                if (__default is string __defaultT)
                    Description = __defaultT;
                else if (__default != null)
                    Description = ConverterExtensions.ChangeType<string>(__converter, __default);
                else 
                    Description = null;
            }
            else
                Description = "";
            // Same order as Description, but a stored value of any type other than bool goes
            // through ChangeType<bool>, and nothing here catches a conversion failure.
            __value = __store.GetPropertyObject(nameof(IsResult));
            if (__value != null)
            {
                if (__value is bool __v)
                    IsResult = __v;
                else IsResult = ConverterExtensions.ChangeType<bool>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(IsResult)) ?? false))
            {
                // A null default cannot be stored in a bool, so in that case IsResult keeps its
                // current value; the false literal is used only when no default is declared.
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(IsResult));
                if (__default is bool __defaultT)
                    IsResult = __defaultT;
                else if (__default != null)
                    IsResult = ConverterExtensions.ChangeType<bool>(__converter, __default);
            }
            else
                IsResult = false;
            // Unlike Description, the last fallback for Meta is null, matching its attribute
            // Default and its uninitialised field. The completion call after Meta runs only if
            // this instance implements IManuscriptPropertiesState, and it stays last so that it
            // follows every assignment.
            __value = __store.GetPropertyObject(nameof(Meta));
            if (__value != null)
            {
                if (__value is string __v)
                    Meta = __v;
                else Meta = ConverterExtensions.ChangeType<string>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(Meta)) ?? false))
            {
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(Meta));
                if (__default is string __defaultT)
                    Meta = __defaultT;
                else if (__default != null)
                    Meta = ConverterExtensions.ChangeType<string>(__converter, __default);
                else 
                    Meta = null;
            }
            else
                Meta = null;
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
