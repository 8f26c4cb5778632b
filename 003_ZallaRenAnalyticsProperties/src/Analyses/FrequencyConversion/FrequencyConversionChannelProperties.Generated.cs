/*
 * Holds the three frequency-conversion settings of a list channel, copies them onto another
 * channel and reloads them from a property store. ApplyTo and LoadRecordFromStoreGenerated both
 * run the ListChannelBase step first and only then handle the three enum values, so the shared
 * channel settings are in place before these. Loading takes each value from the store, then from
 * an IPropertyDefault default if this instance offers one, and finally from a fixed literal.
 * Variable handling is registered once per type in the static constructor and covers only the base
 * channel settings.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.FrequencyConversion
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using global::System.Linq;
    using global::System.Runtime.CompilerServices;
    using global::ZallaRen.AnalyticsProperties;
    using global::ZallaRen.AnalyticsProperties.Analyses.SeriesList;
    using global::ZallaRen.Common;
    using global::ZallaRen.Common.Extensions;

    /// <summary>
    /// Each setting is keyed by a property name string, and the same string is used for the filter,
    /// the store lookup and UpdateProperty, so renaming it in one place alone stops that value from
    /// being copied or loaded.
    /// </summary>
    public class FrequencyConversionChannelProperties : ListChannelBase
    {
        /// <summary>
        /// These fields have no initializer, so before a load they hold each enum's zero value; the
        /// Auto and None fallbacks are assigned only by LoadRecordFromStoreGenerated.
        /// </summary>
        private SeriesList.ToLowerFrequencyConversionMethod m_toLowerConversionMethod;
        private SeriesList.ToHigherFrequencyConversionMethod m_toHigherConversionMethod;
        private SeriesList.PartialPeriodsToLowerMethod m_partialPeriodsMethod;

        /// <summary>
        /// Gets or sets the ToHigherConversionMethod.
        /// Property of type "SeriesList.ToHigherFrequencyConversionMethod" with default value "Auto"
        /// </summary>
        [ManuscriptProperty("To higher conversion method", Default = SeriesList.ToHigherFrequencyConversionMethod.Auto)]
        public SeriesList.ToHigherFrequencyConversionMethod ToHigherConversionMethod
        {
            get
            {
                return m_toHigherConversionMethod;
            }

            set
            {
                // The setter passes the property name to UpdateProperty, so the base class
                // receives which named property changed; the other two setters follow the same
                // pattern.
                UpdateProperty(ref m_toHigherConversionMethod, value, "ToHigherConversionMethod");
            }
        }

        /// <summary>
        /// Gets or sets the ToLowerConversionMethod.
        /// Property of type "SeriesList.ToLowerFrequencyConversionMethod" with default value "Auto"
        /// </summary>
        [ManuscriptProperty("To lower conversion method", Default = SeriesList.ToLowerFrequencyConversionMethod.Auto)]
        public SeriesList.ToLowerFrequencyConversionMethod ToLowerConversionMethod
        {
            get
            {
                return m_toLowerConversionMethod;
            }

            set
            {
                UpdateProperty(ref m_toLowerConversionMethod, value, "ToLowerConversionMethod");
            }
        }

        /// <summary>
        /// Gets or sets the PartialPeriodsMethod.
        /// Property of type "SeriesList.PartialPeriodsToLowerMethod" with default value "None"
        /// </summary>
        [ManuscriptProperty("Partial periods method", Default = SeriesList.PartialPeriodsToLowerMethod.None)]
        public SeriesList.PartialPeriodsToLowerMethod PartialPeriodsMethod
        {
            get
            {
                return m_partialPeriodsMethod;
            }

            set
            {
                UpdateProperty(ref m_partialPeriodsMethod, value, "PartialPeriodsMethod");
            }
        }

        /// <summary>
        /// Runs once, before the type is first used, and registers ApplyVariablesGenerated with
        /// ManuscriptUtilities under this type so variable application can find it by type.
        /// </summary>
        static FrequencyConversionChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<FrequencyConversionChannelProperties>(
                new Action<ManuscriptPropertiesBase, IReadOnlyDictionary<string, DocumentVariable>, IConverter>(ApplyVariablesGenerated));
        }

        /// <summary>
        /// filter is called once per property with this instance and the property name; a null
        /// filter copies everything, and a false result leaves that value on target unchanged.
        /// </summary>
        public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // The base copy runs before the type check, so a ListChannelBase target of another
            // type still receives the shared channel settings.
            base.ApplyTo(target, recordFactory, filter);

            // A target of another type is not an error: it simply skips the three conversion
            // values.
            if (!(target is FrequencyConversionChannelProperties specificTarget))
            {
                return;
            }

            if (filter == null || filter(this, "ToHigherConversionMethod"))
            {
                specificTarget.ToHigherConversionMethod = ToHigherConversionMethod;
            }

            if (filter == null || filter(this, "ToLowerConversionMethod"))
            {
                specificTarget.ToLowerConversionMethod = ToLowerConversionMethod;
            }

            if (filter == null || filter(this, "PartialPeriodsMethod"))
            {
                specificTarget.PartialPeriodsMethod = PartialPeriodsMethod;
            }
        }

        /// <summary>
        /// Delegates to the ListChannelBase variable handling only, so the three conversion enums
        /// declared here receive no variable substitution.
        /// </summary>
        static void ApplyVariablesGenerated(
            ManuscriptPropertiesBase __store,
            System.Collections.Generic.IReadOnlyDictionary<string, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables,
            ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
        }

        /// <summary>
        /// Rebuilds this channel from __store, base values first, then each property in turn, and
        /// finally signals DoneSettingPropertiesFromSet when this instance implements
        /// IManuscriptPropertiesState. Example: the store has no "ToLowerConversionMethod" and this
        /// instance is not IPropertyDefault, so the value becomes Auto.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(
            ManuscriptPropertiesBase __store,
            ZallaRen.Common.IConverter __converter,
            global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            // PropertyName: ToHigherConversionMethod; PropertyType: SeriesList.ToHigherFrequencyConversionMethod; Default: Auto
			object __valueToHigherConversionMethod = __store.GetPropertyObject("ToHigherConversionMethod");
			if (__valueToHigherConversionMethod != null)
			{
				// A stored value already of the enum type is used as is; a value of any other type
				// goes through __converter.ChangeType.
				if (__valueToHigherConversionMethod is global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ToHigherFrequencyConversionMethod __valueToHigherConversionMethodOrig)
				{
					this.ToHigherConversionMethod = __valueToHigherConversionMethodOrig;
				}
				else
				{
					this.ToHigherConversionMethod = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ToHigherFrequencyConversionMethod>(__valueToHigherConversionMethod);
				}
			}
			else if (this is IPropertyDefault __iToHigherConversionMethod && __iToHigherConversionMethod.HasDefaultValue("ToHigherConversionMethod"))
			{
				// Reached only when the store holds nothing under this name and this instance
				// supplies its own default for it.
				object __defaultValueToHigherConversionMethod = __iToHigherConversionMethod.GetDefaultValue("ToHigherConversionMethod");
				// A default of another type is converted; a null default matches neither branch,
				// so the property keeps whatever value it had.
				if (__defaultValueToHigherConversionMethod is global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ToHigherFrequencyConversionMethod __defaultValueToHigherConversionMethodOrig)
				{
					this.ToHigherConversionMethod = __defaultValueToHigherConversionMethodOrig;
				}
				else if (__defaultValueToHigherConversionMethod != null)
				{
					this.ToHigherConversionMethod = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ToHigherFrequencyConversionMethod>(__defaultValueToHigherConversionMethod);
				}
			}
			else
			{
				// Last fallback, the same Auto named in the attribute.
				this.ToHigherConversionMethod = global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ToHigherFrequencyConversionMethod.Auto;
			}

			// PropertyName: ToLowerConversionMethod; PropertyType: SeriesList.ToLowerFrequencyConversionMethod; Default: Auto
			object __valueToLowerConversionMethod = __store.GetPropertyObject("ToLowerConversionMethod");
			if (__valueToLowerConversionMethod != null)
			{
				if (__valueToLowerConversionMethod is global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ToLowerFrequencyConversionMethod __valueToLowerConversionMethodOrig)
				{
					this.ToLowerConversionMethod = __valueToLowerConversionMethodOrig;
				}
				else
				{
					this.ToLowerConversionMethod = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ToLowerFrequencyConversionMethod>(__valueToLowerConversionMethod);
				}
			}
			else if (this is IPropertyDefault __iToLowerConversionMethod && __iToLowerConversionMethod.HasDefaultValue("ToLowerConversionMethod"))
			{
				object __defaultValueToLowerConversionMethod = __iToLowerConversionMethod.GetDefaultValue("ToLowerConversionMethod");
				if (__defaultValueToLowerConversionMethod is global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ToLowerFrequencyConversionMethod __defaultValueToLowerConversionMethodOrig)
				{
					this.ToLowerConversionMethod = __defaultValueToLowerConversionMethodOrig;
				}
				else if (__defaultValueToLowerConversionMethod != null)
				{
					this.ToLowerConversionMethod = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ToLowerFrequencyConversionMethod>(__defaultValueToLowerConversionMethod);
				}
			}
			else
			{
				// Same three-level order as above, ending in Auto.
				this.ToLowerConversionMethod = global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ToLowerFrequencyConversionMethod.Auto;
			}

			// PropertyName: PartialPeriodsMethod; PropertyType: SeriesList.PartialPeriodsToLowerMethod; Default: None
			object __valuePartialPeriodsMethod = __store.GetPropertyObject("PartialPeriodsMethod");
			if (__valuePartialPeriodsMethod != null)
			{
				if (__valuePartialPeriodsMethod is global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.PartialPeriodsToLowerMethod __valuePartialPeriodsMethodOrig)
				{
					this.PartialPeriodsMethod = __valuePartialPeriodsMethodOrig;
				}
				else
				{
					this.PartialPeriodsMethod = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.PartialPeriodsToLowerMethod>(__valuePartialPeriodsMethod);
				}
			}
			else if (this is IPropertyDefault __iPartialPeriodsMethod && __iPartialPeriodsMethod.HasDefaultValue("PartialPeriodsMethod"))
			{
				object __defaultValuePartialPeriodsMethod = __iPartialPeriodsMethod.GetDefaultValue("PartialPeriodsMethod");
				if (__defaultValuePartialPeriodsMethod is global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.PartialPeriodsToLowerMethod __defaultValuePartialPeriodsMethodOrig)
				{
					this.PartialPeriodsMethod = __defaultValuePartialPeriodsMethodOrig;
				}
				else if (__defaultValuePartialPeriodsMethod != null)
				{
					this.PartialPeriodsMethod = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.PartialPeriodsToLowerMethod>(__defaultValuePartialPeriodsMethod);
				}
			}
			else
			{
				// The partial-periods setting falls back to None instead of Auto.
				this.PartialPeriodsMethod = global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.PartialPeriodsToLowerMethod.None;
			}

            (this as global::ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)
                ?.DoneSettingPropertiesFromSet();
        }
    }
}
