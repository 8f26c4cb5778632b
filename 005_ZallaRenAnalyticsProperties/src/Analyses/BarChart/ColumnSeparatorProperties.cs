/*
 * Adds one pinned flag, UseCustomSeparator, to the column separator template settings and carries
 * it through copying, variable resolution and loading from a ManuscriptPropertiesBase store.
 * ApplyTo and the loader run the base work first and then handle the flag. A template-only target
 * therefore still gets the shared settings. The variable step is handed to the base type's
 * handling, because the flag has no source property of its own.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class ColumnSeparatorProperties : ColumnSeparatorTemplateProperties
    {
        private bool m_useCustomSeparator;
        [ManuscriptProperty("Use custom separator", Default=false, IsPinning=true)]
        public bool UseCustomSeparator
        {
            get { return m_useCustomSeparator; }
            set { UpdateProperty(ref m_useCustomSeparator, value); }
        }

        /// <summary>
        /// Registers the variable step for this exact type once, before the type is first used; the
        /// base class's static constructor registers only for ColumnSeparatorTemplateProperties.
        /// </summary>
        static ColumnSeparatorProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<ColumnSeparatorProperties>(ApplyVariablesGenerated);
        }

        public override void ApplyTo(ColumnSeparatorTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            // The base copy runs first, so a plain template target still receives the shared
            // separator values and their source strings.
            base.ApplyTo(target, recordFactory, filter);

            // A target that is only a template cannot hold UseCustomSeparator, so copying ends
            // here without error.
            var typedTarget = target as ColumnSeparatorProperties;
            if (typedTarget == null)
            {
                return;
            }
            if (filter == null || filter(this, nameof(UseCustomSeparator)))
            {
                typedTarget.UseCustomSeparator = UseCustomSeparator;
            }
        }

        /// <summary>
        /// UseCustomSeparator has no companion source string, so only the template's variable-bound
        /// properties are resolved, by passing the base type to ManuscriptUtilities.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ColumnSeparatorTemplateProperties), __store, __variables, __converter);
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // The base load fills the separator settings and already calls
            // DoneSettingPropertiesFromSet once; the call at the end of this method signals again
            // after UseCustomSeparator is set as well.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            var __storedObject_UseCustomSeparator = __store.GetPropertyObject("UseCustomSeparator");
            if (__storedObject_UseCustomSeparator != null)
            {
                if (__storedObject_UseCustomSeparator is bool)
                {
                    var __storedVarTyped_UseCustomSeparator = (bool)__storedObject_UseCustomSeparator;
                    UseCustomSeparator = __storedVarTyped_UseCustomSeparator;
                }
                else
                {
                    UseCustomSeparator = __converter.ChangeType<bool>(__storedObject_UseCustomSeparator);
                }
            }
            else
            {
                // With nothing stored, a default from IPropertyDefault wins over false, and a null
                // default leaves the current value untouched.
                if (this is IPropertyDefault __propertyDefaultSource && __propertyDefaultSource.HasDefaultValue("UseCustomSeparator"))
                {
                    var __defaultValue_UseCustomSeparator = __propertyDefaultSource.GetDefaultValue("UseCustomSeparator");
                    if (__defaultValue_UseCustomSeparator is bool)
                    {
                        var __defaultVarTyped_UseCustomSeparator = (bool)__defaultValue_UseCustomSeparator;
                        UseCustomSeparator = __defaultVarTyped_UseCustomSeparator;
                    }
                    else if (__defaultValue_UseCustomSeparator != null)
                    {
                        UseCustomSeparator = __converter.ChangeType<bool>(__defaultValue_UseCustomSeparator);
                    }
                }
                else
                {
                    UseCustomSeparator = default(bool);
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
