/*
 * Extends the magnitude-name template settings with one pinning flag that turns on custom
 * magnitude names. It keeps that flag in step with three flows: ApplyTo copies it to compatible
 * targets after the base copy, the registered variable handler defers to the template type, and
 * the store loader resolves it after the inherited properties. The loader takes the stored value,
 * converted if needed, or else a declared default or false, and then signals that loading is
 * complete.
 */
using System;
using System.Collections.Generic;

using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

using JetBrains.Annotations;

namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
    public class MagnitudeNameProperties : MagnitudeNameTemplateProperties
    {
        #region Properties

        /// <summary>
        /// Backing field; every write goes through the property, so UpdateProperty also runs for
        /// loader and copy assignments.
        /// </summary>
        private bool m_useCustomMagnitudeNames;

        /// <summary>
        /// Gets/sets a flag indicating if custom magnitude names should be used.
        /// </summary>
        [ManuscriptProperty("Use custom magnitude names", Default = false, IsPinning = true)]
        public bool UseCustomMagnitudeNames
        {
            get { return this.m_useCustomMagnitudeNames; }
            set { this.UpdateProperty(ref this.m_useCustomMagnitudeNames, value); }
        }
        #endregion

        #region Constructors

        [UsedImplicitly]
        static MagnitudeNameProperties()
        {
            // Registration happens once, when the type is first used, because static constructors
            // run at most once per type.
            ManuscriptUtilities.RegisterApplyVariables<MagnitudeNameProperties>(ApplyVariablesGenerated);
        }
        #endregion

        #region ManuscriptPropertiesBase Members

        public override void ApplyTo(MagnitudeNameTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // The null check comes before the base copy, so no partial copy happens on a null
            // target.
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            base.ApplyTo(target, recordFactory, filter);
            // Targets of the plain template type get only the inherited properties; the flag
            // exists only on this class and its subclasses.
            if (!(target is MagnitudeNameProperties properties))
                return;
            // The filter is asked with this instance and the property name; if it returns false,
            // the target keeps its own flag, and a null filter copies unconditionally.
            if (filter == null || filter(this, nameof(MagnitudeNameProperties.UseCustomMagnitudeNames)))
                properties.UseCustomMagnitudeNames = this.UseCustomMagnitudeNames;
        }
        #endregion

        #region AnalyticsPropertiesWpfGenerator Members

        /// <summary>
        /// Applies the variables to the settings.
        /// </summary>
        /// <param name="store">the store which is using this.</param>
        /// <param name="vars">the variables</param>
        /// <param name="converter">the converter.</param>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase store, IReadOnlyDictionary<string, Analyses.DocumentVariable> vars, IConverter converter)
        {
            // Only the template type's variable-backed properties are resolved; this class
            // declares no source for the flag.
            ManuscriptUtilities.ApplyVariables(typeof(MagnitudeNameTemplateProperties), store, vars, converter);
        }
        #endregion

        #region ManuscriptPropertiesBase Overrides

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store,
            IConverter __converter, IRecordFactory __factory)
        {
            // The base loader runs first, so the inherited properties are in place before the flag
            // is resolved.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            var __pUseCustomMagnitudeNames = __store.GetPropertyObject("UseCustomMagnitudeNames");
            if (__pUseCustomMagnitudeNames != null)
            {
                if (__pUseCustomMagnitudeNames is bool)
                {
                    this.UseCustomMagnitudeNames = (bool)__pUseCustomMagnitudeNames;
                }
                else
                {
                    // A non-bool stored value, such as a string, is converted through the
                    // converter instead of being cast.
                    this.UseCustomMagnitudeNames = __converter.ChangeType<bool>(__pUseCustomMagnitudeNames);
                }
            }
            else
            {
                // When the store has no entry, a default from IPropertyDefault is used if one is
                // reported; a null default keeps the current value.
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("UseCustomMagnitudeNames"))
                {
                    var def = ((IPropertyDefault)this).GetDefaultValue("UseCustomMagnitudeNames");
                    if (def is bool)
                    {
                        this.UseCustomMagnitudeNames = (bool)def;
                    }
                    else if (def != null)
                    {
                        this.UseCustomMagnitudeNames = __converter.ChangeType<bool>(def);
                    }
                }
                else
                {
                    // The last fallback is false, the same as the attribute's Default.
                    this.UseCustomMagnitudeNames = (bool)false;
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
        #endregion

        #region Constructors

        public MagnitudeNameProperties()
        {
        }
        #endregion

    }
}
