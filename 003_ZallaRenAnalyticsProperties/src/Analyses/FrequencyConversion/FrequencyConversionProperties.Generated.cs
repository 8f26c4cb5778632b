/*
 * Holds the settings of a frequency conversion: target frequency, calendar merge mode, whether
 * partial periods are included, and a nested set of custom time ranges. ApplyTo copies the three
 * scalars and then recurses into the nested object, asking the record factory for one on the
 * target when it is missing. LoadRecordFromStoreGenerated fills the scalars from the store with
 * default fallbacks and loads the nested object from its own sub-tree. ApplyVariablesGenerated
 * touches only the nested store entry, and the explicit interface members forward to ApplyTo and
 * the virtual load so derived types can extend both.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.FrequencyConversion
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using global::System.Linq;
    using global::System.Runtime.CompilerServices;
    using global::ZallaRen.AnalyticsProperties;
    using global::ZallaRen.Common;
    using global::ZallaRen.Common.Collections;
    using global::ZallaRen.Common.Entities;
    using global::ZallaRen.Common.Extensions;

    /// <summary>
    /// CustomTimeRanges starts as a new instance and is marked as a nested property, so it is
    /// copied and loaded as a separate record rather than as a single value.
    /// </summary>
    public class FrequencyConversionProperties : PropertyChangedBase, IGeneratedApplyProperties<FrequencyConversionProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        private bool m_includePartialPeriods;
        /// <summary>
        /// The initializers match the fallback literals used on load (false, AvailableInAll,
        /// Monthly), so a fresh instance and one loaded from an empty store without
        /// IPropertyDefault hold the same scalar values.
        /// </summary>
        private SeriesCalendarMergeMode m_mergeMode = SeriesCalendarMergeMode.AvailableInAll;
        private SeriesCalendarFrequency m_frequency = SeriesCalendarFrequency.Monthly;

        /// <summary>
        /// Gets or sets the Frequency.
        /// Property of type "SeriesCalendarFrequency" with default value "Monthly"
        /// </summary>
        [ManuscriptProperty("The selected frequency", Default = SeriesCalendarFrequency.Monthly)]
        public SeriesCalendarFrequency Frequency
        {
            get
            {
                return m_frequency;
            }

            set
            {
                // Each setter passes its property name to UpdateProperty; the name must match the
                // strings used by the filter and the store.
                UpdateProperty(ref m_frequency, value, "Frequency");
            }
        }

        /// <summary>
        /// Gets or sets the MergeMode.
        /// Property of type "SeriesCalendarMergeMode" with default value "Overlapping"
        /// </summary>
        [ManuscriptProperty("The calendar merge mode", Default = SeriesCalendarMergeMode.AvailableInAll)]
        public SeriesCalendarMergeMode MergeMode
        {
            get
            {
                return m_mergeMode;
            }

            set
            {
                UpdateProperty(ref m_mergeMode, value, "MergeMode");
            }
        }

        /// <summary>
        /// Gets or sets the IncludePartialPeriods.
        /// Property of type "Boolean" with default value "false"
        /// </summary>
        [ManuscriptProperty("Include partial period method", Default = false)]
        public bool IncludePartialPeriods
        {
            get
            {
                return m_includePartialPeriods;
            }

            set
            {
                UpdateProperty(ref m_includePartialPeriods, value, "IncludePartialPeriods");
            }
        }

        /// <summary>
        /// Gets or sets the CustomTimeRanges.
        /// Property of type "FrequencyConversionTimeRanges" with no default value
        /// </summary>
        [ManuscriptNestedProperty]
        public FrequencyConversionTimeRanges CustomTimeRanges { get; set; } = new FrequencyConversionTimeRanges();

        /// <summary>
        /// Runs once, before first use of the type, registering ApplyVariablesGenerated under this
        /// type.
        /// </summary>
        static FrequencyConversionProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<FrequencyConversionProperties>(
                new Action<ManuscriptPropertiesBase, IReadOnlyDictionary<string, DocumentVariable>, IConverter>(ApplyVariablesGenerated));
        }

        /// <summary>
        /// The cast throws InvalidCastException when target is of another type; a null target
        /// passes the cast and is then rejected by ApplyTo.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((FrequencyConversionProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// The filter is called with this instance and each name; null copies all. The
        /// "CustomTimeRanges" check gates the whole nested copy, and the same filter is passed down
        /// so nested property names are checked as well.
        /// </summary>
        public virtual void ApplyTo(FrequencyConversionProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (filter == null || filter(this, "Frequency"))
            {
                target.Frequency = this.Frequency;
            }

            if (filter == null || filter(this, "MergeMode"))
            {
                target.MergeMode = this.MergeMode;
            }

            if (filter == null || filter(this, "IncludePartialPeriods"))
            {
                target.IncludePartialPeriods = this.IncludePartialPeriods;
            }

            if (filter == null || filter(this, "CustomTimeRanges"))
            {
                var nestedSource = CustomTimeRanges;
                // A null nested source is an error rather than a reason to clear the target;
                // ApplyTo never assigns null to target.CustomTimeRanges.
                if (nestedSource == null)
                    throw new ArgumentException("Nested property 'CustomTimeRanges' in source must not be null.");

                var nestedTarget = target.CustomTimeRanges;
                // recordFactory is dereferenced only here, so it may be null only when the target
                // already has CustomTimeRanges or the filter skips it. The factory receives the
                // type, the property name and the source instance; a null result falls back to a
                // plain new instance, so nestedTarget is never null below.
                if (nestedTarget == null)
                {
                    nestedTarget = (FrequencyConversionTimeRanges)recordFactory.Create(typeof(FrequencyConversionTimeRanges), "CustomTimeRanges", nestedSource)
                        ?? new FrequencyConversionTimeRanges();
                    target.CustomTimeRanges = nestedTarget;
                }

                // Copies the nested values through the shared helper with the same factory and
                // filter.
                ManuscriptUtilities.ApplyProperties2(nestedSource, nestedTarget, recordFactory, filter);
            }
        }

        /// <summary>
        /// Only the nested time ranges receive variables here; the three scalars are not touched.
        /// When the store has no nested entry, nothing happens.
        /// </summary>
        static void ApplyVariablesGenerated(
            ManuscriptPropertiesBase __store,
            System.Collections.Generic.IReadOnlyDictionary<string, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables,
            ZallaRen.Common.IConverter __converter)
        {
            // Apply to nested obj
            if (__store.TryGetNestedProperty("CustomTimeRanges", out var __nestedProp))
            {
                __nestedProp.ApplyVariables(typeof(FrequencyConversionTimeRanges), __variables, __converter);
                // Writes the nested property store back under the same key, so the
                // variable-applied nested values replace the previous entry in __store.
                __store.StoreProperty("CustomTimeRanges", __nestedProp.ManuscriptPropertyStore);
            }
        }

        /// <summary>
        /// Forwards to the virtual method so a derived type's override also runs when the load
        /// comes through the interface.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(
            ManuscriptPropertiesBase __store,
            ZallaRen.Common.IConverter __converter,
            global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Each scalar is taken from the stored value, converted when not already of its type, else
        /// from an IPropertyDefault default, else from a literal; a null default leaves the value
        /// unchanged. The nested object is loaded next, then DoneSettingPropertiesFromSet is
        /// signalled when this instance implements IManuscriptPropertiesState.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(
            ManuscriptPropertiesBase __store,
            ZallaRen.Common.IConverter __converter,
            global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            // PropertyName: Frequency; PropertyType: SeriesCalendarFrequency; Default: Monthly
			object __valueFrequency = __store.GetPropertyObject("Frequency");
			if (__valueFrequency != null)
			{
				if (__valueFrequency is global::ZallaRen.Common.Entities.SeriesCalendarFrequency __valueFrequencyOrig)
				{
					this.Frequency = __valueFrequencyOrig;
				}
				else
				{
					this.Frequency = __converter.ChangeType<global::ZallaRen.Common.Entities.SeriesCalendarFrequency>(__valueFrequency);
				}
			}
			else if (this is IPropertyDefault __iFrequency && __iFrequency.HasDefaultValue("Frequency"))
			{
				object __defaultValueFrequency = __iFrequency.GetDefaultValue("Frequency");
				if (__defaultValueFrequency is global::ZallaRen.Common.Entities.SeriesCalendarFrequency __defaultValueFrequencyOrig)
				{
					this.Frequency = __defaultValueFrequencyOrig;
				}
				else if (__defaultValueFrequency != null)
				{
					this.Frequency = __converter.ChangeType<global::ZallaRen.Common.Entities.SeriesCalendarFrequency>(__defaultValueFrequency);
				}
			}
			else
			{
				// Last fallback is Monthly, matching the field initializer.
				this.Frequency = global::ZallaRen.Common.Entities.SeriesCalendarFrequency.Monthly;
			}

			// PropertyName: MergeMode; PropertyType: SeriesCalendarMergeMode; Default: Overlapping
			object __valueMergeMode = __store.GetPropertyObject("MergeMode");
			if (__valueMergeMode != null)
			{
				if (__valueMergeMode is global::ZallaRen.Common.Entities.SeriesCalendarMergeMode __valueMergeModeOrig)
				{
					this.MergeMode = __valueMergeModeOrig;
				}
				else
				{
					this.MergeMode = __converter.ChangeType<global::ZallaRen.Common.Entities.SeriesCalendarMergeMode>(__valueMergeMode);
				}
			}
			else if (this is IPropertyDefault __iMergeMode && __iMergeMode.HasDefaultValue("MergeMode"))
			{
				object __defaultValueMergeMode = __iMergeMode.GetDefaultValue("MergeMode");
				if (__defaultValueMergeMode is global::ZallaRen.Common.Entities.SeriesCalendarMergeMode __defaultValueMergeModeOrig)
				{
					this.MergeMode = __defaultValueMergeModeOrig;
				}
				else if (__defaultValueMergeMode != null)
				{
					this.MergeMode = __converter.ChangeType<global::ZallaRen.Common.Entities.SeriesCalendarMergeMode>(__defaultValueMergeMode);
				}
			}
			else
			{
				// Last fallback is AvailableInAll, matching the field initializer.
				this.MergeMode = global::ZallaRen.Common.Entities.SeriesCalendarMergeMode.AvailableInAll;
			}

			// PropertyName: IncludePartialPeriods; PropertyType: Boolean; Default: false
			object __valueIncludePartialPeriods = __store.GetPropertyObject("IncludePartialPeriods");
			if (__valueIncludePartialPeriods != null)
			{
				// A boxed bool is used directly; any other stored type is turned into a bool by
				// ChangeType<bool>.
				if (__valueIncludePartialPeriods is bool __valueIncludePartialPeriodsOrig)
				{
					this.IncludePartialPeriods = __valueIncludePartialPeriodsOrig;
				}
				else
				{
					this.IncludePartialPeriods = __converter.ChangeType<bool>(__valueIncludePartialPeriods);
				}
			}
			else if (this is IPropertyDefault __iIncludePartialPeriods && __iIncludePartialPeriods.HasDefaultValue("IncludePartialPeriods"))
			{
				object __defaultValueIncludePartialPeriods = __iIncludePartialPeriods.GetDefaultValue("IncludePartialPeriods");
				if (__defaultValueIncludePartialPeriods is bool __defaultValueIncludePartialPeriodsOrig)
				{
					this.IncludePartialPeriods = __defaultValueIncludePartialPeriodsOrig;
				}
				else if (__defaultValueIncludePartialPeriods != null)
				{
					this.IncludePartialPeriods = __converter.ChangeType<bool>(__defaultValueIncludePartialPeriods);
				}
			}
			else
			{
				this.IncludePartialPeriods = false;
			}

            // ----- Nested object "CustomTimeRanges": FrequencyConversionTimeRanges -----
            var subTreeCustomTimeRanges = __store.GetPropertyObject("CustomTimeRanges") as ImmutableSearchTree<string, object>;
            // The existing nested instance is loaded in place, so code that holds a reference to
            // it sees the new values.
            if (this.CustomTimeRanges != null)
            {
                // The "as" cast gives null when the entry is missing or not an
                // ImmutableSearchTree; the Empty tree then lets the nested load run against an
                // empty store.
                var subPropsCustomTimeRanges = new AnalysisChannelProperties("CustomTimeRanges", subTreeCustomTimeRanges ?? ImmutableSearchTree<string, object>.Empty);
                subPropsCustomTimeRanges.LoadRecord(this.CustomTimeRanges, __converter, __factory);
            }
            else
            {
                var subPropsCustomTimeRanges = new AnalysisChannelProperties("CustomTimeRanges", subTreeCustomTimeRanges ?? ImmutableSearchTree<string, object>.Empty);
                // Without an existing instance the factory is asked for one; a null result leaves
                // CustomTimeRanges null, and a created one is assigned only after it has been
                // loaded.
                var __nestedCreated = (FrequencyConversionTimeRanges)__factory.Create(typeof(FrequencyConversionTimeRanges), "CustomTimeRanges", subPropsCustomTimeRanges);
                if (__nestedCreated != null)
                {
                    subPropsCustomTimeRanges.LoadRecord(__nestedCreated, __converter, __factory);
                    CustomTimeRanges = __nestedCreated;
                }
            }

            (this as global::ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)
                ?.DoneSettingPropertiesFromSet();
        }

    }
}
