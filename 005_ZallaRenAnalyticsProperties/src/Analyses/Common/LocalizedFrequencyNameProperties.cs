/*
 * Adds one pinning flag, for custom frequency names, to the inherited template settings and wires
 * it into three flows: copying to another instance, applying document variables, and loading from
 * a property store. The static constructor registers the variable handler, which only delegates to
 * the template base type. Loading fills the inherited properties first, then takes the flag from
 * the store, from a declared default, or from false, and then signals that setting from the store
 * has finished.
 */
using System;
using System.Collections.Generic;

using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

using JetBrains.Annotations;

namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
    public class LocalizedFrequencyNameProperties : LocalizedFrequencyNameTemplateProperties
    {
        #region Properties

        /// <summary>
        /// Backing field for the flag, written only through the property so that UpdateProperty
        /// sees every change, including those made while loading and in ApplyTo.
        /// </summary>
        private bool m_useCustomFrequencyNames;

        /// <summary>
        /// Gets/sets a flag indicating if custom frequency names should be used.
        /// </summary>
        [ManuscriptProperty("Use custom frequency names", Default = false, IsPinning = true)]
        public bool UseCustomFrequencyNames
        {
            get { return this.m_useCustomFrequencyNames; }
            set { this.UpdateProperty(ref this.m_useCustomFrequencyNames, value); }
        }
        #endregion

        #region Constructors

        [UsedImplicitly]
        static LocalizedFrequencyNameProperties()
        {
            // A static constructor runs once per type, so the variable handler is registered a
            // single time, before the type is first used.
            ManuscriptUtilities.RegisterApplyVariables<LocalizedFrequencyNameProperties>(ApplyVariablesGenerated);
        }
        #endregion

        #region ManuscriptPropertiesBase Members

        public override void ApplyTo(LocalizedFrequencyNameTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // A null target is rejected before any property, inherited or local, is copied.
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            base.ApplyTo(target, recordFactory, filter);
            // The base copy runs first; a target that is only the template type has no flag, so
            // the method stops after the inherited properties.
            if (!(target is LocalizedFrequencyNameProperties properties))
                return;
            // A null filter copies everything; otherwise the filter receives this source and the
            // property name, and a false result leaves the target's flag as it was.
            if (filter == null || filter(this, nameof(LocalizedFrequencyNameProperties.UseCustomFrequencyNames)))
                properties.UseCustomFrequencyNames = this.UseCustomFrequencyNames;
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
            // Variables are resolved against the template base type only; the flag has no variable
            // source.
            ManuscriptUtilities.ApplyVariables(typeof(LocalizedFrequencyNameTemplateProperties), store, vars, converter);
        }
        #endregion

        #region ManuscriptPropertiesBase Overrides

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store,
            IConverter __converter, IRecordFactory __factory)
        {
            // Inherited properties are loaded first, so this override only has to fill the flag.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            var __pUseCustomFrequencyNames = __store.GetPropertyObject("UseCustomFrequencyNames");
            if (__pUseCustomFrequencyNames != null)
            {
                if (__pUseCustomFrequencyNames is bool)
                {
                    this.UseCustomFrequencyNames = (bool)__pUseCustomFrequencyNames;
                }
                else
                {
                    // A stored value that is not already a bool, for example the string "true",
                    // goes through the supplied converter.
                    this.UseCustomFrequencyNames = __converter.ChangeType<bool>(__pUseCustomFrequencyNames);
                }
            }
            else
            {
                // With nothing stored, a default reported through IPropertyDefault is used; a null
                // default leaves the flag unchanged.
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("UseCustomFrequencyNames"))
                {
                    var def = ((IPropertyDefault)this).GetDefaultValue("UseCustomFrequencyNames");
                    if (def is bool)
                    {
                        this.UseCustomFrequencyNames = (bool)def;
                    }
                    else if (def != null)
                    {
                        this.UseCustomFrequencyNames = __converter.ChangeType<bool>(def);
                    }
                }
                else
                {
                    // With no default available, the flag falls back to false, matching the
                    // attribute's Default.
                    this.UseCustomFrequencyNames = (bool)false;
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
        #endregion

        #region Constructors

        public LocalizedFrequencyNameProperties()
        {
        }
        #endregion

    }
}
