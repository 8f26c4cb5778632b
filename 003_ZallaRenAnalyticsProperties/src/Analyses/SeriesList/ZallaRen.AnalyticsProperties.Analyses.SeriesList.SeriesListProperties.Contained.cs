/*
 * Holds the settings of a series list analysis and moves them between an instance, a keyed
 * property store and document variables. ApplyTo copies scalar values, their variable-source
 * strings and nested settings objects onto another instance, recursing into each nested object and
 * honouring an optional per-property filter. ApplyVariablesGenerated, registered by the static
 * constructor, rewrites a store so that each property whose source string names an existing
 * variable takes that variable's converted value. LoadRecordFromStoreGenerated reads the store
 * back into the typed properties, converting mismatched values and falling back to defaults for
 * absent keys. Property names double as string keys in attributes and in all three methods, so
 * renaming one means changing every matching literal.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties.Lists;
using Entities = ZallaRen.Common.Entities;
namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    /// <summary>
    ///   Settings for the series list analysis.
    ///
    /// </summary>
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class SeriesListProperties : VariableProperties
    {
        /// <summary>
        /// The mode that shall be used to establish the resulting frequency of the
        /// calendars of all retrieved series.
        ///
        /// </summary>
        [ManuscriptProperty("Frequency mode", Default = FrequencyMode.Highest)]
        public FrequencyMode FrequencyMode
        {
            // The backing field has no initializer, so a new instance holds the enum's zero value
            // until a load. Loading a store without this key and without a default provider sets
            // Highest, the same value the attribute declares. FrequencyModeSource can replace the
            // stored value through a variable before the load.
            get { return m_frequencyMode; }
            // Each value property writes through the base class's UpdateProperty with a reference
            // to its backing field. ApplyTo and LoadRecordFromStoreGenerated assign through these
            // setters rather than the fields, so whatever UpdateProperty does on a write also
            // happens during copying and loading.
            set { UpdateProperty(ref m_frequencyMode, value); }
        }

        /// <summary>
        /// Specifies the mode that is used to merge calendars of different series
        /// into one resulting calendar, which has the specified frequency and the
        /// common start and end of the input calendars.
        ///
        /// </summary>
        [ManuscriptProperty("Calendar merge mode", Default = Entities.SeriesCalendarMergeMode.Union)]
        public ZallaRen.Common.Entities.SeriesCalendarMergeMode MergeMode
        {
            // Loading falls back to Union when the store lacks the key and no default provider
            // answers. MergeModeSource can override the stored value when ApplyVariablesGenerated
            // runs. Until a load, a new instance holds the enum's zero value, because the field
            // has no initializer.
            get { return m_mergeMode; }
            set { UpdateProperty(ref m_mergeMode, value); }
        }

        /// <summary>
        /// The Cyvelia entity identifier of the company or supply chain entity for
        /// which series are requested.
        ///
        /// </summary>
        [ManuscriptProperty("Entity parameters")]
        public string EntityParameter
        {
            // Null is a valid value here: loading sets null when the store lacks the key unless a
            // default provider supplies a non-null default. A stored object that is not a string
            // is turned into one by the converter. EntityParameterSource can supply the value from
            // a document variable.
            get { return m_entityParameter; }
            set { UpdateProperty(ref m_entityParameter, value); }
        }

        /// <summary>
        /// The currency code of all series which have a currency.
        ///
        /// </summary>
        [ManuscriptProperty("Currency")]
        public string Currency
        {
            // Follows the same loading rules as EntityParameter: any stored object that is not
            // already a string passes through the converter, and an absent key with no non-null
            // default leaves Currency null. The value is not checked against any list of codes in
            // this class.
            get { return m_currency; }
            set { UpdateProperty(ref m_currency, value); }
        }

        /// <summary>
        /// This object groups all properties that are directly used to control
        /// which series are requested. The resulting list of series is the
        /// combination of all series matching the different criteria. This is also
        /// referred to as the <i>input series list</i>, since it is the input of
        /// the following data processing steps.
        ///
        /// </summary>
        [ManuscriptNestedProperty]
        public SeriesListInputProperties InputProperties
        {
            // The backing field starts null, so a new instance has no input settings until a load
            // or an assignment fills it. ApplyTo throws ArgumentException when this is still null
            // on the source and the filter lets InputProperties through, while
            // LoadRecordFromStoreGenerated asks the record factory for an instance when it is
            // missing.
            get { return m_inputProperties; }
            set { UpdateProperty(ref m_inputProperties, value); }
        }

        /// <summary>
        /// This object groups all properties that control the initial and
        /// conditional selection of input series via formula functions.
        ///
        /// </summary>
        [ManuscriptNestedProperty]
        public SeriesListFunctionProperties FunctionProperties
        {
            // Shares its type with UsedFunctionProperties but is stored, copied and loaded under
            // its own key, so this class keeps the two objects apart; a change to one does not
            // pass to the other through any code shown here.
            get { return m_functionProperties; }
            set { UpdateProperty(ref m_functionProperties, value); }
        }

        /// <summary>
        /// This object groups all properties that directly configure selection of
        /// input series via formula functions, that were actually used during
        /// series resolution.
        ///
        /// </summary>
        [ManuscriptNestedProperty]
        public SeriesListFunctionProperties UsedFunctionProperties
        {
            // Keyed as UsedFunctionProperties in the store. Each of the three generated methods
            // treats it exactly like FunctionProperties, creating a separate
            // SeriesListFunctionProperties instance when the target or this instance lacks one.
            get { return m_usedFunctionProperties; }
            set { UpdateProperty(ref m_usedFunctionProperties, value); }
        }

        /// <summary>
        /// This object groups all properties that directly configure suppression of
        /// automatically matched discontinued input series.
        ///
        /// </summary>
        [ManuscriptNestedProperty]
        public SeriesListSuppressedDiscontinuedProperties SuppressedDiscontinuedSeriesProperties
        {
            // Starts null like the other nested objects without an initializer. ApplyTo requires
            // it on the source unless the filter excludes it, and loading obtains it from the
            // record factory when it is absent.
            get { return m_suppressedDiscontinuedSeriesProperties; }
            set { UpdateProperty(ref m_suppressedDiscontinuedSeriesProperties, value); }
        }

        /// <summary>
        /// The name of an embedded or supplementary Cyvelia document holding the
        /// input series, which shall be included in the input series list. The
        /// source document's variables must match the variables of this document.
        ///
        /// </summary>
        [ManuscriptProperty("Document name")]
        public string DocumentName
        {
            // Read as a plain string. When DocumentNameSource names an existing variable,
            // ApplyVariablesGenerated replaces the stored name with that variable's value,
            // converted to string if needed.
            get { return m_documentName; }
            set { UpdateProperty(ref m_documentName, value); }
        }

        /// <summary>
        /// This object holds the properties of all embedded series that shall be
        /// included in the calculation. In addition to the properties inherited
        /// from <see cref="SeriesListInputProperties"/>, each instance of this object holds a flag, which
        /// specifies, if the series is activated or deactivated (optional -
        /// defaults is activated). Deactivating a series has the same effect as if
        /// the series is not contained in the embedded series list at all. This
        /// properties is intended to allow attributes to be included as permanent
        /// references via variables (with the list being defined prior to the data
        /// processing cycle), but to selectively disable single entries without
        /// changing the errors. Changing the input list between data processing
        /// cycles changes the result.
        ///
        /// </summary>
        [ManuscriptNestedProperty]
        public SeriesListEmbeddedSeriesProperties DocumentSeriesProperties
        {
            // DocumentSeriesProperties and EmbeddedSeriesProperties share a type and the same
            // documentation, but each uses its own field, store key and block in ApplyTo,
            // ApplyVariablesGenerated and LoadRecordFromStoreGenerated, so they are set and loaded
            // independently.
            get { return m_documentSeriesProperties; }
            set { UpdateProperty(ref m_documentSeriesProperties, value); }
        }

        /// <summary>
        /// This object holds the properties of all embedded series that shall be
        /// included in the calculation. In addition to the properties inherited
        /// from <see cref="SeriesListInputProperties"/>, each instance of this object holds a flag, which
        /// specifies, if the series is activated or deactivated (optional -
        /// defaults is activated). Deactivating a series has the same effect as if
        /// the series is not contained in the embedded series list at all. This
        /// properties is intended to allow attributes to be included as permanent
        /// references via variables (with the list being defined prior to the data
        /// processing cycle), but to selectively disable single entries without
        /// changing the errors. Changing the input list between data processing
        /// cycles changes the result.
        ///
        /// </summary>
        [ManuscriptNestedProperty]
        public SeriesListEmbeddedSeriesProperties EmbeddedSeriesProperties
        {
            // Backed by m_embeddedSeriesProperties, which is declared before
            // m_documentSeriesProperties; only the pairing of each accessor with its own field
            // matters, not the field order.
            get { return m_embeddedSeriesProperties; }
            set { UpdateProperty(ref m_embeddedSeriesProperties, value); }
        }

        /// <summary>
        /// This object holds the properties of all embedded lists that shall be
        /// included in the analysis.
        ///
        /// </summary>
        [ManuscriptNestedProperty]
        public NestedItems<MyListProperties> EmbeddedLists { get; } = new NestedItems<MyListProperties>();

        /// <summary>
        /// The way we should handle missing series
        ///
        /// </summary>
        [ManuscriptProperty("The way we should handle missing series", Default = MissingInputMode.Error)]
        public MissingInputMode SelectedMissingInputMode
        {
            // Loading falls back to MissingInputMode.Error when the key is absent and no default
            // provider answers, which matches the attribute. A new instance holds the enum's zero
            // value until then.
            get { return m_selectedMissingInputMode; }
            set { UpdateProperty(ref m_selectedMissingInputMode, value); }
        }

        /// <summary>
        /// IsSource marks this string as the variable source of the property named in
        /// VariableTargets. The target is given as a string literal, so renaming
        /// SelectedMissingInputMode also requires updating this literal and the matching keys in
        /// ApplyVariablesGenerated and LoadRecordFromStoreGenerated.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "SelectedMissingInputMode" })]
        public string SelectedMissingInputModeSource
        {
            get { return m_selectedMissingInputModeSource; }
            // Source properties write through the SetProperty extension instead of UpdateProperty.
            // ApplyVariablesGenerated acts only on values starting with Variable\; any other text
            // is kept in the store but not resolved.
            set { this.SetProperty(ref m_selectedMissingInputModeSource, value); }
        }

        /// <summary>
        /// Vintage
        ///
        /// </summary>
        [ManuscriptProperty("Vintage")]
        public DateTimeOffset? Vintage
        {
            // Null means no vintage is set. The field has no initializer; loading without a stored
            // value or default provider asks the converter to create a DateTimeOffset? instead of
            // assigning null directly.
            get { return m_vintageTime; }
            set { UpdateProperty(ref m_vintageTime, value); }
        }

        /// <summary>
        /// Names the variable for Vintage. When resolved, the variable value is converted to
        /// DateTimeOffset? unless it already arrives boxed as a DateTimeOffset.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Vintage" })]
        public string VintageSource
        {
            get { return m_vintageSource; }
            set { this.SetProperty(ref m_vintageSource, value); }
        }

        /// <summary>
        /// Frequency
        ///
        /// </summary>
        [ManuscriptProperty("Frequency", Default = Entities.SeriesCalendarFrequency.Daily)]
        public ZallaRen.Common.Entities.SeriesCalendarFrequency Frequency
        {
            // The field is initialized to Daily and loading also falls back to Daily, so an
            // instance reports the same frequency before and after loading a store that has
            // neither this key nor a default provider.
            get { return m_frequency; }
            set { UpdateProperty(ref m_frequency, value); }
        }

        /// <summary>
        /// Source for Frequency; a resolved variable value is converted to SeriesCalendarFrequency
        /// when it is not one already, then written under the Frequency key.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Frequency" })]
        public string FrequencySource
        {
            get { return m_frequencySource; }
            set { this.SetProperty(ref m_frequencySource, value); }
        }

        /// <summary>
        /// Source for FrequencyMode. It is declared after FrequencySource here, but ApplyTo and
        /// ApplyVariablesGenerated handle every source independently, so declaration order has no
        /// effect on the result.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "FrequencyMode" })]
        public string FrequencyModeSource
        {
            get { return m_frequencyModeSource; }
            set { this.SetProperty(ref m_frequencyModeSource, value); }
        }

        /// <summary>
        /// Calendar weekdays
        ///
        /// </summary>
        [ManuscriptProperty("Calendar weekdays", Default = Entities.Weekdays.None)]
        public ZallaRen.Common.Entities.Weekdays DayMask
        {
            // A new instance holds All from the field initializer, while loading a store without
            // this key and without a default provider sets None, the attribute's default. Code
            // that reads DayMask before any load sees All.
            get { return m_dayMask; }
            set { UpdateProperty(ref m_dayMask, value); }
        }

        /// <summary>
        /// Source for DayMask; a resolved variable is converted to Weekdays when it is not one
        /// already and written under the DayMask key.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "DayMask" })]
        public string DayMaskSource
        {
            get { return m_dayMaskSource; }
            set { this.SetProperty(ref m_dayMaskSource, value); }
        }

        /// <summary>
        /// Source for MergeMode; a resolved variable is converted to SeriesCalendarMergeMode and
        /// written under the MergeMode key.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "MergeMode" })]
        public string MergeModeSource
        {
            get { return m_mergeModeSource; }
            set { this.SetProperty(ref m_mergeModeSource, value); }
        }

        /// <summary>
        /// Source for EntityParameter; the variable value is stored as a string, converted first
        /// when the variable yields another type.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "EntityParameter" })]
        public string EntityParameterSource
        {
            get { return m_entityParameterSource; }
            set { this.SetProperty(ref m_entityParameterSource, value); }
        }

        /// <summary>
        /// Source for Currency; ApplyVariablesGenerated handles it exactly like
        /// EntityParameterSource but writes the Currency key.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Currency" })]
        public string CurrencySource
        {
            get { return m_currencySource; }
            set { this.SetProperty(ref m_currencySource, value); }
        }

        /// <summary>
        /// Source for DocumentName; a reference to an unknown variable clears this source string
        /// rather than DocumentName itself.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "DocumentName" })]
        public string DocumentNameSource
        {
            get { return m_documentNameSource; }
            set { this.SetProperty(ref m_documentNameSource, value); }
        }

        /// <summary>
        /// Data range start
        ///
        /// </summary>
        [ManuscriptProperty("Data range start", Default = "")]
        public ZallaRen.Common.Entities.PointInTime StartDataRange
        {
            // PointInTime is a reference type here, since loading may assign null. The field
            // starts as PointInTime.Empty, whereas a load with neither stored value nor default
            // provider passes the attribute's empty-string default through the converter.
            get { return m_startDataRange; }
            set { UpdateProperty(ref m_startDataRange, value); }
        }

        /// <summary>
        /// Source for StartDataRange; a resolved variable is converted to PointInTime when needed
        /// and written under the StartDataRange key.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "StartDataRange" })]
        public string StartDataRangeSource
        {
            get { return m_startDataRangeSource; }
            set { this.SetProperty(ref m_startDataRangeSource, value); }
        }

        /// <summary>
        /// Data range end
        ///
        /// </summary>
        [ManuscriptProperty("Data range end", Default = "")]
        public ZallaRen.Common.Entities.PointInTime EndDataRange
        {
            // Mirrors StartDataRange: Empty on construction, the converted empty-string default on
            // a load without value or provider, and null when a default provider returns null.
            get { return m_endDataRange; }
            set { UpdateProperty(ref m_endDataRange, value); }
        }

        /// <summary>
        /// Source for EndDataRange; it is handled last among the sources in ApplyTo,
        /// ApplyVariablesGenerated and LoadRecordFromStoreGenerated.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "EndDataRange" })]
        public string EndDataRangeSource
        {
            get { return m_endDataRangeSource; }
            set { this.SetProperty(ref m_endDataRangeSource, value); }
        }

        /// <summary>
        /// Settings to configure basic information on time series of analytics results.
        ///
        /// </summary>
        [ManuscriptNestedProperty]
        public SeriesInfoSettingsProperties SeriesInfoSettings
        {
            // The only nested settings object whose field is initialized, so it is present on a
            // new instance. Loading therefore loads into that existing instance instead of asking
            // the record factory for another.
            get { return m_seriesInfoSettings; }
            set { UpdateProperty(ref m_seriesInfoSettings, value); }
        }

        /// <summary>
        /// This object holds the properties of the result lists - not to mix up
        /// with embedded lists, which contain series identifier.
        ///
        /// </summary>
        [ManuscriptNestedProperty]
        public ListsProperties Lists
        {
            // The field starts null, so ApplyTo throws when the source's Lists is still null and
            // the filter does not exclude the key. Loading creates the instance through the record
            // factory when it is missing.
            get { return m_lists; }
            set { UpdateProperty(ref m_lists, value); }
        }

        /// <summary>
        /// Marked only as a presentation property: ApplyTo copies it, but it has no source string,
        /// takes no part in variable resolution and is not read by LoadRecordFromStoreGenerated, so
        /// a load leaves its current value in place.
        /// </summary>
        [PresentationProperty]
        public bool SaveAllProperties { get; set; }

        /// <summary>
        /// Creates a new variable with appropriate defaults for values that can be
        /// filled from a different field of the source document. This method is to
        /// be called when a property that can be sourced is changed to variable
        /// mode. It will establish link to a variable with the same name as the
        /// property, which the user can edit directly if the variable name was
        /// used as the property value.
        ///
        /// </summary>
        public virtual void CreateNewVariable(DocumentVariable variable)
        {
        }

        /// <summary>
        /// Runs once for the type, before its first use, and registers ApplyVariablesGenerated for
        /// SeriesListProperties with ManuscriptUtilities, so variable resolution for stores of this
        /// type goes through the generated method below.
        /// </summary>
        static SeriesListProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<SeriesListProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Copies this instance onto target. The base class copies its own members first; the rest
        /// is copied only when target is a SeriesListProperties. Scalar values go first, then their
        /// source strings, then nested objects, which are created on the target when missing and
        /// filled recursively. A null filter copies everything; otherwise filter(this, name)
        /// decides per property, and the same filter is handed down to each nested copy.
        /// </summary>
        public override void ApplyTo(VariableProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                // A null target is rejected before anything is copied, so no partial copy can
                // occur from this case.
                throw new ArgumentNullException(nameof(target));
            }

            // Base members are copied even when target turns out to be a different
            // VariableProperties subtype.
            base.ApplyTo(target, recordFactory, filter);

            var manuscriptTarget = target as SeriesListProperties;

            // A target of another type keeps only what the base copy wrote; none of this class's
            // members reach it.
            if (manuscriptTarget == null)
            {
                return;
            }

            // Each block tests the filter with this instance and the property name from nameof, so
            // a filter matches on the exact property name. Example: a filter that returns false
            // only for Vintage copies every member except Vintage; VintageSource is still copied
            // because it is tested under its own name.
            if (filter == null || filter(this, nameof(SelectedMissingInputMode)))
            {
                manuscriptTarget.SelectedMissingInputMode = SelectedMissingInputMode;
            }

            if (filter == null || filter(this, nameof(Vintage)))
            {
                manuscriptTarget.Vintage = Vintage;
            }

            if (filter == null || filter(this, nameof(Frequency)))
            {
                manuscriptTarget.Frequency = Frequency;
            }

            if (filter == null || filter(this, nameof(FrequencyMode)))
            {
                manuscriptTarget.FrequencyMode = FrequencyMode;
            }

            if (filter == null || filter(this, nameof(DayMask)))
            {
                manuscriptTarget.DayMask = DayMask;
            }

            if (filter == null || filter(this, nameof(MergeMode)))
            {
                manuscriptTarget.MergeMode = MergeMode;
            }

            if (filter == null || filter(this, nameof(EntityParameter)))
            {
                manuscriptTarget.EntityParameter = EntityParameter;
            }

            if (filter == null || filter(this, nameof(Currency)))
            {
                manuscriptTarget.Currency = Currency;
            }

            if (filter == null || filter(this, nameof(DocumentName)))
            {
                manuscriptTarget.DocumentName = DocumentName;
            }

            if (filter == null || filter(this, nameof(StartDataRange)))
            {
                manuscriptTarget.StartDataRange = StartDataRange;
            }

            if (filter == null || filter(this, nameof(EndDataRange)))
            {
                manuscriptTarget.EndDataRange = EndDataRange;
            }

            // SaveAllProperties is copied along with the values, although it takes part in neither
            // variable resolution nor loading.
            if (filter == null || filter(this, nameof(SaveAllProperties)))
            {
                manuscriptTarget.SaveAllProperties = SaveAllProperties;
            }

            // Source strings are copied after the values, each under its own filter check, so a
            // value and its source can be copied separately. The target's values are not
            // re-resolved from the copied sources here.
            if (filter == null || filter(this, nameof(SelectedMissingInputModeSource)))
            {
                manuscriptTarget.SelectedMissingInputModeSource = SelectedMissingInputModeSource;
            }

            if (filter == null || filter(this, nameof(VintageSource)))
            {
                manuscriptTarget.VintageSource = VintageSource;
            }

            if (filter == null || filter(this, nameof(FrequencySource)))
            {
                manuscriptTarget.FrequencySource = FrequencySource;
            }

            if (filter == null || filter(this, nameof(FrequencyModeSource)))
            {
                manuscriptTarget.FrequencyModeSource = FrequencyModeSource;
            }

            if (filter == null || filter(this, nameof(DayMaskSource)))
            {
                manuscriptTarget.DayMaskSource = DayMaskSource;
            }

            if (filter == null || filter(this, nameof(MergeModeSource)))
            {
                manuscriptTarget.MergeModeSource = MergeModeSource;
            }

            if (filter == null || filter(this, nameof(EntityParameterSource)))
            {
                manuscriptTarget.EntityParameterSource = EntityParameterSource;
            }

            if (filter == null || filter(this, nameof(CurrencySource)))
            {
                manuscriptTarget.CurrencySource = CurrencySource;
            }

            if (filter == null || filter(this, nameof(DocumentNameSource)))
            {
                manuscriptTarget.DocumentNameSource = DocumentNameSource;
            }

            if (filter == null || filter(this, nameof(StartDataRangeSource)))
            {
                manuscriptTarget.StartDataRangeSource = StartDataRangeSource;
            }

            if (filter == null || filter(this, nameof(EndDataRangeSource)))
            {
                manuscriptTarget.EndDataRangeSource = EndDataRangeSource;
            }

            // Nested objects are merged rather than replaced: the target keeps its existing
            // instance and ApplyProperties2 copies the source's members into it, so other
            // references to the target's nested object still point at the updated object.
            if (filter == null || filter(this, nameof(InputProperties)))
            {
              var sourceValue = InputProperties;
              if (sourceValue == null)
              {
                // A null source object is an error rather than a skip; only a filter that rejects
                // the key bypasses this check.
                throw new ArgumentException("Nested property 'InputProperties' in source must not be null.");
              }

              var targetValue = manuscriptTarget.InputProperties;
              if (targetValue == null)
              {
                // A missing target object is created by recordFactory, given the type, the
                // property name and the source object; when the factory returns null, a plain new
                // instance is used. recordFactory must therefore be non-null whenever a target
                // lacks a nested object.
                targetValue = (SeriesListInputProperties)(recordFactory.Create(typeof(SeriesListInputProperties), "InputProperties", sourceValue) ?? new SeriesListInputProperties());
                manuscriptTarget.InputProperties = targetValue;
              }

              // Copies the nested members recursively with the same factory and filter.
              ManuscriptUtilities.ApplyProperties2<SeriesListInputProperties>(sourceValue, targetValue, recordFactory, filter);
            }

            // FunctionProperties follows the same three steps as InputProperties: require the
            // source, create the target if missing, then copy recursively.
            if (filter == null || filter(this, nameof(FunctionProperties)))
            {
              var sourceValue = FunctionProperties;
              if (sourceValue == null)
              {
                throw new ArgumentException("Nested property 'FunctionProperties' in source must not be null.");
              }

              var targetValue = manuscriptTarget.FunctionProperties;
              if (targetValue == null)
              {
                // FunctionProperties and UsedFunctionProperties pass their own names to the
                // factory although they share a type.
                targetValue = (SeriesListFunctionProperties)(recordFactory.Create(typeof(SeriesListFunctionProperties), "FunctionProperties", sourceValue) ?? new SeriesListFunctionProperties());
                manuscriptTarget.FunctionProperties = targetValue;
              }

              ManuscriptUtilities.ApplyProperties2<SeriesListFunctionProperties>(sourceValue, targetValue, recordFactory, filter);
            }

            if (filter == null || filter(this, nameof(UsedFunctionProperties)))
            {
              var sourceValue = UsedFunctionProperties;
              if (sourceValue == null)
              {
                throw new ArgumentException("Nested property 'UsedFunctionProperties' in source must not be null.");
              }

              var targetValue = manuscriptTarget.UsedFunctionProperties;
              if (targetValue == null)
              {
                targetValue = (SeriesListFunctionProperties)(recordFactory.Create(typeof(SeriesListFunctionProperties), "UsedFunctionProperties", sourceValue) ?? new SeriesListFunctionProperties());
                manuscriptTarget.UsedFunctionProperties = targetValue;
              }

              ManuscriptUtilities.ApplyProperties2<SeriesListFunctionProperties>(sourceValue, targetValue, recordFactory, filter);
            }

            // The suppression settings are copied with the same rules; a null source throws unless
            // the filter excludes the key.
            if (filter == null || filter(this, nameof(SuppressedDiscontinuedSeriesProperties)))
            {
              var sourceValue = SuppressedDiscontinuedSeriesProperties;
              if (sourceValue == null)
              {
                throw new ArgumentException("Nested property 'SuppressedDiscontinuedSeriesProperties' in source must not be null.");
              }

              var targetValue = manuscriptTarget.SuppressedDiscontinuedSeriesProperties;
              if (targetValue == null)
              {
                targetValue = (SeriesListSuppressedDiscontinuedProperties)(recordFactory.Create(typeof(SeriesListSuppressedDiscontinuedProperties), "SuppressedDiscontinuedSeriesProperties", sourceValue) ?? new SeriesListSuppressedDiscontinuedProperties());
                manuscriptTarget.SuppressedDiscontinuedSeriesProperties = targetValue;
              }

              ManuscriptUtilities.ApplyProperties2<SeriesListSuppressedDiscontinuedProperties>(sourceValue, targetValue, recordFactory, filter);
            }

            if (filter == null || filter(this, nameof(DocumentSeriesProperties)))
            {
              var sourceValue = DocumentSeriesProperties;
              if (sourceValue == null)
              {
                throw new ArgumentException("Nested property 'DocumentSeriesProperties' in source must not be null.");
              }

              var targetValue = manuscriptTarget.DocumentSeriesProperties;
              if (targetValue == null)
              {
                // DocumentSeriesProperties and EmbeddedSeriesProperties pass different names to
                // the factory although they share a type, so each target object is created and
                // filled on its own.
                targetValue = (SeriesListEmbeddedSeriesProperties)(recordFactory.Create(typeof(SeriesListEmbeddedSeriesProperties), "DocumentSeriesProperties", sourceValue) ?? new SeriesListEmbeddedSeriesProperties());
                manuscriptTarget.DocumentSeriesProperties = targetValue;
              }

              ManuscriptUtilities.ApplyProperties2<SeriesListEmbeddedSeriesProperties>(sourceValue, targetValue, recordFactory, filter);
            }

            if (filter == null || filter(this, nameof(EmbeddedSeriesProperties)))
            {
              var sourceValue = EmbeddedSeriesProperties;
              if (sourceValue == null)
              {
                throw new ArgumentException("Nested property 'EmbeddedSeriesProperties' in source must not be null.");
              }

              var targetValue = manuscriptTarget.EmbeddedSeriesProperties;
              if (targetValue == null)
              {
                targetValue = (SeriesListEmbeddedSeriesProperties)(recordFactory.Create(typeof(SeriesListEmbeddedSeriesProperties), "EmbeddedSeriesProperties", sourceValue) ?? new SeriesListEmbeddedSeriesProperties());
                manuscriptTarget.EmbeddedSeriesProperties = targetValue;
              }

              ManuscriptUtilities.ApplyProperties2<SeriesListEmbeddedSeriesProperties>(sourceValue, targetValue, recordFactory, filter);
            }

            if (filter == null || filter(this, nameof(SeriesInfoSettings)))
            {
              var sourceValue = SeriesInfoSettings;
              if (sourceValue == null)
              {
                throw new ArgumentException("Nested property 'SeriesInfoSettings' in source must not be null.");
              }

              var targetValue = manuscriptTarget.SeriesInfoSettings;
              if (targetValue == null)
              {
                // The target's SeriesInfoSettings is initialized at construction, so this creation
                // branch runs only if that property was later set to null.
                targetValue = (SeriesInfoSettingsProperties)(recordFactory.Create(typeof(SeriesInfoSettingsProperties), "SeriesInfoSettings", sourceValue) ?? new SeriesInfoSettingsProperties());
                manuscriptTarget.SeriesInfoSettings = targetValue;
              }

              ManuscriptUtilities.ApplyProperties2<SeriesInfoSettingsProperties>(sourceValue, targetValue, recordFactory, filter);
            }

            if (filter == null || filter(this, nameof(Lists)))
            {
              var sourceValue = Lists;
              if (sourceValue == null)
              {
                throw new ArgumentException("Nested property 'Lists' in source must not be null.");
              }

              var targetValue = manuscriptTarget.Lists;
              if (targetValue == null)
              {
                // Lists on a target starts null, so a target that has never been assigned or
                // loaded Lists takes this creation branch.
                targetValue = (ListsProperties)(recordFactory.Create(typeof(ListsProperties), "Lists", sourceValue) ?? new ListsProperties());
                manuscriptTarget.Lists = targetValue;
              }

              ManuscriptUtilities.ApplyProperties2<ListsProperties>(sourceValue, targetValue, recordFactory, filter);
            }

            // EmbeddedLists is handled last and differently, because it is a get-only property
            // initialized at construction.
            if (filter == null || filter(this, nameof(EmbeddedLists)))
            {
              var sourceValue = EmbeddedLists;
              if (sourceValue == null)
              {
                throw new ArgumentException("Nested property 'EmbeddedLists' in source must not be null.");
              }

              var targetValue = manuscriptTarget.EmbeddedLists;
              if (targetValue == null)
              {
                // With no setter there is no way to attach a created object, so a null target
                // collection is reported as an error instead of being created.
                throw new ArgumentException("Nested target property 'EmbeddedLists' must not be null because it does not have a setter.");
              }

              // Copies the list items into the target's existing collection through
              // ApplyProperties2.
              ManuscriptUtilities.ApplyProperties2<NestedItems<MyListProperties>>(sourceValue, targetValue, recordFactory, filter);
            }
        }

        /// <summary>
        /// Resolves variable references inside a property store rather than on an instance: base
        /// members first, then every nested store, then this class's eleven sourced properties. For
        /// each source string starting with Variable\, the whole string is the key into
        /// __variables; a match writes the variable's value, converted to the target type, under
        /// the target key, and a miss clears the source. The typed properties see the results only
        /// when the store is loaded.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            // Handles the members declared on VariableProperties before this type's own members.
            ManuscriptUtilities.ApplyVariables(typeof(VariableProperties), __store, __variables, __converter);

            // Each nested store is taken out, resolved against its own declared type and written
            // back under the same key, so the parent store carries the resolved nested values;
            // absent keys are skipped.
            if (__store.TryGetNestedProperty("InputProperties", out ManuscriptPropertiesBase nestedInput))
            {
              nestedInput.ApplyVariables(typeof(SeriesListInputProperties), __variables, __converter);
              __store.StoreProperty("InputProperties", nestedInput.ManuscriptPropertyStore);
            }

            // Function settings are resolved with SeriesListFunctionProperties as the declared
            // type.
            if (__store.TryGetNestedProperty("FunctionProperties", out ManuscriptPropertiesBase nestedFunction))
            {
              nestedFunction.ApplyVariables(typeof(SeriesListFunctionProperties), __variables, __converter);
              __store.StoreProperty("FunctionProperties", nestedFunction.ManuscriptPropertyStore);
            }

            // Uses the same type as FunctionProperties but its own key and its own nested store.
            if (__store.TryGetNestedProperty("UsedFunctionProperties", out ManuscriptPropertiesBase nestedUsedFunction))
            {
              nestedUsedFunction.ApplyVariables(typeof(SeriesListFunctionProperties), __variables, __converter);
              __store.StoreProperty("UsedFunctionProperties", nestedUsedFunction.ManuscriptPropertyStore);
            }

            // Suppression settings follow the same take-out, resolve and write-back steps.
            if (__store.TryGetNestedProperty("SuppressedDiscontinuedSeriesProperties", out ManuscriptPropertiesBase nestedSuppressed))
            {
              nestedSuppressed.ApplyVariables(typeof(SeriesListSuppressedDiscontinuedProperties), __variables, __converter);
              __store.StoreProperty("SuppressedDiscontinuedSeriesProperties", nestedSuppressed.ManuscriptPropertyStore);
            }

            // Document series settings are resolved as SeriesListEmbeddedSeriesProperties.
            if (__store.TryGetNestedProperty("DocumentSeriesProperties", out ManuscriptPropertiesBase nestedDocumentSeries))
            {
              nestedDocumentSeries.ApplyVariables(typeof(SeriesListEmbeddedSeriesProperties), __variables, __converter);
              __store.StoreProperty("DocumentSeriesProperties", nestedDocumentSeries.ManuscriptPropertyStore);
            }

            // Embedded series settings share that type but are resolved from their own key.
            if (__store.TryGetNestedProperty("EmbeddedSeriesProperties", out ManuscriptPropertiesBase nestedEmbeddedSeries))
            {
              nestedEmbeddedSeries.ApplyVariables(typeof(SeriesListEmbeddedSeriesProperties), __variables, __converter);
              __store.StoreProperty("EmbeddedSeriesProperties", nestedEmbeddedSeries.ManuscriptPropertyStore);
            }

            // Series info settings are resolved when a nested store exists under this key.
            if (__store.TryGetNestedProperty("SeriesInfoSettings", out ManuscriptPropertiesBase nestedSeriesInfo))
            {
              nestedSeriesInfo.ApplyVariables(typeof(SeriesInfoSettingsProperties), __variables, __converter);
              __store.StoreProperty("SeriesInfoSettings", nestedSeriesInfo.ManuscriptPropertyStore);
            }

            // Result list settings are resolved as ListsProperties.
            if (__store.TryGetNestedProperty("Lists", out ManuscriptPropertiesBase nestedLists))
            {
              nestedLists.ApplyVariables(typeof(ListsProperties), __variables, __converter);
              __store.StoreProperty("Lists", nestedLists.ManuscriptPropertyStore);
            }

            // Unlike ApplyTo, which throws on a null EmbeddedLists, this step simply skips the key
            // when no nested store exists.
            if (__store.TryGetNestedProperty("EmbeddedLists", out ManuscriptPropertiesBase nestedEmbeddedLists))
            {
              nestedEmbeddedLists.ApplyVariables(typeof(NestedItems<MyListProperties>), __variables, __converter);
              __store.StoreProperty("EmbeddedLists", nestedEmbeddedLists.ManuscriptPropertyStore);
            }

            // Worked example: with SelectedMissingInputModeSource set to Variable\Mode and a
            // variable held under that exact key, the variable's field value is read as
            // MissingInputMode, converted if it is some other type, and stored as
            // SelectedMissingInputMode. A source without the prefix, such as Mode, is ignored.
            var missingInputModeSource = __store.GetProperty<string>("SelectedMissingInputModeSource", null);
            // The prefix test is ordinal and therefore case-sensitive; the null check leaves
            // properties without a source untouched.
            if (missingInputModeSource != null && missingInputModeSource.StartsWith(@"Variable\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(missingInputModeSource, out DocumentVariable variable))
                {
                  // A reference to an unknown variable clears the source string but keeps the
                  // stored SelectedMissingInputMode, so the property falls back to its plain
                  // value.
                  __store.StoreProperty("SelectedMissingInputModeSource", null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(MissingInputMode), null);
                    // A null field value writes nothing, leaving both the stored value and the
                    // source string as they were.
                    if (value != null)
                    {
                        if (!(value is MissingInputMode))
                        {
                            // The converter runs only when the variable does not already yield the
                            // target type.
                            value = __converter.ChangeType(typeof(MissingInputMode), value);
                        }

                        // Writes under the target property's key, which must equal the name
                        // LoadRecordFromStoreGenerated reads.
                        __store.StoreProperty("SelectedMissingInputMode", value);
                    }
                }
            }

            // Vintage resolution, with the same prefix test, lookup and clearing of the source on
            // a miss.
            var vintageSource = __store.GetProperty<string>("VintageSource", null);
            if (vintageSource != null && vintageSource.StartsWith(@"Variable\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(vintageSource, out DocumentVariable variable))
                {
                  __store.StoreProperty("VintageSource", null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(DateTimeOffset?), null);
                    if (value != null)
                    {
                        // A DateTimeOffset? that has a value boxes as a plain DateTimeOffset, so
                        // this test accepts it without conversion; anything else goes to the
                        // converter as DateTimeOffset?.
                        if (!(value is DateTimeOffset))
                        {
                            value = __converter.ChangeType(typeof(DateTimeOffset?), value);
                        }

                        __store.StoreProperty("Vintage", value);
                    }
                }
            }

            // Frequency resolution; a found variable yields a SeriesCalendarFrequency stored under
            // Frequency.
            var frequencySource = __store.GetProperty<string>("FrequencySource", null);
            if (frequencySource != null && frequencySource.StartsWith(@"Variable\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(frequencySource, out DocumentVariable variable))
                {
                  __store.StoreProperty("FrequencySource", null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(Entities.SeriesCalendarFrequency), null);
                    if (value != null)
                    {
                        if (!(value is Entities.SeriesCalendarFrequency))
                        {
                            value = __converter.ChangeType(typeof(Entities.SeriesCalendarFrequency), value);
                        }

                        // From here on each block repeats the same steps with a different source
                        // key, target key and target type, so a change to the pattern has to be
                        // made in every block.
                        __store.StoreProperty("Frequency", value);
                    }
                }
            }

            // FrequencyMode resolution, independent of the Frequency block above.
            var frequencyModeSource = __store.GetProperty<string>("FrequencyModeSource", null);
            if (frequencyModeSource != null && frequencyModeSource.StartsWith(@"Variable\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(frequencyModeSource, out DocumentVariable variable))
                {
                  __store.StoreProperty("FrequencyModeSource", null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(FrequencyMode), null);
                    if (value != null)
                    {
                        if (!(value is FrequencyMode))
                        {
                            value = __converter.ChangeType(typeof(FrequencyMode), value);
                        }

                        __store.StoreProperty("FrequencyMode", value);
                    }
                }
            }

            // DayMask resolution into a Weekdays value.
            var dayMaskSource = __store.GetProperty<string>("DayMaskSource", null);
            if (dayMaskSource != null && dayMaskSource.StartsWith(@"Variable\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(dayMaskSource, out DocumentVariable variable))
                {
                  __store.StoreProperty("DayMaskSource", null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(Entities.Weekdays), null);
                    if (value != null)
                    {
                        if (!(value is Entities.Weekdays))
                        {
                            value = __converter.ChangeType(typeof(Entities.Weekdays), value);
                        }

                        __store.StoreProperty("DayMask", value);
                    }
                }
            }

            // MergeMode resolution into a SeriesCalendarMergeMode value.
            var mergeModeSource = __store.GetProperty<string>("MergeModeSource", null);
            if (mergeModeSource != null && mergeModeSource.StartsWith(@"Variable\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(mergeModeSource, out DocumentVariable variable))
                {
                  __store.StoreProperty("MergeModeSource", null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(Entities.SeriesCalendarMergeMode), null);
                    if (value != null)
                    {
                        if (!(value is Entities.SeriesCalendarMergeMode))
                        {
                            value = __converter.ChangeType(typeof(Entities.SeriesCalendarMergeMode), value);
                        }

                        __store.StoreProperty("MergeMode", value);
                    }
                }
            }

            // EntityParameter resolution; the target type is string.
            var entityParameterSource = __store.GetProperty<string>("EntityParameterSource", null);
            if (entityParameterSource != null && entityParameterSource.StartsWith(@"Variable\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(entityParameterSource, out DocumentVariable variable))
                {
                  __store.StoreProperty("EntityParameterSource", null);
                }
                else
                {
                    // For string targets, the conversion step runs only when the variable yields a
                    // non-string value.
                    var value = variable.ValueFromField(typeof(string), null);
                    if (value != null)
                    {
                        if (!(value is string))
                        {
                            value = __converter.ChangeType(typeof(string), value);
                        }

                        __store.StoreProperty("EntityParameter", value);
                    }
                }
            }

            // Currency resolution, identical in form to the EntityParameter block.
            var currencySource = __store.GetProperty<string>("CurrencySource", null);
            if (currencySource != null && currencySource.StartsWith(@"Variable\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(currencySource, out DocumentVariable variable))
                {
                  __store.StoreProperty("CurrencySource", null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(string), null);
                    if (value != null)
                    {
                        if (!(value is string))
                        {
                            value = __converter.ChangeType(typeof(string), value);
                        }

                        __store.StoreProperty("Currency", value);
                    }
                }
            }

            // DocumentName resolution; the result replaces the stored document name.
            var documentNameSource = __store.GetProperty<string>("DocumentNameSource", null);
            if (documentNameSource != null && documentNameSource.StartsWith(@"Variable\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(documentNameSource, out DocumentVariable variable))
                {
                  __store.StoreProperty("DocumentNameSource", null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(string), null);
                    if (value != null)
                    {
                        if (!(value is string))
                        {
                            value = __converter.ChangeType(typeof(string), value);
                        }

                        __store.StoreProperty("DocumentName", value);
                    }
                }
            }

            // StartDataRange resolution into a PointInTime.
            var startDataRangeSource = __store.GetProperty<string>("StartDataRangeSource", null);
            if (startDataRangeSource != null && startDataRangeSource.StartsWith(@"Variable\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(startDataRangeSource, out DocumentVariable variable))
                {
                  // Clears StartDataRangeSource when its variable is missing; StartDataRange keeps
                  // whatever the store already holds.
                  __store.StoreProperty("StartDataRangeSource", null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(Entities.PointInTime), null);
                    if (value != null)
                    {
                        if (!(value is Entities.PointInTime))
                        {
                            // Converts to PointInTime when the variable field yields another type.
                            value = __converter.ChangeType(typeof(Entities.PointInTime), value);
                        }

                        __store.StoreProperty("StartDataRange", value);
                    }
                }
            }

            // EndDataRange resolution, the last of the eleven sourced properties.
            var endDataRangeSource = __store.GetProperty<string>("EndDataRangeSource", null);
            if (endDataRangeSource != null && endDataRangeSource.StartsWith(@"Variable\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(endDataRangeSource, out DocumentVariable variable))
                {
                  __store.StoreProperty("EndDataRangeSource", null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(Entities.PointInTime), null);
                    if (value != null)
                    {
                        if (!(value is Entities.PointInTime))
                        {
                            value = __converter.ChangeType(typeof(Entities.PointInTime), value);
                        }

                        __store.StoreProperty("EndDataRange", value);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the typed properties from a store. Base members load first, then the scalar
        /// values, then the nested objects, then the source strings; finally, if this instance
        /// implements IManuscriptPropertiesState, it is told that setting from the store is done. A
        /// stored object of the right type is used directly, any other non-null object goes through
        /// the converter, and an absent key falls back to a default provider or to a built-in
        /// default.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // Base members load first, so this class's assignments follow them.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            // GetPropertyObject yields the raw stored object; null means the key carries no value.
            var missingInputModeObject = __store.GetPropertyObject("SelectedMissingInputMode");
            if (missingInputModeObject != null)
            {
                if (missingInputModeObject is MissingInputMode)
                {
                    var storedValue = (MissingInputMode)missingInputModeObject;
                    SelectedMissingInputMode = storedValue;
                }
                else
                {
                    // Any stored object that is not already a MissingInputMode goes through the
                    // converter.
                    SelectedMissingInputMode = __converter.ChangeType<MissingInputMode>(missingInputModeObject);
                }
            }
            else
            {
                // An absent key consults IPropertyDefault only when this instance implements it
                // and reports a default for the key; otherwise the built-in default below applies.
                if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("SelectedMissingInputMode"))
                {
                    var defaultObject = propertyDefault.GetDefaultValue("SelectedMissingInputMode");
                    if (defaultObject is MissingInputMode)
                    {
                        var defaultValue = (MissingInputMode)defaultObject;
                        SelectedMissingInputMode = defaultValue;
                    }
                    else if (defaultObject != null)
                    {
                        // For value-type properties a null default matches neither branch, so the
                        // property keeps its current value instead of being reset. Example:
                        // HasDefaultValue returns true but GetDefaultValue returns null, and
                        // SelectedMissingInputMode stays as it was.
                        SelectedMissingInputMode = __converter.ChangeType<MissingInputMode>(defaultObject);
                    }
                }
                else
                {
                    // Built-in default, the same as the attribute's Default.
                    SelectedMissingInputMode = (MissingInputMode)MissingInputMode.Error;
                }
            }

            // Vintage uses the same lookup order: stored value, then default provider, then
            // built-in default.
            var vintageObject = __store.GetPropertyObject("Vintage");
            if (vintageObject != null)
            {
                if (vintageObject is DateTimeOffset)
                {
                    var storedValue = (DateTimeOffset)vintageObject;
                    Vintage = storedValue;
                }
                else
                {
                    // Stored objects other than DateTimeOffset are converted to DateTimeOffset?.
                    Vintage = (DateTimeOffset?)__converter.ChangeType<DateTimeOffset?>(vintageObject);
                }
            }
            else
            {
                if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("Vintage"))
                {
                    var defaultObject = propertyDefault.GetDefaultValue("Vintage");
                    if (defaultObject is DateTimeOffset)
                    {
                        var defaultValue = (DateTimeOffset)defaultObject;
                        Vintage = defaultValue;
                    }
                    else if (defaultObject != null)
                    {
                        Vintage = (DateTimeOffset?)__converter.ChangeType<DateTimeOffset?>(defaultObject);
                    }
                }
                else
                {
                    // Without a default provider, the unset vintage comes from the converter's
                    // CreateType for DateTimeOffset? rather than from a literal null.
                    Vintage = (DateTimeOffset?)__converter.CreateType(typeof(DateTimeOffset?));
                }
            }

            // Frequency follows the same order; stored enums are used directly.
            var frequencyObject = __store.GetPropertyObject("Frequency");
            if (frequencyObject != null)
            {
                if (frequencyObject is Entities.SeriesCalendarFrequency)
                {
                    var storedValue = (Entities.SeriesCalendarFrequency)frequencyObject;
                    Frequency = storedValue;
                }
                else
                {
                    Frequency = __converter.ChangeType<Entities.SeriesCalendarFrequency>(frequencyObject);
                }
            }
            else
            {
                if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("Frequency"))
                {
                    var defaultObject = propertyDefault.GetDefaultValue("Frequency");
                    if (defaultObject is Entities.SeriesCalendarFrequency)
                    {
                        var defaultValue = (Entities.SeriesCalendarFrequency)defaultObject;
                        Frequency = defaultValue;
                    }
                    else if (defaultObject != null)
                    {
                        Frequency = __converter.ChangeType<Entities.SeriesCalendarFrequency>(defaultObject);
                    }
                }
                else
                {
                    // Matches both the attribute default and the field initializer.
                    Frequency = (Entities.SeriesCalendarFrequency)Entities.SeriesCalendarFrequency.Daily;
                }
            }

            // FrequencyMode loading, independent of Frequency.
            var frequencyModeObject = __store.GetPropertyObject("FrequencyMode");
            if (frequencyModeObject != null)
            {
                if (frequencyModeObject is FrequencyMode)
                {
                    var storedValue = (FrequencyMode)frequencyModeObject;
                    FrequencyMode = storedValue;
                }
                else
                {
                    FrequencyMode = __converter.ChangeType<FrequencyMode>(frequencyModeObject);
                }
            }
            else
            {
                if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("FrequencyMode"))
                {
                    var defaultObject = propertyDefault.GetDefaultValue("FrequencyMode");
                    if (defaultObject is FrequencyMode)
                    {
                        var defaultValue = (FrequencyMode)defaultObject;
                        FrequencyMode = defaultValue;
                    }
                    else if (defaultObject != null)
                    {
                        FrequencyMode = __converter.ChangeType<FrequencyMode>(defaultObject);
                    }
                }
                else
                {
                    // Built-in default Highest, matching the attribute.
                    FrequencyMode = (FrequencyMode)FrequencyMode.Highest;
                }
            }

            // DayMask loading; a null provider default keeps the current mask.
            var dayMaskObject = __store.GetPropertyObject("DayMask");
            if (dayMaskObject != null)
            {
                if (dayMaskObject is Entities.Weekdays)
                {
                    var storedValue = (Entities.Weekdays)dayMaskObject;
                    DayMask = storedValue;
                }
                else
                {
                    DayMask = __converter.ChangeType<Entities.Weekdays>(dayMaskObject);
                }
            }
            else
            {
                if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("DayMask"))
                {
                    var defaultObject = propertyDefault.GetDefaultValue("DayMask");
                    if (defaultObject is Entities.Weekdays)
                    {
                        var defaultValue = (Entities.Weekdays)defaultObject;
                        DayMask = defaultValue;
                    }
                    else if (defaultObject != null)
                    {
                        DayMask = __converter.ChangeType<Entities.Weekdays>(defaultObject);
                    }
                }
                else
                {
                    // Sets None, the attribute default, even though the field initializer is All.
                    DayMask = Entities.Weekdays.None;
                }
            }

            // MergeMode loading with Union as the built-in default.
            var mergeModeObject = __store.GetPropertyObject("MergeMode");
            if (mergeModeObject != null)
            {
                if (mergeModeObject is Entities.SeriesCalendarMergeMode)
                {
                    var storedValue = (Entities.SeriesCalendarMergeMode)mergeModeObject;
                    MergeMode = storedValue;
                }
                else
                {
                    MergeMode = __converter.ChangeType<Entities.SeriesCalendarMergeMode>(mergeModeObject);
                }
            }
            else
            {
                if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("MergeMode"))
                {
                    var defaultObject = propertyDefault.GetDefaultValue("MergeMode");
                    if (defaultObject is Entities.SeriesCalendarMergeMode)
                    {
                        var defaultValue = (Entities.SeriesCalendarMergeMode)defaultObject;
                        MergeMode = defaultValue;
                    }
                    else if (defaultObject != null)
                    {
                        MergeMode = __converter.ChangeType<Entities.SeriesCalendarMergeMode>(defaultObject);
                    }
                }
                else
                {
                    MergeMode = (Entities.SeriesCalendarMergeMode)Entities.SeriesCalendarMergeMode.Union;
                }
            }

            // String properties follow; here a null default does reset the value.
            var entityParameterObject = __store.GetPropertyObject("EntityParameter");
            if (entityParameterObject != null)
            {
                // A stored string is assigned unchanged; only non-strings are converted.
                if (entityParameterObject is string storedValue)
                {
                    EntityParameter = storedValue;
                }
                else
                {
                    EntityParameter = __converter.ChangeType<string>(entityParameterObject);
                }
            }
            else
            {
                if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("EntityParameter"))
                {
                    var defaultObject = propertyDefault.GetDefaultValue("EntityParameter");
                    if (defaultObject is string defaultValue)
                    {
                        EntityParameter = defaultValue;
                    }
                    else if (defaultObject != null)
                    {
                        EntityParameter = __converter.ChangeType<string>(defaultObject);
                    }
                    else
                    {
                        // Unlike the enum properties, string properties are set to null when the
                        // provider's default is null.
                        EntityParameter = null;
                    }
                }
                else
                {
                    // No provider: null, as the attribute declares no default.
                    EntityParameter = null;
                }
            }

            // Currency loading, with the same null handling as EntityParameter.
            var currencyObject = __store.GetPropertyObject("Currency");
            if (currencyObject != null)
            {
                if (currencyObject is string storedValue)
                {
                    Currency = storedValue;
                }
                else
                {
                    Currency = __converter.ChangeType<string>(currencyObject);
                }
            }
            else
            {
                if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("Currency"))
                {
                    var defaultObject = propertyDefault.GetDefaultValue("Currency");
                    if (defaultObject is string defaultValue)
                    {
                        Currency = defaultValue;
                    }
                    else if (defaultObject != null)
                    {
                        Currency = __converter.ChangeType<string>(defaultObject);
                    }
                    else
                    {
                        Currency = null;
                    }
                }
                else
                {
                    Currency = null;
                }
            }

            // DocumentName loading, with the same null handling.
            var documentNameObject = __store.GetPropertyObject("DocumentName");
            if (documentNameObject != null)
            {
                if (documentNameObject is string storedValue)
                {
                    DocumentName = storedValue;
                }
                else
                {
                    DocumentName = __converter.ChangeType<string>(documentNameObject);
                }
            }
            else
            {
                if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("DocumentName"))
                {
                    var defaultObject = propertyDefault.GetDefaultValue("DocumentName");
                    if (defaultObject is string defaultValue)
                    {
                        DocumentName = defaultValue;
                    }
                    else if (defaultObject != null)
                    {
                        DocumentName = __converter.ChangeType<string>(defaultObject);
                    }
                    else
                    {
                        DocumentName = null;
                    }
                }
                else
                {
                    DocumentName = null;
                }
            }

            // StartDataRange loading; PointInTime values are matched with a pattern variable like
            // the strings.
            var startDataRangeObject = __store.GetPropertyObject("StartDataRange");
            if (startDataRangeObject != null)
            {
                if (startDataRangeObject is Entities.PointInTime storedValue)
                {
                    StartDataRange = storedValue;
                }
                else
                {
                    StartDataRange = __converter.ChangeType<Entities.PointInTime>(startDataRangeObject);
                }
            }
            else
            {
                if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("StartDataRange"))
                {
                    var defaultObject = propertyDefault.GetDefaultValue("StartDataRange");
                    if (defaultObject is Entities.PointInTime defaultValue)
                    {
                        StartDataRange = defaultValue;
                    }
                    else if (defaultObject != null)
                    {
                        StartDataRange = __converter.ChangeType<Entities.PointInTime>(defaultObject);
                    }
                    else
                    {
                        // A null default clears StartDataRange, as with the string properties.
                        StartDataRange = null;
                    }
                }
                else
                {
                    // Without a provider, the attribute's empty-string default is passed to the
                    // converter, so the resulting PointInTime depends on how the converter treats
                    // that input.
                    StartDataRange = __converter.ChangeType<Entities.PointInTime>("");
                }
            }

            // EndDataRange loading, identical in form to StartDataRange.
            var endDataRangeObject = __store.GetPropertyObject("EndDataRange");
            if (endDataRangeObject != null)
            {
                if (endDataRangeObject is Entities.PointInTime storedValue)
                {
                    EndDataRange = storedValue;
                }
                else
                {
                    EndDataRange = __converter.ChangeType<Entities.PointInTime>(endDataRangeObject);
                }
            }
            else
            {
                if (this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("EndDataRange"))
                {
                    var defaultObject = propertyDefault.GetDefaultValue("EndDataRange");
                    if (defaultObject is Entities.PointInTime defaultValue)
                    {
                        EndDataRange = defaultValue;
                    }
                    else if (defaultObject != null)
                    {
                        EndDataRange = __converter.ChangeType<Entities.PointInTime>(defaultObject);
                    }
                    else
                    {
                        EndDataRange = null;
                    }
                }
                else
                {
                    EndDataRange = __converter.ChangeType<Entities.PointInTime>("");
                }
            }

            // Nested settings arrive as a subtree; anything that is not an
            // ImmutableSearchTree<string, object>, including an absent key, is replaced by the
            // empty tree, so the nested object is still loaded, from an empty tree.
            var inputTree = __store.GetPropertyObject("InputProperties") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            // An existing instance is loaded in place, so the same object stays attached.
            if (InputProperties is SeriesListInputProperties inputProperties)
            {
                new AnalysisChannelProperties("InputProperties", inputTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord<SeriesListInputProperties>(inputProperties, __converter, __factory);
            }
            else
            {
                var channel = new AnalysisChannelProperties("InputProperties", inputTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                // Otherwise the record factory is asked for one, with the channel as context; a
                // null result leaves InputProperties null, since this path, unlike ApplyTo, does
                // not fall back to a plain new instance.
                var created = (SeriesListInputProperties)__factory.Create(typeof(SeriesListInputProperties), "InputProperties", channel);
                if (created != null)
                {
                    channel.LoadRecord<SeriesListInputProperties>(created, __converter, __factory);
                    // The created object is loaded before it is assigned to the property.
                    InputProperties = created;
                }
            }

            // Function settings load into the existing object or a factory-created one.
            var functionTree = __store.GetPropertyObject("FunctionProperties") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            if (FunctionProperties is SeriesListFunctionProperties functionProperties)
            {
                new AnalysisChannelProperties("FunctionProperties", functionTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord<SeriesListFunctionProperties>(functionProperties, __converter, __factory);
            }
            else
            {
                var channel = new AnalysisChannelProperties("FunctionProperties", functionTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                var created = (SeriesListFunctionProperties)__factory.Create(typeof(SeriesListFunctionProperties), "FunctionProperties", channel);
                if (created != null)
                {
                    channel.LoadRecord<SeriesListFunctionProperties>(created, __converter, __factory);
                    FunctionProperties = created;
                }
            }

            // Used function settings load from their own subtree, separate from
            // FunctionProperties.
            var usedFunctionTree = __store.GetPropertyObject("UsedFunctionProperties") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            if (UsedFunctionProperties is SeriesListFunctionProperties usedFunctionProperties)
            {
                new AnalysisChannelProperties("UsedFunctionProperties", usedFunctionTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord<SeriesListFunctionProperties>(usedFunctionProperties, __converter, __factory);
            }
            else
            {
                var channel = new AnalysisChannelProperties("UsedFunctionProperties", usedFunctionTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                var created = (SeriesListFunctionProperties)__factory.Create(typeof(SeriesListFunctionProperties), "UsedFunctionProperties", channel);
                if (created != null)
                {
                    channel.LoadRecord<SeriesListFunctionProperties>(created, __converter, __factory);
                    UsedFunctionProperties = created;
                }
            }

            // Suppression settings load with the same in-place or create-then-load choice.
            var suppressedTree = __store.GetPropertyObject("SuppressedDiscontinuedSeriesProperties") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            if (SuppressedDiscontinuedSeriesProperties is SeriesListSuppressedDiscontinuedProperties suppressedProperties)
            {
                new AnalysisChannelProperties("SuppressedDiscontinuedSeriesProperties", suppressedTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord<SeriesListSuppressedDiscontinuedProperties>(suppressedProperties, __converter, __factory);
            }
            else
            {
                var channel = new AnalysisChannelProperties("SuppressedDiscontinuedSeriesProperties", suppressedTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                var created = (SeriesListSuppressedDiscontinuedProperties)__factory.Create(typeof(SeriesListSuppressedDiscontinuedProperties), "SuppressedDiscontinuedSeriesProperties", channel);
                if (created != null)
                {
                    channel.LoadRecord<SeriesListSuppressedDiscontinuedProperties>(created, __converter, __factory);
                    SuppressedDiscontinuedSeriesProperties = created;
                }
            }

            // Document series settings load from the DocumentSeriesProperties subtree.
            var documentSeriesTree = __store.GetPropertyObject("DocumentSeriesProperties") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            if (DocumentSeriesProperties is SeriesListEmbeddedSeriesProperties documentSeriesProperties)
            {
                new AnalysisChannelProperties("DocumentSeriesProperties", documentSeriesTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord<SeriesListEmbeddedSeriesProperties>(documentSeriesProperties, __converter, __factory);
            }
            else
            {
                var channel = new AnalysisChannelProperties("DocumentSeriesProperties", documentSeriesTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                var created = (SeriesListEmbeddedSeriesProperties)__factory.Create(typeof(SeriesListEmbeddedSeriesProperties), "DocumentSeriesProperties", channel);
                if (created != null)
                {
                    channel.LoadRecord<SeriesListEmbeddedSeriesProperties>(created, __converter, __factory);
                    DocumentSeriesProperties = created;
                }
            }

            // Embedded series settings load from their own subtree despite the shared type.
            var embeddedSeriesTree = __store.GetPropertyObject("EmbeddedSeriesProperties") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            if (EmbeddedSeriesProperties is SeriesListEmbeddedSeriesProperties embeddedSeriesProperties)
            {
                new AnalysisChannelProperties("EmbeddedSeriesProperties", embeddedSeriesTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord<SeriesListEmbeddedSeriesProperties>(embeddedSeriesProperties, __converter, __factory);
            }
            else
            {
                var channel = new AnalysisChannelProperties("EmbeddedSeriesProperties", embeddedSeriesTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                var created = (SeriesListEmbeddedSeriesProperties)__factory.Create(typeof(SeriesListEmbeddedSeriesProperties), "EmbeddedSeriesProperties", channel);
                if (created != null)
                {
                    channel.LoadRecord<SeriesListEmbeddedSeriesProperties>(created, __converter, __factory);
                    EmbeddedSeriesProperties = created;
                }
            }

            var seriesInfoTree = __store.GetPropertyObject("SeriesInfoSettings") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            // Usually takes the in-place branch, because m_seriesInfoSettings is initialized at
            // construction.
            if (SeriesInfoSettings is SeriesInfoSettingsProperties seriesInfoSettings)
            {
                new AnalysisChannelProperties("SeriesInfoSettings", seriesInfoTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord<SeriesInfoSettingsProperties>(seriesInfoSettings, __converter, __factory);
            }
            else
            {
                var channel = new AnalysisChannelProperties("SeriesInfoSettings", seriesInfoTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                var created = (SeriesInfoSettingsProperties)__factory.Create(typeof(SeriesInfoSettingsProperties), "SeriesInfoSettings", channel);
                if (created != null)
                {
                    channel.LoadRecord<SeriesInfoSettingsProperties>(created, __converter, __factory);
                    SeriesInfoSettings = created;
                }
            }

            // Lists has no initializer, so on a fresh instance the factory branch supplies it.
            var listsTree = __store.GetPropertyObject("Lists") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            if (Lists is ListsProperties lists)
            {
                new AnalysisChannelProperties("Lists", listsTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord<ListsProperties>(lists, __converter, __factory);
            }
            else
            {
                var channel = new AnalysisChannelProperties("Lists", listsTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                var created = (ListsProperties)__factory.Create(typeof(ListsProperties), "Lists", channel);
                if (created != null)
                {
                    channel.LoadRecord<ListsProperties>(created, __converter, __factory);
                    Lists = created;
                }
            }

            var embeddedListsTree = __store.GetPropertyObject("EmbeddedLists") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
            // The pattern test acts as a null check; there is no creation branch because
            // EmbeddedLists has no setter.
            if (EmbeddedLists is NestedItems<MyListProperties> embeddedLists)
            {
                new AnalysisChannelProperties("EmbeddedLists", embeddedListsTree ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord<NestedItems<MyListProperties>>(embeddedLists, __converter, __factory);
            }

            // Source strings load after all values and nested objects. They get no
            // default-provider lookup: an absent key simply sets null.
            var missingInputModeSourceObject = __store.GetPropertyObject("SelectedMissingInputModeSource");
            if (missingInputModeSourceObject != null)
            {
                if (missingInputModeSourceObject is string storedValue)
                {
                    SelectedMissingInputModeSource = storedValue;
                }
                else
                {
                    SelectedMissingInputModeSource = __converter.ChangeType<string>(missingInputModeSourceObject);
                }
            }
            else
            {
                // Null here means the property is not sourced from a variable.
                SelectedMissingInputModeSource = null;
            }

            // Vintage source loading, same form as the other sources.
            var vintageSourceObject = __store.GetPropertyObject("VintageSource");
            if (vintageSourceObject != null)
            {
                if (vintageSourceObject is string storedValue)
                {
                    VintageSource = storedValue;
                }
                else
                {
                    VintageSource = __converter.ChangeType<string>(vintageSourceObject);
                }
            }
            else
            {
                VintageSource = null;
            }

            // Frequency source loading; non-string stored objects are converted to string.
            var frequencySourceObject = __store.GetPropertyObject("FrequencySource");
            if (frequencySourceObject != null)
            {
                if (frequencySourceObject is string storedValue)
                {
                    FrequencySource = storedValue;
                }
                else
                {
                    FrequencySource = __converter.ChangeType<string>(frequencySourceObject);
                }
            }
            else
            {
                FrequencySource = null;
            }

            var frequencyModeSourceObject = __store.GetPropertyObject("FrequencyModeSource");
            if (frequencyModeSourceObject != null)
            {
                if (frequencyModeSourceObject is string storedValue)
                {
                    FrequencyModeSource = storedValue;
                }
                else
                {
                    FrequencyModeSource = __converter.ChangeType<string>(frequencyModeSourceObject);
                }
            }
            else
            {
                FrequencyModeSource = null;
            }

            var dayMaskSourceObject = __store.GetPropertyObject("DayMaskSource");
            if (dayMaskSourceObject != null)
            {
                if (dayMaskSourceObject is string storedValue)
                {
                    DayMaskSource = storedValue;
                }
                else
                {
                    DayMaskSource = __converter.ChangeType<string>(dayMaskSourceObject);
                }
            }
            else
            {
                DayMaskSource = null;
            }

            var mergeModeSourceObject = __store.GetPropertyObject("MergeModeSource");
            if (mergeModeSourceObject != null)
            {
                if (mergeModeSourceObject is string storedValue)
                {
                    MergeModeSource = storedValue;
                }
                else
                {
                    MergeModeSource = __converter.ChangeType<string>(mergeModeSourceObject);
                }
            }
            else
            {
                MergeModeSource = null;
            }

            var entityParameterSourceObject = __store.GetPropertyObject("EntityParameterSource");
            if (entityParameterSourceObject != null)
            {
                if (entityParameterSourceObject is string storedValue)
                {
                    EntityParameterSource = storedValue;
                }
                else
                {
                    EntityParameterSource = __converter.ChangeType<string>(entityParameterSourceObject);
                }
            }
            else
            {
                EntityParameterSource = null;
            }

            var currencySourceObject = __store.GetPropertyObject("CurrencySource");
            if (currencySourceObject != null)
            {
                if (currencySourceObject is string storedValue)
                {
                    CurrencySource = storedValue;
                }
                else
                {
                    CurrencySource = __converter.ChangeType<string>(currencySourceObject);
                }
            }
            else
            {
                CurrencySource = null;
            }

            var documentNameSourceObject = __store.GetPropertyObject("DocumentNameSource");
            if (documentNameSourceObject != null)
            {
                if (documentNameSourceObject is string storedValue)
                {
                    DocumentNameSource = storedValue;
                }
                else
                {
                    DocumentNameSource = __converter.ChangeType<string>(documentNameSourceObject);
                }
            }
            else
            {
                DocumentNameSource = null;
            }

            var startDataRangeSourceObject = __store.GetPropertyObject("StartDataRangeSource");
            if (startDataRangeSourceObject != null)
            {
                if (startDataRangeSourceObject is string storedValue)
                {
                    StartDataRangeSource = storedValue;
                }
                else
                {
                    StartDataRangeSource = __converter.ChangeType<string>(startDataRangeSourceObject);
                }
            }
            else
            {
                StartDataRangeSource = null;
            }

            var endDataRangeSourceObject = __store.GetPropertyObject("EndDataRangeSource");
            if (endDataRangeSourceObject != null)
            {
                if (endDataRangeSourceObject is string storedValue)
                {
                    EndDataRangeSource = storedValue;
                }
                else
                {
                    EndDataRangeSource = __converter.ChangeType<string>(endDataRangeSourceObject);
                }
            }
            else
            {
                EndDataRangeSource = null;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        #region private
        /// <summary>
        /// Backing fields; the value fields are written through UpdateProperty and the source
        /// fields through SetProperty, both via their properties.
        /// </summary>
        private FrequencyMode m_frequencyMode;
        private ZallaRen.Common.Entities.SeriesCalendarMergeMode m_mergeMode;
        private string m_entityParameter;
        private string m_currency;
        private SeriesListInputProperties m_inputProperties;
        private SeriesListFunctionProperties m_functionProperties;
        private SeriesListFunctionProperties m_usedFunctionProperties;
        private SeriesListSuppressedDiscontinuedProperties m_suppressedDiscontinuedSeriesProperties;
        private string m_documentName;
        /// <summary>
        /// Declared in the opposite order to their properties; each property uses its own field
        /// regardless.
        /// </summary>
        private SeriesListEmbeddedSeriesProperties m_embeddedSeriesProperties;
        private SeriesListEmbeddedSeriesProperties m_documentSeriesProperties;
        private MissingInputMode m_selectedMissingInputMode;
        private string m_selectedMissingInputModeSource;
        private DateTimeOffset? m_vintageTime;
        private string m_vintageSource;
        /// <summary>
        /// Daily, matching the load fallback.
        /// </summary>
        private ZallaRen.Common.Entities.SeriesCalendarFrequency m_frequency = ZallaRen.Common.Entities.SeriesCalendarFrequency.Daily;
        private string m_frequencySource;
        private string m_frequencyModeSource;
        /// <summary>
        /// All on construction, unlike the None that loading uses as its fallback.
        /// </summary>
        private ZallaRen.Common.Entities.Weekdays m_dayMask = ZallaRen.Common.Entities.Weekdays.All;
        private string m_dayMaskSource;
        private string m_mergeModeSource;
        private string m_entityParameterSource;
        private string m_currencySource;
        private string m_documentNameSource;
        /// <summary>
        /// PointInTime.Empty on construction; loading without value or default replaces it with the
        /// converted empty-string default.
        /// </summary>
        private ZallaRen.Common.Entities.PointInTime m_startDataRange = ZallaRen.Common.Entities.PointInTime.Empty;
        private string m_startDataRangeSource;
        private ZallaRen.Common.Entities.PointInTime m_endDataRange = ZallaRen.Common.Entities.PointInTime.Empty;
        private string m_endDataRangeSource;
        /// <summary>
        /// Initialized so that SeriesInfoSettings is present from construction.
        /// </summary>
        private SeriesInfoSettingsProperties m_seriesInfoSettings = new SeriesInfoSettingsProperties();
        /// <summary>
        /// No initializer: Lists stays null until assigned or loaded.
        /// </summary>
        private ListsProperties m_lists;
                #endregion
    }
}
