/*
 * Holds the settings of a series list analysis and moves them between three places: another
 * SeriesListProperties instance, a manuscript property store, and document variables. ApplyTo
 * copies scalar values, then their variable-source strings, then each nested settings object onto
 * a target, honouring an optional per-property filter. ApplyVariablesGenerated is registered once
 * by the static constructor and rewrites a store so that each property whose source names a known
 * variable takes that variable's value. LoadRecordFromStoreGenerated reads a store back into this
 * instance in a fixed order: base part, scalar values with defaults, nested objects, source
 * strings, and last a completion signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
  [ManuscriptGenerator]
  [CLSCompliant(false)]
  public partial class SeriesListProperties : VariableProperties
  {
    /// <summary>
    /// Each value property here pairs with a ...Source string declared further down; when that
    /// source names a variable, ApplyVariablesGenerated overwrites the stored value. The Default of
    /// Error matches the fallback LoadRecordFromStoreGenerated uses when neither the store nor an
    /// IPropertyDefault supplies a value.
    /// </summary>
    [ManuscriptProperty("The way we should handle missing series", Default = MissingInputMode.Error)]
    public MissingInputMode SelectedMissingInputMode
    {
      get => m_selectedMissingInputMode;
      set => UpdateProperty(ref m_selectedMissingInputMode, value);
    }

    /// <summary>
    /// Nullable and backed by m_vintageTime. With no stored value and no default, a load sets it to
    /// whatever the converter's CreateType returns for DateTimeOffset?, so there is no fixed
    /// fallback here.
    /// </summary>
    [ManuscriptProperty("Vintage")]
    public DateTimeOffset? Vintage
    {
      get => m_vintageTime;
      set => UpdateProperty(ref m_vintageTime, value);
    }

    /// <summary>
    /// Daily is both the attribute Default and the field initializer, so a freshly built instance
    /// and a load with nothing stored agree.
    /// </summary>
    [ManuscriptProperty("Frequency", Default = SeriesCalendarFrequency.Daily)]
    public SeriesCalendarFrequency Frequency
    {
      get => m_frequency;
      set => UpdateProperty(ref m_frequency, value);
    }

    /// <summary>
    /// A load with nothing stored falls back to Highest. The backing field has no initializer, so
    /// an instance that was never loaded holds the enum's zero value until then.
    /// </summary>
    [ManuscriptProperty("Frequency mode", Default = FrequencyMode.Highest)]
    public FrequencyMode FrequencyMode
    {
      get => m_frequencyMode;
      set => UpdateProperty(ref m_frequencyMode, value);
    }

    /// <summary>
    /// The attribute Default and the load fallback are Weekdays.None, while the backing field
    /// starts at MondayToFriday. The value read before a load and after a load with nothing stored
    /// can therefore differ.
    /// </summary>
    [ManuscriptProperty("Calendar weekdays", Default = Weekdays.None)]
    public Weekdays DayMask
    {
      get => m_dayMask;
      set => UpdateProperty(ref m_dayMask, value);
    }

    /// <summary>
    /// A load with no stored value or default falls back to AvailableInAny, matching the attribute.
    /// </summary>
    [ManuscriptProperty("Calendar merge mode", Default = SeriesCalendarMergeMode.AvailableInAny)]
    public SeriesCalendarMergeMode MergeMode
    {
      get => m_mergeMode;
      set => UpdateProperty(ref m_mergeMode, value);
    }

    /// <summary>
    /// Plain text with no fallback: a missing stored value, or a default that is null, leaves it
    /// null after a load.
    /// </summary>
    [ManuscriptProperty("Entity parameters")]
    public string EntityParameter
    {
      get => m_entityParameter;
      set => UpdateProperty(ref m_entityParameter, value);
    }

    /// <summary>
    /// Can be fed from a variable through CurrencySource; a variable value that is not a string is
    /// converted to one before it is stored.
    /// </summary>
    [ManuscriptProperty("Currency")]
    public string Currency
    {
      get => m_currency;
      set => UpdateProperty(ref m_currency, value);
    }

    /// <summary>
    /// Nested settings object. ApplyTo demands it be non-null on the source and builds one on the
    /// target through the record factory when missing; a load fills an existing instance in place
    /// or asks the factory for a new one.
    /// </summary>
    [ManuscriptNestedProperty]
    public SeriesListInputProperties InputProperties
    {
      get => m_inputProperties;
      set => UpdateProperty(ref m_inputProperties, value);
    }

    /// <summary>
    /// Shares its type with UsedFunctionProperties but is a separate instance under its own store
    /// key, so each is copied, loaded and resolved against variables independently.
    /// </summary>
    [ManuscriptNestedProperty]
    public SeriesListFunctionProperties FunctionProperties
    {
      get => m_functionProperties;
      set => UpdateProperty(ref m_functionProperties, value);
    }

    /// <summary>
    /// Copied into the target's own UsedFunctionProperties object, never into FunctionProperties,
    /// even though both have the same type.
    /// </summary>
    [ManuscriptNestedProperty]
    public SeriesListFunctionProperties UsedFunctionProperties
    {
      get => m_usedFunctionProperties;
      set => UpdateProperty(ref m_usedFunctionProperties, value);
    }

    /// <summary>
    /// CommunityToolkit.Mvvm generates a public property SuppressedDiscontinuedSeriesProperties
    /// from this field, dropping the m_ prefix, with change notification, and places
    /// ManuscriptNestedProperty on that generated property.
    /// </summary>
    [ObservableProperty]
    [property: ManuscriptNestedProperty]
    private SeriesListSuppressedDiscontinuedProperties m_suppressedDiscontinuedSeriesProperties;

    /// <summary>
    /// Generated property SuppressedAlternativeSeriesProperties is a collection of channel
    /// settings; the factory is asked for the whole NestedItems type when one must be created.
    /// </summary>
    [ObservableProperty]
    [property: ManuscriptNestedProperty]
    private NestedItems<SeriesListSuppressedDiscontinuedSeriesChannelProperties> m_suppressedAlternativeSeriesProperties;

    /// <summary>
    /// Text value with a DocumentNameSource link; an absent value loads as null.
    /// </summary>
    [ManuscriptProperty("Document name")]
    public string DocumentName
    {
      get => m_documentName;
      set => UpdateProperty(ref m_documentName, value);
    }

    /// <summary>
    /// Same type as EmbeddedSeriesProperties but kept under the separate key
    /// DocumentSeriesProperties in every copy, load and variable pass.
    /// </summary>
    [ManuscriptNestedProperty]
    public SeriesListEmbeddedSeriesProperties DocumentSeriesProperties
    {
      get => m_documentSeriesProperties;
      set => UpdateProperty(ref m_documentSeriesProperties, value);
    }

    /// <summary>
    /// Separate from DocumentSeriesProperties despite the shared type; each has its own null check
    /// and factory call.
    /// </summary>
    [ManuscriptNestedProperty]
    public SeriesListEmbeddedSeriesProperties EmbeddedSeriesProperties
    {
      get => m_embeddedSeriesProperties;
      set => UpdateProperty(ref m_embeddedSeriesProperties, value);
    }

    /// <summary>
    /// Field starts as PointInTime.Empty. A load with no stored value and no default converts the
    /// empty string through the converter, mirroring the attribute's Default.
    /// </summary>
    [ManuscriptProperty("Data range start", Default = "")]
    public PointInTime StartDataRange
    {
      get => m_startDataRange;
      set => UpdateProperty(ref m_startDataRange, value);
    }

    /// <summary>
    /// Handled exactly like StartDataRange: starts as PointInTime.Empty and falls back to the
    /// converted empty string on load.
    /// </summary>
    [ManuscriptProperty("Data range end", Default = "")]
    public PointInTime EndDataRange
    {
      get => m_endDataRange;
      set => UpdateProperty(ref m_endDataRange, value);
    }

    /// <summary>
    /// Generated property SeriesInfoSettings; it and SeriesAltInfoSettings share a type but are
    /// stored and copied under different names.
    /// </summary>
    [ObservableProperty]
    [property: ManuscriptNestedProperty]
    private SeriesInfoSettingsProperties m_seriesInfoSettings;

    /// <summary>
    /// Generated property SeriesAltInfoSettings, kept apart from SeriesInfoSettings in every pass.
    /// </summary>
    [ObservableProperty]
    [property: ManuscriptNestedProperty]
    private SeriesInfoSettingsProperties m_seriesAltInfoSettings;

    /// <summary>
    /// Nested list settings; it is created through the factory when a target or load has none.
    /// </summary>
    [ManuscriptNestedProperty]
    public ListsProperties Lists
    {
      get => m_lists;
      set => UpdateProperty(ref m_lists, value);
    }

    /// <summary>
    /// Get-only and created with the instance, so ApplyTo and loading fill this collection in place
    /// and never create or assign a new one.
    /// </summary>
    [ManuscriptNestedProperty]
    public NestedItems<MyListProperties> EmbeddedLists { get; } = new NestedItems<MyListProperties>();

    /// <summary>
    /// Marked as a presentation property rather than a manuscript property. ApplyTo copies it, but
    /// the load and variable passes in this class never read or write it.
    /// </summary>
    [PresentationProperty]
    public bool SaveAllProperties { get; set; }

    /// <summary>
    /// Virtual hook receiving a document variable. Nothing in this class calls it, so any effect
    /// comes from an override.
    /// </summary>
    public virtual void CreateNewVariable(DocumentVariable variable)
    {
      // Base does nothing
    }

    /// <summary>
    /// Apply the properties to a target
    /// </summary>
    public override void ApplyTo(VariableProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
    {
      // A null target is rejected before anything is copied, not even the base-class part.
      if (target == null)
      {
        throw new ArgumentNullException(nameof(target));
      }

      // The base class copies its own properties first with the same factory and filter, and this
      // runs even when the target later turns out not to be a SeriesListProperties.
      base.ApplyTo(target, recordFactory, filter);
      var channel = target as SeriesListProperties;
      // A target of another VariableProperties type only receives the base-class part: the as-cast
      // yields null and the method stops here.
      if (channel == null)
      {
        return;
      }

      // A null filter copies everything. Otherwise the filter is asked with this source object and
      // the property name; for example a filter that returns true only for Currency copies
      // Currency alone and skips every nested block, since those ask under their own names.
      if (filter == null || filter(this, "SelectedMissingInputMode"))
      {
        // Enum and value properties are copied by plain assignment through the target's setters,
        // so the target's change handling runs for each.
        channel.SelectedMissingInputMode = SelectedMissingInputMode;
      }

      if (filter == null || filter(this, "Vintage"))
      {
        // A null Vintage is copied as null, clearing any value the target had.
        channel.Vintage = Vintage;
      }

      if (filter == null || filter(this, "Frequency"))
      {
        channel.Frequency = Frequency;
      }

      if (filter == null || filter(this, "FrequencyMode"))
      {
        channel.FrequencyMode = FrequencyMode;
      }

      if (filter == null || filter(this, "DayMask"))
      {
        channel.DayMask = DayMask;
      }

      if (filter == null || filter(this, "MergeMode"))
      {
        channel.MergeMode = MergeMode;
      }

      if (filter == null || filter(this, "EntityParameter"))
      {
        // Strings are shared by reference, and a null copies as null.
        channel.EntityParameter = EntityParameter;
      }

      if (filter == null || filter(this, "Currency"))
      {
        channel.Currency = Currency;
      }

      if (filter == null || filter(this, "DocumentName"))
      {
        channel.DocumentName = DocumentName;
      }

      if (filter == null || filter(this, "StartDataRange"))
      {
        // The PointInTime object is assigned as-is, so source and target then refer to the same
        // range value.
        channel.StartDataRange = StartDataRange;
      }

      if (filter == null || filter(this, "EndDataRange"))
      {
        channel.EndDataRange = EndDataRange;
      }

      // Copied here even though no load or variable pass in this class handles it.
      if (filter == null || filter(this, nameof(SaveAllProperties)))
      {
        channel.SaveAllProperties = SaveAllProperties;
      }

      // Variable-source strings are copied after the values, each under its own filter name, so a
      // filter can copy a value without its variable link or a link without its value.
      if (filter == null || filter(this, nameof(SelectedMissingInputModeSource)))
      {
        channel.SelectedMissingInputModeSource = SelectedMissingInputModeSource;
      }

      if (filter == null || filter(this, nameof(VintageSource)))
      {
        // A null source copies as null, removing the target's variable link for Vintage.
        channel.VintageSource = VintageSource;
      }

      if (filter == null || filter(this, nameof(FrequencySource)))
      {
        channel.FrequencySource = FrequencySource;
      }

      if (filter == null || filter(this, nameof(FrequencyModeSource)))
      {
        channel.FrequencyModeSource = FrequencyModeSource;
      }

      if (filter == null || filter(this, nameof(DayMaskSource)))
      {
        channel.DayMaskSource = DayMaskSource;
      }

      if (filter == null || filter(this, nameof(MergeModeSource)))
      {
        channel.MergeModeSource = MergeModeSource;
      }

      if (filter == null || filter(this, nameof(EntityParameterSource)))
      {
        channel.EntityParameterSource = EntityParameterSource;
      }

      if (filter == null || filter(this, nameof(CurrencySource)))
      {
        channel.CurrencySource = CurrencySource;
      }

      if (filter == null || filter(this, nameof(DocumentNameSource)))
      {
        channel.DocumentNameSource = DocumentNameSource;
      }

      if (filter == null || filter(this, nameof(StartDataRangeSource)))
      {
        channel.StartDataRangeSource = StartDataRangeSource;
      }

      if (filter == null || filter(this, nameof(EndDataRangeSource)))
      {
        // Last of the source strings; the nested settings objects follow.
        channel.EndDataRangeSource = EndDataRangeSource;
      }

      // Nested blocks share one pattern. A null nested object on the source is an error rather
      // than a skip, so every nested property must be set whenever its name passes the filter.
      if (filter == null || filter(this, nameof(InputProperties)))
      {
        SeriesListInputProperties sourceProperties = InputProperties;
        if (sourceProperties == null)
        {
          // Thrown after all scalar and source copies above have already landed on the target.
          throw new ArgumentException("Nested property 'InputProperties' in source must not be null.");
        }

        SeriesListInputProperties targetProperties = channel.InputProperties;
        // A missing target object is built by the record factory from the type, the property name
        // and the source object; when the factory returns null a plain new instance is used
        // instead.
        if (targetProperties == null)
        {
          targetProperties = (SeriesListInputProperties)recordFactory.Create(typeof(SeriesListInputProperties),
                              nameof(InputProperties), sourceProperties) ?? new SeriesListInputProperties();
          // Attached to the target before the recursive copy, so the target holds the new object
          // even if that copy throws.
          channel.InputProperties = targetProperties;
        }

        // Recurses into the nested object, passing the same factory and filter down.
        ManuscriptUtilities.ApplyProperties2(sourceProperties, targetProperties, recordFactory, filter);
      }

      // Same steps as InputProperties, for the function settings.
      if (filter == null || filter(this, nameof(FunctionProperties)))
      {
        SeriesListFunctionProperties sourceProperties = FunctionProperties;
        if (sourceProperties == null)
        {
          throw new ArgumentException("Nested property 'FunctionProperties' in source must not be null.");
        }

        // An existing target object is reused and overwritten property by property, not replaced.
        SeriesListFunctionProperties targetProperties = channel.FunctionProperties;
        if (targetProperties == null)
        {
          targetProperties = (SeriesListFunctionProperties)recordFactory.Create(typeof(SeriesListFunctionProperties),
                              nameof(FunctionProperties), sourceProperties) ?? new SeriesListFunctionProperties();
          channel.FunctionProperties = targetProperties;
        }

        ManuscriptUtilities.ApplyProperties2(sourceProperties, targetProperties, recordFactory, filter);
      }

      // Copies into the target's UsedFunctionProperties, independent of the FunctionProperties
      // block above.
      if (filter == null || filter(this, nameof(UsedFunctionProperties)))
      {
        SeriesListFunctionProperties sourceProperties = UsedFunctionProperties;
        if (sourceProperties == null)
        {
          throw new ArgumentException("Nested property 'UsedFunctionProperties' in source must not be null.");
        }

        SeriesListFunctionProperties targetProperties = channel.UsedFunctionProperties;
        if (targetProperties == null)
        {
          targetProperties = (SeriesListFunctionProperties)recordFactory.Create(typeof(SeriesListFunctionProperties),
                              nameof(UsedFunctionProperties), sourceProperties) ?? new SeriesListFunctionProperties();
          channel.UsedFunctionProperties = targetProperties;
        }

        ManuscriptUtilities.ApplyProperties2(sourceProperties, targetProperties, recordFactory, filter);
      }

      // Source for the generated SuppressedDiscontinuedSeriesProperties property; the filter name
      // is that generated property's name.
      if (filter == null || filter(this, nameof(SuppressedDiscontinuedSeriesProperties)))
      {
        SeriesListSuppressedDiscontinuedProperties sourceProperties = SuppressedDiscontinuedSeriesProperties;
        if (sourceProperties == null)
        {
          throw new ArgumentException("Nested property 'SuppressedDiscontinuedSeriesProperties' in source must not be null.");
        }

        SeriesListSuppressedDiscontinuedProperties targetProperties = channel.SuppressedDiscontinuedSeriesProperties;
        if (targetProperties == null)
        {
          targetProperties = (SeriesListSuppressedDiscontinuedProperties)recordFactory.Create(typeof(SeriesListSuppressedDiscontinuedProperties),
                              nameof(SuppressedDiscontinuedSeriesProperties), sourceProperties) ?? new SeriesListSuppressedDiscontinuedProperties();
          channel.SuppressedDiscontinuedSeriesProperties = targetProperties;
        }

        ManuscriptUtilities.ApplyProperties2(sourceProperties, targetProperties, recordFactory, filter);
      }

      // For the collection, the factory is asked for a NestedItems of channel settings;
      // ApplyProperties2 then copies its contents.
      if (filter == null || filter(this, nameof(SuppressedAlternativeSeriesProperties)))
      {
        NestedItems<SeriesListSuppressedDiscontinuedSeriesChannelProperties> sourceProperties = SuppressedAlternativeSeriesProperties;
        if (sourceProperties == null)
        {
          throw new ArgumentException("Nested property 'SuppressedAlternativeSeriesProperties' in source must not be null.");
        }

        NestedItems<SeriesListSuppressedDiscontinuedSeriesChannelProperties> targetProperties = channel.SuppressedAlternativeSeriesProperties;
        if (targetProperties == null)
        {
          // If the factory returns null, an empty NestedItems is created and filled by the
          // recursive copy.
          targetProperties = (NestedItems<SeriesListSuppressedDiscontinuedSeriesChannelProperties>)recordFactory.Create(typeof(NestedItems<SeriesListSuppressedDiscontinuedSeriesChannelProperties>),
                              nameof(SuppressedAlternativeSeriesProperties), sourceProperties) ?? new NestedItems<SeriesListSuppressedDiscontinuedSeriesChannelProperties>();
          channel.SuppressedAlternativeSeriesProperties = targetProperties;
        }

        ManuscriptUtilities.ApplyProperties2(sourceProperties, targetProperties, recordFactory, filter);
      }

      // Document-level series settings; copied separately from the embedded series settings below.
      if (filter == null || filter(this, nameof(DocumentSeriesProperties)))
      {
        SeriesListEmbeddedSeriesProperties sourceProperties = DocumentSeriesProperties;
        if (sourceProperties == null)
        {
          throw new ArgumentException("Nested property 'DocumentSeriesProperties' in source must not be null.");
        }

        SeriesListEmbeddedSeriesProperties targetProperties = channel.DocumentSeriesProperties;
        if (targetProperties == null)
        {
          targetProperties = (SeriesListEmbeddedSeriesProperties)recordFactory.Create(typeof(SeriesListEmbeddedSeriesProperties),
                              nameof(DocumentSeriesProperties), sourceProperties) ?? new SeriesListEmbeddedSeriesProperties();
          channel.DocumentSeriesProperties = targetProperties;
        }

        ManuscriptUtilities.ApplyProperties2(sourceProperties, targetProperties, recordFactory, filter);
      }

      // Embedded series settings, same type and steps as DocumentSeriesProperties.
      if (filter == null || filter(this, nameof(EmbeddedSeriesProperties)))
      {
        SeriesListEmbeddedSeriesProperties sourceProperties = EmbeddedSeriesProperties;
        if (sourceProperties == null)
        {
          throw new ArgumentException("Nested property 'EmbeddedSeriesProperties' in source must not be null.");
        }

        SeriesListEmbeddedSeriesProperties targetProperties = channel.EmbeddedSeriesProperties;
        if (targetProperties == null)
        {
          targetProperties = (SeriesListEmbeddedSeriesProperties)recordFactory.Create(typeof(SeriesListEmbeddedSeriesProperties),
                              nameof(EmbeddedSeriesProperties), sourceProperties) ?? new SeriesListEmbeddedSeriesProperties();
          channel.EmbeddedSeriesProperties = targetProperties;
        }

        ManuscriptUtilities.ApplyProperties2(sourceProperties, targetProperties, recordFactory, filter);
      }

      // Generated SeriesInfoSettings property; the alternative settings follow under their own
      // name.
      if (filter == null || filter(this, nameof(SeriesInfoSettings)))
      {
        SeriesInfoSettingsProperties sourceProperties = SeriesInfoSettings;
        if (sourceProperties == null)
        {
          throw new ArgumentException("Nested property 'SeriesInfoSettings' in source must not be null.");
        }

        SeriesInfoSettingsProperties targetProperties = channel.SeriesInfoSettings;
        if (targetProperties == null)
        {
          targetProperties = (SeriesInfoSettingsProperties)recordFactory.Create(typeof(SeriesInfoSettingsProperties),
                              nameof(SeriesInfoSettings), sourceProperties) ?? new SeriesInfoSettingsProperties();
          channel.SeriesInfoSettings = targetProperties;
        }

        ManuscriptUtilities.ApplyProperties2(sourceProperties, targetProperties, recordFactory, filter);
      }

      // Alternative info settings, copied into the target's SeriesAltInfoSettings and not into
      // SeriesInfoSettings.
      if (filter == null || filter(this, nameof(SeriesAltInfoSettings)))
      {
        SeriesInfoSettingsProperties sourceProperties = SeriesAltInfoSettings;
        if (sourceProperties == null)
        {
          throw new ArgumentException("Nested property 'SeriesAltInfoSettings' in source must not be null.");
        }

        SeriesInfoSettingsProperties targetProperties = channel.SeriesAltInfoSettings;
        if (targetProperties == null)
        {
          targetProperties = (SeriesInfoSettingsProperties)recordFactory.Create(typeof(SeriesInfoSettingsProperties),
                              nameof(SeriesAltInfoSettings), sourceProperties) ?? new SeriesInfoSettingsProperties();
          channel.SeriesAltInfoSettings = targetProperties;
        }

        ManuscriptUtilities.ApplyProperties2(sourceProperties, targetProperties, recordFactory, filter);
      }

      // List settings, created through the factory on the target when missing.
      if (filter == null || filter(this, nameof(Lists)))
      {
        ListsProperties sourceProperties = Lists;
        if (sourceProperties == null)
        {
          throw new ArgumentException("Nested property 'Lists' in source must not be null.");
        }

        ListsProperties targetProperties = channel.Lists;
        if (targetProperties == null)
        {
          targetProperties = (ListsProperties)recordFactory.Create(typeof(ListsProperties),
                              nameof(Lists), sourceProperties) ?? new ListsProperties();
          channel.Lists = targetProperties;
        }

        ManuscriptUtilities.ApplyProperties2(sourceProperties, targetProperties, recordFactory, filter);
      }

      // EmbeddedLists has no setter, so the target's collection must already exist; it is filled
      // in place.
      if (filter == null || filter(this, nameof(EmbeddedLists)))
      {
        NestedItems<MyListProperties> sourceProperties = EmbeddedLists;
        if (sourceProperties == null)
        {
          throw new ArgumentException("Nested property 'EmbeddedLists' in source must not be null.");
        }

        NestedItems<MyListProperties> targetProperties = channel.EmbeddedLists;
        if (targetProperties == null)
        {
          // Only a target whose collection is null reaches this; a new one cannot be attached
          // without a setter.
          throw new ArgumentException("Nested target property 'EmbeddedLists' must not be null because it does not have a setter.");
        }

        ManuscriptUtilities.ApplyProperties2(sourceProperties, targetProperties, recordFactory, filter);
      }
    }

    /// <summary>
    /// Runs once, before the first instance or static member of this type is used, and hands
    /// ManuscriptUtilities the variable-resolution routine for SeriesListProperties.
    /// </summary>
    static SeriesListProperties()
    {
      ManuscriptUtilities.RegisterApplyVariables<SeriesListProperties>(ApplyVariablesGenerated);
    }

    /// <summary>
    /// Works on a property store, not on an instance: first the VariableProperties part, then each
    /// nested store, then this type's own source-linked values. A source counts only when it begins
    /// with the literal prefix Variable and a backslash, and the whole source string, prefix
    /// included, is the key into __variables. Results are written into the store; nothing here sets
    /// properties on an instance.
    /// </summary>
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
      // Resolves the base-class properties with the base type first, before any nested or own
      // property.
      ManuscriptUtilities.ApplyVariables(typeof(VariableProperties), __store, __variables, __converter);
      ManuscriptPropertiesBase inputProperties;
      // Nested entries are optional here: a store without the key is skipped, whereas ApplyTo
      // throws on a null nested source.
      if (__store.TryGetNestedProperty("InputProperties", out inputProperties))
      {
        // The nested part is resolved against its own type with the same variables and converter.
        inputProperties.ApplyVariables(typeof(SeriesListInputProperties), __variables, __converter);
        // The nested object's store is written back under the same key, so the parent store
        // carries the resolved nested values.
        __store.StoreProperty("InputProperties", inputProperties.ManuscriptPropertyStore);
      }

      ManuscriptPropertiesBase functionProperties;
      if (__store.TryGetNestedProperty("FunctionProperties", out functionProperties))
      {
        functionProperties.ApplyVariables(typeof(SeriesListFunctionProperties), __variables, __converter);
        __store.StoreProperty("FunctionProperties", functionProperties.ManuscriptPropertyStore);
      }

      ManuscriptPropertiesBase usedFunctionProperties;
      if (__store.TryGetNestedProperty("UsedFunctionProperties", out usedFunctionProperties))
      {
        usedFunctionProperties.ApplyVariables(typeof(SeriesListFunctionProperties), __variables, __converter);
        __store.StoreProperty("UsedFunctionProperties", usedFunctionProperties.ManuscriptPropertyStore);
      }

      ManuscriptPropertiesBase suppressedDiscontinuedSeriesProperties;
      if (__store.TryGetNestedProperty("SuppressedDiscontinuedSeriesProperties", out suppressedDiscontinuedSeriesProperties))
      {
        suppressedDiscontinuedSeriesProperties.ApplyVariables(typeof(SeriesListSuppressedDiscontinuedProperties), __variables, __converter);
        __store.StoreProperty("SuppressedDiscontinuedSeriesProperties", suppressedDiscontinuedSeriesProperties.ManuscriptPropertyStore);
      }

      ManuscriptPropertiesBase suppressedAlternativeSeriesProperties;
      if (__store.TryGetNestedProperty("SuppressedAlternativeSeriesProperties", out suppressedAlternativeSeriesProperties))
      {
        // The collection is resolved as a whole with its NestedItems type, then written back like
        // the other nested entries.
        suppressedAlternativeSeriesProperties.ApplyVariables(typeof(NestedItems<SeriesListSuppressedDiscontinuedSeriesChannelProperties>), __variables, __converter);
        __store.StoreProperty("SuppressedAlternativeSeriesProperties", suppressedAlternativeSeriesProperties.ManuscriptPropertyStore);
      }

      ManuscriptPropertiesBase documentSeriesProperties;
      if (__store.TryGetNestedProperty("DocumentSeriesProperties", out documentSeriesProperties))
      {
        documentSeriesProperties.ApplyVariables(typeof(SeriesListEmbeddedSeriesProperties), __variables, __converter);
        __store.StoreProperty("DocumentSeriesProperties", documentSeriesProperties.ManuscriptPropertyStore);
      }

      ManuscriptPropertiesBase embeddedSeriesProperties;
      if (__store.TryGetNestedProperty("EmbeddedSeriesProperties", out embeddedSeriesProperties))
      {
        embeddedSeriesProperties.ApplyVariables(typeof(SeriesListEmbeddedSeriesProperties), __variables, __converter);
        __store.StoreProperty("EmbeddedSeriesProperties", embeddedSeriesProperties.ManuscriptPropertyStore);
      }

      ManuscriptPropertiesBase seriesInfoSettings;
      if (__store.TryGetNestedProperty("SeriesInfoSettings", out seriesInfoSettings))
      {
        seriesInfoSettings.ApplyVariables(typeof(SeriesInfoSettingsProperties), __variables, __converter);
        __store.StoreProperty("SeriesInfoSettings", seriesInfoSettings.ManuscriptPropertyStore);
      }

      ManuscriptPropertiesBase seriesAltInfoSettings;
      if (__store.TryGetNestedProperty("SeriesAltInfoSettings", out seriesAltInfoSettings))
      {
        seriesAltInfoSettings.ApplyVariables(typeof(SeriesInfoSettingsProperties), __variables, __converter);
        __store.StoreProperty("SeriesAltInfoSettings", seriesAltInfoSettings.ManuscriptPropertyStore);
      }

      ManuscriptPropertiesBase lists;
      if (__store.TryGetNestedProperty("Lists", out lists))
      {
        lists.ApplyVariables(typeof(ListsProperties), __variables, __converter);
        __store.StoreProperty("Lists", lists.ManuscriptPropertyStore);
      }

      ManuscriptPropertiesBase embeddedLists;
      if (__store.TryGetNestedProperty("EmbeddedLists", out embeddedLists))
      {
        // Last nested entry; the own source-linked values are handled after every nested store.
        embeddedLists.ApplyVariables(typeof(NestedItems<MyListProperties>), __variables, __converter);
        __store.StoreProperty("EmbeddedLists", embeddedLists.ManuscriptPropertyStore);
      }

      // Example: if the stored source is Variable\Mode and __variables holds that exact key, the
      // variable's field value becomes the stored SelectedMissingInputMode. A null source, or one
      // without the prefix, is ignored and the stored value stays.
      string selectedMissingInputModeSource = __store.GetProperty<string>("SelectedMissingInputModeSource");
      if (selectedMissingInputModeSource != null && selectedMissingInputModeSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(selectedMissingInputModeSource, out var __variable))
        {
          // A link to a variable absent from the dictionary is cleared by storing null as the
          // source; the stored value itself is kept.
          __store.StoreProperty("SelectedMissingInputModeSource", null);
        }
        else
        {
          // The variable is asked for a value of the property's type; a null result stores
          // nothing, so the previous value survives.
          var __Value = __variable.ValueFromField(typeof(MissingInputMode), null);
          if (__Value != null)
          {
            if (!(__Value is MissingInputMode))
            {
              // A value not already a MissingInputMode goes through the converter before being
              // stored.
              __Value = __converter.ChangeType(typeof(MissingInputMode), __Value);
            }

            // Stored under the value property's name, the one given in the source's
            // VariableTargets.
            __store.StoreProperty("SelectedMissingInputMode", __Value);
          }
        }
      }
      // Same steps for Vintage; a missing variable clears VintageSource.
      string vintageSource = __store.GetProperty<string>("VintageSource");
      if (vintageSource != null && vintageSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(vintageSource, out var __variable))
        {
          __store.StoreProperty("VintageSource", null);
        }
        else
        {
          var __Value = __variable.ValueFromField(typeof(DateTimeOffset?), null);
          if (__Value != null)
          {
            // A boxed DateTimeOffset? is either null or a plain DateTimeOffset, which is why the
            // check tests DateTimeOffset and not the nullable type.
            if (!(__Value is DateTimeOffset))
            {
              __Value = __converter.ChangeType(typeof(DateTimeOffset?), __Value);
            }

            // Only a non-null value reaches here, so a variable can set Vintage but never clear
            // it.
            __store.StoreProperty("Vintage", __Value);
          }
        }
      }
      // Same steps for Frequency, converting to SeriesCalendarFrequency when needed.
      string frequencySource = __store.GetProperty<string>("FrequencySource");
      if (frequencySource != null && frequencySource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(frequencySource, out var __variable))
        {
          __store.StoreProperty("FrequencySource", null);
        }
        else
        {
          var __Value = __variable.ValueFromField(typeof(SeriesCalendarFrequency), null);
          if (__Value != null)
          {
            if (!(__Value is SeriesCalendarFrequency))
            {
              __Value = __converter.ChangeType(typeof(SeriesCalendarFrequency), __Value);
            }

            __store.StoreProperty("Frequency", __Value);
          }
        }
      }
      // Same steps for FrequencyMode.
      string frequencyModeSource = __store.GetProperty<string>("FrequencyModeSource");
      if (frequencyModeSource != null && frequencyModeSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(frequencyModeSource, out var __variable))
        {
          __store.StoreProperty("FrequencyModeSource", null);
        }
        else
        {
          var __Value = __variable.ValueFromField(typeof(FrequencyMode), null);
          if (__Value != null)
          {
            if (!(__Value is FrequencyMode))
            {
              __Value = __converter.ChangeType(typeof(FrequencyMode), __Value);
            }

            __store.StoreProperty("FrequencyMode", __Value);
          }
        }
      }
      // Same steps for DayMask, with Weekdays as the target type.
      string dayMaskSource = __store.GetProperty<string>("DayMaskSource");
      if (dayMaskSource != null && dayMaskSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(dayMaskSource, out var __variable))
        {
          __store.StoreProperty("DayMaskSource", null);
        }
        else
        {
          var __Value = __variable.ValueFromField(typeof(Weekdays), null);
          if (__Value != null)
          {
            if (!(__Value is Weekdays))
            {
              __Value = __converter.ChangeType(typeof(Weekdays), __Value);
            }

            __store.StoreProperty("DayMask", __Value);
          }
        }
      }
      // Same steps for MergeMode.
      string mergeModeSource = __store.GetProperty<string>("MergeModeSource");
      if (mergeModeSource != null && mergeModeSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(mergeModeSource, out var __variable))
        {
          __store.StoreProperty("MergeModeSource", null);
        }
        else
        {
          var __Value = __variable.ValueFromField(typeof(SeriesCalendarMergeMode), null);
          if (__Value != null)
          {
            if (!(__Value is SeriesCalendarMergeMode))
            {
              __Value = __converter.ChangeType(typeof(SeriesCalendarMergeMode), __Value);
            }

            __store.StoreProperty("MergeMode", __Value);
          }
        }
      }
      // For the string targets a non-string result is converted to text; a null result keeps the
      // stored text.
      string entityParameterSource = __store.GetProperty<string>("EntityParameterSource");
      if (entityParameterSource != null && entityParameterSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(entityParameterSource, out var __variable))
        {
          __store.StoreProperty("EntityParameterSource", null);
        }
        else
        {
          var __Value = __variable.ValueFromField(typeof(string), null);
          if (__Value != null)
          {
            if (!(__Value is string))
            {
              __Value = __converter.ChangeType(typeof(string), __Value);
            }

            __store.StoreProperty("EntityParameter", __Value);
          }
        }
      }
      // Currency follows the string pattern.
      string currencySource = __store.GetProperty<string>("CurrencySource");
      if (currencySource != null && currencySource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(currencySource, out var __variable))
        {
          __store.StoreProperty("CurrencySource", null);
        }
        else
        {
          var __Value = __variable.ValueFromField(typeof(string), null);
          if (__Value != null)
          {
            if (!(__Value is string))
            {
              __Value = __converter.ChangeType(typeof(string), __Value);
            }

            __store.StoreProperty("Currency", __Value);
          }
        }
      }
      // DocumentName follows the string pattern.
      string documentNameSource = __store.GetProperty<string>("DocumentNameSource");
      if (documentNameSource != null && documentNameSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(documentNameSource, out var __variable))
        {
          __store.StoreProperty("DocumentNameSource", null);
        }
        else
        {
          var __Value = __variable.ValueFromField(typeof(string), null);
          if (__Value != null)
          {
            if (!(__Value is string))
            {
              __Value = __converter.ChangeType(typeof(string), __Value);
            }

            __store.StoreProperty("DocumentName", __Value);
          }
        }
      }
      // Same steps for StartDataRange, converting to PointInTime when needed.
      string startDataRangeSource = __store.GetProperty<string>("StartDataRangeSource");
      if (startDataRangeSource != null && startDataRangeSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(startDataRangeSource, out var __variable))
        {
          __store.StoreProperty("StartDataRangeSource", null);
        }
        else
        {
          var __Value = __variable.ValueFromField(typeof(PointInTime), null);
          if (__Value != null)
          {
            if (!(__Value is PointInTime))
            {
              __Value = __converter.ChangeType(typeof(PointInTime), __Value);
            }

            __store.StoreProperty("StartDataRange", __Value);
          }
        }
      }
      string endDataRangeSource = __store.GetProperty<string>("EndDataRangeSource");
      if (endDataRangeSource != null && endDataRangeSource.StartsWith("Variable\\", StringComparison.Ordinal))
      {
        if (!__variables.TryGetValue(endDataRangeSource, out var __variable))
        {
          __store.StoreProperty("EndDataRangeSource", null);
          // On a missing variable the link is cleared and the method returns; this is the last
          // source handled, so nothing else is skipped.
          return;
        }
        var __Value = __variable.ValueFromField(typeof(PointInTime), null);
        if (__Value != null)
        {
          if (!(__Value is PointInTime))
          {
            __Value = __converter.ChangeType(typeof(PointInTime), __Value);
          }

          // Written to the store like the others, and only when the variable produced a value.
          __store.StoreProperty("EndDataRange", __Value);
        }
      }
    }

    /// <summary>
    /// Each scalar is chosen in three steps: the stored object, else a default from
    /// IPropertyDefault when this instance implements it and has one for that name, else a
    /// hard-coded fallback matching the attribute's Default. Objects of the wrong type are
    /// converted with __converter. The completion signal at the end only runs once values, nested
    /// objects and source strings are all set.
    /// </summary>
    protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      // The base-class part is loaded first, before any property of this type.
      base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
      {
        // A null stored object moves on to the default branches.
        var SelectedMissingInputModeObject = __store.GetPropertyObject("SelectedMissingInputMode");
        if (SelectedMissingInputModeObject != null)
        {
          // An object already of the enum type is unboxed directly; any other object is converted.
          if (SelectedMissingInputModeObject is MissingInputMode)
          {
            var __Value = (MissingInputMode)SelectedMissingInputModeObject;
            SelectedMissingInputMode = __Value;
          }
          else
          {
            SelectedMissingInputMode = __converter.ChangeType<MissingInputMode>(SelectedMissingInputModeObject);
          }
        }
        else if (this is IPropertyDefault __propertyDefault && __propertyDefault.HasDefaultValue("SelectedMissingInputMode"))
        {
          // For this enum a null default matches neither branch and leaves the current value
          // unchanged, unlike the string properties, which set null.
          var __defaultValue = __propertyDefault.GetDefaultValue("SelectedMissingInputMode");
          if (__defaultValue is MissingInputMode)
          {
            var __Value = (MissingInputMode)__defaultValue;
            SelectedMissingInputMode = __Value;
          }
          else if(__defaultValue != null)
          {
            SelectedMissingInputMode = __converter.ChangeType<MissingInputMode>(__defaultValue);
          }
        }
        else
        {
          // Used only when the instance offers no default for this name.
          SelectedMissingInputMode = MissingInputMode.Error;
        }
      }
      {
        var VintageObject = __store.GetPropertyObject("Vintage");
        if (VintageObject != null)
        {
          if (VintageObject is DateTimeOffset)
          {
            var __Value = (DateTimeOffset)VintageObject;
            // The unboxed value is wrapped back into the nullable property type.
            Vintage = new DateTimeOffset?(__Value);
          }
          else
          {
            // Non-DateTimeOffset objects are converted straight to the nullable type.
            Vintage = __converter.ChangeType<DateTimeOffset?>(VintageObject);
          }
        }
        else if (this is IPropertyDefault __propertyDefault && __propertyDefault.HasDefaultValue("Vintage"))
        {
          var __defaultValue = __propertyDefault.GetDefaultValue("Vintage");
          if (__defaultValue is DateTimeOffset)
          {
            var __Value = (DateTimeOffset)__defaultValue;
            Vintage = new DateTimeOffset?(__Value);
          }
          else if(__defaultValue != null)
          {
            Vintage = __converter.ChangeType<DateTimeOffset?>(__defaultValue);
          }
        }
        else
        {
          // No fixed fallback: the converter decides what an empty DateTimeOffset? is.
          Vintage = (DateTimeOffset?)__converter.CreateType(typeof(DateTimeOffset?));
        }
      }
      {
        var FrequencyObject = __store.GetPropertyObject("Frequency");
        if (FrequencyObject != null)
        {
          if (FrequencyObject is SeriesCalendarFrequency)
          {
            var __Value = (SeriesCalendarFrequency)FrequencyObject;
            Frequency = __Value;
          }
          else
          {
            // Objects of another type, for example text, go through the converter.
            Frequency = __converter.ChangeType<SeriesCalendarFrequency>(FrequencyObject);
          }
        }
        else if (this is IPropertyDefault __propertyDefault && __propertyDefault.HasDefaultValue("Frequency"))
        {
          var __defaultValue = __propertyDefault.GetDefaultValue("Frequency");
          if (__defaultValue is SeriesCalendarFrequency)
          {
            var __Value = (SeriesCalendarFrequency)__defaultValue;
            Frequency = __Value;
          }
          else if(__defaultValue != null)
          {
            Frequency = __converter.ChangeType<SeriesCalendarFrequency>(__defaultValue);
          }
        }
        else
        {
          // Matches the field initializer and the attribute Default.
          Frequency = SeriesCalendarFrequency.Daily;
        }
      }
      {
        var FrequencyModeObject = __store.GetPropertyObject("FrequencyMode");
        if (FrequencyModeObject != null)
        {
          if (FrequencyModeObject is FrequencyMode)
          {
            var __Value = (FrequencyMode)FrequencyModeObject;
            FrequencyMode = __Value;
          }
          else
          {
            FrequencyMode = __converter.ChangeType<FrequencyMode>(FrequencyModeObject);
          }
        }
        else if (this is IPropertyDefault __propertyDefault && __propertyDefault.HasDefaultValue("FrequencyMode"))
        {
          var __defaultValue = __propertyDefault.GetDefaultValue("FrequencyMode");
          if (__defaultValue is FrequencyMode)
          {
            var __Value = (FrequencyMode)__defaultValue;
            FrequencyMode = __Value;
          }
          else if(__defaultValue != null)
          {
            FrequencyMode = __converter.ChangeType<FrequencyMode>(__defaultValue);
          }
        }
        else
        {
          // Fallback Highest; the field's unloaded value is the enum's zero value.
          FrequencyMode = FrequencyMode.Highest;
        }
      }
      {
        var DayMaskObject = __store.GetPropertyObject("DayMask");
        if (DayMaskObject != null)
        {
          if (DayMaskObject is Weekdays)
          {
            var __Value = (Weekdays)DayMaskObject;
            // Same three-step choice, assigned through this.DayMask.
            this.DayMask = __Value;
          }
          else
          {
            this.DayMask = __converter.ChangeType<Weekdays>(DayMaskObject);
          }
        }
        else if (this is IPropertyDefault __propertyDefault && __propertyDefault.HasDefaultValue("DayMask"))
        {
          var __defaultValue = __propertyDefault.GetDefaultValue("DayMask");
          if (__defaultValue is Weekdays)
          {
            var __Value = (Weekdays)__defaultValue;
            this.DayMask = __Value;
          }
          else if(__defaultValue != null)
          {
            this.DayMask = __converter.ChangeType<Weekdays>(__defaultValue);
          }
        }
        else
        {
          // Falls back to None, not to the MondayToFriday the field starts with.
          this.DayMask = Weekdays.None;
        }
      }
      {
        var MergeModeObject = __store.GetPropertyObject("MergeMode");
        if (MergeModeObject != null)
        {
          if (MergeModeObject is SeriesCalendarMergeMode)
          {
            var __Value = (SeriesCalendarMergeMode)MergeModeObject;
            MergeMode = __Value;
          }
          else
          {
            MergeMode = __converter.ChangeType<SeriesCalendarMergeMode>(MergeModeObject);
          }
        }
        else if (this is IPropertyDefault __propertyDefault && __propertyDefault.HasDefaultValue("MergeMode"))
        {
          var __defaultValue = __propertyDefault.GetDefaultValue("MergeMode");
          if (__defaultValue is SeriesCalendarMergeMode)
          {
            var __Value = (SeriesCalendarMergeMode)__defaultValue;
            MergeMode = __Value;
          }
          else if(__defaultValue != null)
          {
            MergeMode = __converter.ChangeType<SeriesCalendarMergeMode>(__defaultValue);
          }
        }
        else
        {
          // Fallback AvailableInAny, matching the attribute.
          MergeMode = SeriesCalendarMergeMode.AvailableInAny;
        }
      }
      {
        var EntityParameterObject = __store.GetPropertyObject("EntityParameter");
        if (EntityParameterObject != null)
        {
          // The type pattern both tests and binds; anything else is converted to text.
          if (EntityParameterObject is string __Value)
          {
            EntityParameter = __Value;
          }
          else
          {
            EntityParameter = __converter.ChangeType<string>(EntityParameterObject);
          }
        }
        else if (this is IPropertyDefault __propertyDefault && __propertyDefault.HasDefaultValue("EntityParameter"))
        {
          var __defaultValue = __propertyDefault.GetDefaultValue("EntityParameter");
          if (__defaultValue is string __Value)
          {
            EntityParameter = __Value;
          }
          else if(__defaultValue != null)
          {
            EntityParameter = __converter.ChangeType<string>(__defaultValue);
          }
          else
          {
            // A default that is null explicitly clears the property, unlike the enum properties,
            // which keep their value.
            EntityParameter = null;
          }
        }
        else
        {
          // No stored value and no default leaves the text null.
          EntityParameter = null;
        }
      }
      {
        var CurrencyObject = __store.GetPropertyObject("Currency");
        if (CurrencyObject != null)
        {
          if (CurrencyObject is string __Value)
          {
            // Same text handling as EntityParameter.
            Currency = __Value;
          }
          else
          {
            Currency = __converter.ChangeType<string>(CurrencyObject);
          }
        }
        else if (this is IPropertyDefault __propertyDefault && __propertyDefault.HasDefaultValue("Currency"))
        {
          var __defaultValue = __propertyDefault.GetDefaultValue("Currency");
          if (__defaultValue is string __Value)
          {
            Currency = __Value;
          }
          else if(__defaultValue != null)
          {
            Currency = __converter.ChangeType<string>(__defaultValue);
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
      {
        var DocumentNameObject = __store.GetPropertyObject("DocumentName");
        if (DocumentNameObject != null)
        {
          if (DocumentNameObject is string __Value)
          {
            // Same text handling for DocumentName.
            DocumentName = __Value;
          }
          else
          {
            DocumentName = __converter.ChangeType<string>(DocumentNameObject);
          }
        }
        else if (this is IPropertyDefault __propertyDefault && __propertyDefault.HasDefaultValue("DocumentName"))
        {
          var __defaultValue = __propertyDefault.GetDefaultValue("DocumentName");
          if (__defaultValue is string __Value)
          {
            DocumentName = __Value;
          }
          else if(__defaultValue != null)
          {
            DocumentName = __converter.ChangeType<string>(__defaultValue);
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
      {
        var StartDataRangeObject = __store.GetPropertyObject("StartDataRange");
        if (StartDataRangeObject != null)
        {
          // A stored PointInTime is used as-is; other objects go through the converter.
          if (StartDataRangeObject is PointInTime __Value)
          {
            StartDataRange = __Value;
          }
          else
          {
            StartDataRange = __converter.ChangeType<PointInTime>(StartDataRangeObject);
          }
        }
        else if (this is IPropertyDefault __propertyDefault && __propertyDefault.HasDefaultValue("StartDataRange"))
        {
          var __defaultValue = __propertyDefault.GetDefaultValue("StartDataRange");
          if (__defaultValue is PointInTime __Value)
          {
            StartDataRange = __Value;
          }
          else if(__defaultValue != null)
          {
            StartDataRange = __converter.ChangeType<PointInTime>(__defaultValue);
          }
          else
          {
            // A null default sets the range start to null rather than to the empty-string
            // conversion.
            StartDataRange = null;
          }
        }
        else
        {
          // Mirrors the attribute Default by converting the empty string through the converter.
          StartDataRange = __converter.ChangeType<PointInTime>("");
        }
      }
      {
        var EndDataRangeObject = __store.GetPropertyObject("EndDataRange");
        if (EndDataRangeObject != null)
        {
          if (EndDataRangeObject is PointInTime __Value)
          {
            EndDataRange = __Value;
          }
          else
          {
            EndDataRange = __converter.ChangeType<PointInTime>(EndDataRangeObject);
          }
        }
        else if (this is IPropertyDefault __propertyDefault && __propertyDefault.HasDefaultValue("EndDataRange"))
        {
          var __defaultValue = __propertyDefault.GetDefaultValue("EndDataRange");
          if (__defaultValue is PointInTime __Value)
          {
            EndDataRange = __Value;
          }
          else if(__defaultValue != null)
          {
            EndDataRange = __converter.ChangeType<PointInTime>(__defaultValue);
          }
          else
          {
            // As for StartDataRange, a null default sets null.
            EndDataRange = null;
          }
        }
        else
        {
          // Same empty-string conversion as StartDataRange.
          EndDataRange = __converter.ChangeType<PointInTime>("");
        }
      }
      // The as-cast gives null when the key is missing or holds something other than a tree; Empty
      // is substituted so the nested load still runs with no stored values.
      ImmutableSearchTree<string, object> InputPropertiesObject = __store.GetPropertyObject("InputProperties") as ImmutableSearchTree<string, object>;
      if (InputProperties != null)
      {
        // An existing nested object is loaded in place, keeping its identity for anything that
        // holds a reference to it.
        new AnalysisChannelProperties("InputProperties", InputPropertiesObject ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(InputProperties, __converter, __factory);
      }
      else
      {
        AnalysisChannelProperties __itemSubStore = new AnalysisChannelProperties("InputProperties", InputPropertiesObject ?? ImmutableSearchTree<string, object>.Empty);
        // With no existing object the factory builds one from the wrapped sub-store.
        SeriesListInputProperties __item = (SeriesListInputProperties)__factory.Create(typeof(SeriesListInputProperties), "InputProperties", __itemSubStore);
        // A null from the factory leaves InputProperties null, whereas ApplyTo falls back to a
        // plain new instance.
        if (__item != null)
        {
          __itemSubStore.LoadRecord(__item, __converter, __factory);
          // Loaded first, then attached, so the property only ever receives a filled object.
          InputProperties = __item;
        }
      }
      ImmutableSearchTree<string, object> FunctionPropertiesObject = __store.GetPropertyObject("FunctionProperties") as ImmutableSearchTree<string, object>;
      if (FunctionProperties != null)
      {
        // Same in-place or factory choice for FunctionProperties.
        new AnalysisChannelProperties("FunctionProperties", FunctionPropertiesObject ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(FunctionProperties, __converter, __factory);
      }
      else
      {
        AnalysisChannelProperties __itemSubStore = new AnalysisChannelProperties("FunctionProperties", FunctionPropertiesObject ?? ImmutableSearchTree<string, object>.Empty);
        SeriesListFunctionProperties __item = (SeriesListFunctionProperties)__factory.Create(typeof(SeriesListFunctionProperties), "FunctionProperties", __itemSubStore);
        if (__item != null)
        {
          __itemSubStore.LoadRecord(__item, __converter, __factory);
          FunctionProperties = __item;
        }
      }
      ImmutableSearchTree<string, object> UsedFunctionPropertiesObject = __store.GetPropertyObject("UsedFunctionProperties") as ImmutableSearchTree<string, object>;
      if (UsedFunctionProperties != null)
      {
        // UsedFunctionProperties reads its own key, not FunctionProperties' sub-tree.
        new AnalysisChannelProperties("UsedFunctionProperties", UsedFunctionPropertiesObject ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(UsedFunctionProperties, __converter, __factory);
      }
      else
      {
        AnalysisChannelProperties __itemSubStore = new AnalysisChannelProperties("UsedFunctionProperties", UsedFunctionPropertiesObject ?? ImmutableSearchTree<string, object>.Empty);
        SeriesListFunctionProperties __item = (SeriesListFunctionProperties)__factory.Create(typeof(SeriesListFunctionProperties), "UsedFunctionProperties", __itemSubStore);
        if (__item != null)
        {
          __itemSubStore.LoadRecord(__item, __converter, __factory);
          UsedFunctionProperties = __item;
        }
      }
      ImmutableSearchTree<string, object> SuppressedDiscontinuedSeriesPropertiesObject = __store.GetPropertyObject("SuppressedDiscontinuedSeriesProperties") as ImmutableSearchTree<string, object>;
      if (SuppressedDiscontinuedSeriesProperties != null)
      {
        // The generated property for SuppressedDiscontinuedSeriesProperties is loaded the same
        // way.
        new AnalysisChannelProperties("SuppressedDiscontinuedSeriesProperties", SuppressedDiscontinuedSeriesPropertiesObject ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(SuppressedDiscontinuedSeriesProperties, __converter, __factory);
      }
      else
      {
        AnalysisChannelProperties __itemSubStore = new AnalysisChannelProperties("SuppressedDiscontinuedSeriesProperties", SuppressedDiscontinuedSeriesPropertiesObject ?? ImmutableSearchTree<string, object>.Empty);
        SeriesListSuppressedDiscontinuedProperties __item = (SeriesListSuppressedDiscontinuedProperties)__factory.Create(typeof(SeriesListSuppressedDiscontinuedProperties), "SuppressedDiscontinuedSeriesProperties", __itemSubStore);
        if (__item != null)
        {
          __itemSubStore.LoadRecord(__item, __converter, __factory);
          SuppressedDiscontinuedSeriesProperties = __item;
        }
      }
      ImmutableSearchTree<string, object> SuppressedAlternativeSeriesPropertiesObject = __store.GetPropertyObject("SuppressedAlternativeSeriesProperties") as ImmutableSearchTree<string, object>;
      if (SuppressedAlternativeSeriesProperties != null)
      {
        new AnalysisChannelProperties("SuppressedAlternativeSeriesProperties", SuppressedAlternativeSeriesPropertiesObject ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(SuppressedAlternativeSeriesProperties, __converter, __factory);
      }
      else
      {
        AnalysisChannelProperties __itemSubStore = new AnalysisChannelProperties("SuppressedAlternativeSeriesProperties", SuppressedAlternativeSeriesPropertiesObject ?? ImmutableSearchTree<string, object>.Empty);
        // For the collection the factory is asked for the NestedItems type with the wrapped
        // sub-store.
        NestedItems<SeriesListSuppressedDiscontinuedSeriesChannelProperties> __item = (NestedItems<SeriesListSuppressedDiscontinuedSeriesChannelProperties>)__factory.Create(typeof(NestedItems<SeriesListSuppressedDiscontinuedSeriesChannelProperties>), "SuppressedAlternativeSeriesProperties", __itemSubStore);
        if (__item != null)
        {
          __itemSubStore.LoadRecord(__item, __converter, __factory);
          SuppressedAlternativeSeriesProperties = __item;
        }
      }
      ImmutableSearchTree<string, object> DocumentSeriesPropertiesObject = __store.GetPropertyObject("DocumentSeriesProperties") as ImmutableSearchTree<string, object>;
      if (DocumentSeriesProperties != null)
      {
        // Document and embedded series settings read separate keys.
        new AnalysisChannelProperties("DocumentSeriesProperties", DocumentSeriesPropertiesObject ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(DocumentSeriesProperties, __converter, __factory);
      }
      else
      {
        AnalysisChannelProperties __itemSubStore = new AnalysisChannelProperties("DocumentSeriesProperties", DocumentSeriesPropertiesObject ?? ImmutableSearchTree<string, object>.Empty);
        SeriesListEmbeddedSeriesProperties __item = (SeriesListEmbeddedSeriesProperties)__factory.Create(typeof(SeriesListEmbeddedSeriesProperties), "DocumentSeriesProperties", __itemSubStore);
        if (__item != null)
        {
          __itemSubStore.LoadRecord(__item, __converter, __factory);
          DocumentSeriesProperties = __item;
        }
      }
      ImmutableSearchTree<string, object> EmbeddedSeriesPropertiesObject = __store.GetPropertyObject("EmbeddedSeriesProperties") as ImmutableSearchTree<string, object>;
      if (EmbeddedSeriesProperties != null)
      {
        new AnalysisChannelProperties("EmbeddedSeriesProperties", EmbeddedSeriesPropertiesObject ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(EmbeddedSeriesProperties, __converter, __factory);
      }
      else
      {
        AnalysisChannelProperties __itemSubStore = new AnalysisChannelProperties("EmbeddedSeriesProperties", EmbeddedSeriesPropertiesObject ?? ImmutableSearchTree<string, object>.Empty);
        SeriesListEmbeddedSeriesProperties __item = (SeriesListEmbeddedSeriesProperties)__factory.Create(typeof(SeriesListEmbeddedSeriesProperties), "EmbeddedSeriesProperties", __itemSubStore);
        if (__item != null)
        {
          __itemSubStore.LoadRecord(__item, __converter, __factory);
          EmbeddedSeriesProperties = __item;
        }
      }
      ImmutableSearchTree<string, object> SeriesInfoSettingsObject = __store.GetPropertyObject("SeriesInfoSettings") as ImmutableSearchTree<string, object>;
      if (SeriesInfoSettings != null)
      {
        // SeriesInfoSettings and SeriesAltInfoSettings read separate keys.
        new AnalysisChannelProperties("SeriesInfoSettings", SeriesInfoSettingsObject ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(SeriesInfoSettings, __converter, __factory);
      }
      else
      {
        AnalysisChannelProperties __itemSubStore = new AnalysisChannelProperties("SeriesInfoSettings", SeriesInfoSettingsObject ?? ImmutableSearchTree<string, object>.Empty);
        SeriesInfoSettingsProperties __item = (SeriesInfoSettingsProperties)__factory.Create(typeof(SeriesInfoSettingsProperties), "SeriesInfoSettings", __itemSubStore);
        if (__item != null)
        {
          __itemSubStore.LoadRecord(__item, __converter, __factory);
          SeriesInfoSettings = __item;
        }
      }
      ImmutableSearchTree<string, object> SeriesAltInfoSettingsObject = __store.GetPropertyObject("SeriesAltInfoSettings") as ImmutableSearchTree<string, object>;
      if (SeriesAltInfoSettings != null)
      {
        new AnalysisChannelProperties("SeriesAltInfoSettings", SeriesAltInfoSettingsObject ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(SeriesAltInfoSettings, __converter, __factory);
      }
      else
      {
        AnalysisChannelProperties __itemSubStore = new AnalysisChannelProperties("SeriesAltInfoSettings", SeriesAltInfoSettingsObject ?? ImmutableSearchTree<string, object>.Empty);
        SeriesInfoSettingsProperties __item = (SeriesInfoSettingsProperties)__factory.Create(typeof(SeriesInfoSettingsProperties), "SeriesAltInfoSettings", __itemSubStore);
        if (__item != null)
        {
          __itemSubStore.LoadRecord(__item, __converter, __factory);
          SeriesAltInfoSettings = __item;
        }
      }
      ImmutableSearchTree<string, object> ListsObject = __store.GetPropertyObject("Lists") as ImmutableSearchTree<string, object>;
      if (Lists != null)
      {
        // List settings load in place when present.
        new AnalysisChannelProperties("Lists", ListsObject ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(Lists, __converter, __factory);
      }
      else
      {
        AnalysisChannelProperties __itemSubStore = new AnalysisChannelProperties("Lists", ListsObject ?? ImmutableSearchTree<string, object>.Empty);
        ListsProperties __item = (ListsProperties)__factory.Create(typeof(ListsProperties), "Lists", __itemSubStore);
        if (__item != null)
        {
          __itemSubStore.LoadRecord(__item, __converter, __factory);
          Lists = __item;
        }
      }
      ImmutableSearchTree<string, object> EmbeddedListsObject = __store.GetPropertyObject("EmbeddedLists") as ImmutableSearchTree<string, object>;
      // EmbeddedLists is get-only and created with the instance, so only the in-place branch
      // exists.
      if (EmbeddedLists != null)
      {
        // Last nested object; the source strings follow.
        new AnalysisChannelProperties("EmbeddedLists", EmbeddedListsObject ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(EmbeddedLists, __converter, __factory);
      }
      {
        // Source strings load after every value and nested object and have no IPropertyDefault
        // step: a missing entry sets the link to null.
        var SelectedMissingInputModeSourceObject = __store.GetPropertyObject("SelectedMissingInputModeSource");
        if (SelectedMissingInputModeSourceObject != null)
        {
          if (SelectedMissingInputModeSourceObject is string __Value)
          {
            SelectedMissingInputModeSource = __Value;
          }
          else
          {
            // A non-string stored object is converted to text.
            SelectedMissingInputModeSource = __converter.ChangeType<string>(SelectedMissingInputModeSourceObject);
          }
        }
        else
        {
          SelectedMissingInputModeSource = null;
        }
      }
      {
        // Same handling for VintageSource.
        var VintageSourceObject = __store.GetPropertyObject("VintageSource");
        if (VintageSourceObject != null)
        {
          if (VintageSourceObject is string __Value)
          {
            VintageSource = __Value;
          }
          else
          {
            VintageSource = __converter.ChangeType<string>(VintageSourceObject);
          }
        }
        else
        {
          VintageSource = null;
        }
      }
      {
        // Same handling for FrequencySource.
        var FrequencySourceObject = __store.GetPropertyObject("FrequencySource");
        if (FrequencySourceObject != null)
        {
          if (FrequencySourceObject is string __Value)
          {
            FrequencySource = __Value;
          }
          else
          {
            FrequencySource = __converter.ChangeType<string>(FrequencySourceObject);
          }
        }
        else
        {
          FrequencySource = null;
        }
      }
      {
        // Same handling for FrequencyModeSource.
        var FrequencyModeSourceObject = __store.GetPropertyObject("FrequencyModeSource");
        if (FrequencyModeSourceObject != null)
        {
          if (FrequencyModeSourceObject is string __Value)
          {
            FrequencyModeSource = __Value;
          }
          else
          {
            FrequencyModeSource = __converter.ChangeType<string>(FrequencyModeSourceObject);
          }
        }
        else
        {
          FrequencyModeSource = null;
        }
      }
      {
        // Same handling for DayMaskSource.
        var DayMaskSourceObject = __store.GetPropertyObject("DayMaskSource");
        if (DayMaskSourceObject != null)
        {
          if (DayMaskSourceObject is string __Value)
          {
            DayMaskSource = __Value;
          }
          else
          {
            DayMaskSource = __converter.ChangeType<string>(DayMaskSourceObject);
          }
        }
        else
        {
          DayMaskSource = null;
        }
      }
      {
        // Same handling for MergeModeSource.
        var MergeModeSourceObject = __store.GetPropertyObject("MergeModeSource");
        if (MergeModeSourceObject != null)
        {
          if (MergeModeSourceObject is string __Value)
          {
            MergeModeSource = __Value;
          }
          else
          {
            MergeModeSource = __converter.ChangeType<string>(MergeModeSourceObject);
          }
        }
        else
        {
          MergeModeSource = null;
        }
      }
      {
        // Same handling for EntityParameterSource.
        var EntityParameterSourceObject = __store.GetPropertyObject("EntityParameterSource");
        if (EntityParameterSourceObject != null)
        {
          if (EntityParameterSourceObject is string __Value)
          {
            EntityParameterSource = __Value;
          }
          else
          {
            EntityParameterSource = __converter.ChangeType<string>(EntityParameterSourceObject);
          }
        }
        else
        {
          EntityParameterSource = null;
        }
      }
      {
        // Same handling for CurrencySource.
        var CurrencySourceObject = __store.GetPropertyObject("CurrencySource");
        if (CurrencySourceObject != null)
        {
          if (CurrencySourceObject is string __Value)
          {
            CurrencySource = __Value;
          }
          else
          {
            CurrencySource = __converter.ChangeType<string>(CurrencySourceObject);
          }
        }
        else
        {
          CurrencySource = null;
        }
      }
      {
        // Same handling for DocumentNameSource.
        var DocumentNameSourceObject = __store.GetPropertyObject("DocumentNameSource");
        if (DocumentNameSourceObject != null)
        {
          if (DocumentNameSourceObject is string __Value)
          {
            DocumentNameSource = __Value;
          }
          else
          {
            DocumentNameSource = __converter.ChangeType<string>(DocumentNameSourceObject);
          }
        }
        else
        {
          DocumentNameSource = null;
        }
      }
      {
        // Same handling for StartDataRangeSource.
        var StartDataRangeSourceObject = __store.GetPropertyObject("StartDataRangeSource");
        if (StartDataRangeSourceObject != null)
        {
          if (StartDataRangeSourceObject is string __Value)
          {
            StartDataRangeSource = __Value;
          }
          else
          {
            StartDataRangeSource = __converter.ChangeType<string>(StartDataRangeSourceObject);
          }
        }
        else
        {
          StartDataRangeSource = null;
        }
      }
      {
        // Last source string; the completion signal follows, called only when this instance
        // implements IManuscriptPropertiesState.
        var EndDataRangeSourceObject = __store.GetPropertyObject("EndDataRangeSource");
        if (EndDataRangeSourceObject != null)
        {
          if (EndDataRangeSourceObject is string __Value)
          {
            EndDataRangeSource = __Value;
          }
          else
          {
            EndDataRangeSource = __converter.ChangeType<string>(EndDataRangeSourceObject);
          }
        }
        else
        {
          EndDataRangeSource = null;
        }
      }

      (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }

    /// <summary>
    /// Variable link for SelectedMissingInputMode; ApplyVariablesGenerated acts on it only when it
    /// starts with Variable and a backslash. Set through SetProperty, unlike the value properties,
    /// which use UpdateProperty.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "SelectedMissingInputMode" })]
    public string SelectedMissingInputModeSource
    {
      get => m_selectedMissingInputModeSource;
      set => SetProperty(ref m_selectedMissingInputModeSource, value);
    }

    /// <summary>
    /// Variable link for Vintage; cleared to null by ApplyVariablesGenerated when its variable is
    /// missing.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Vintage" })]
    public string VintageSource
    {
      get => m_vintageSource;
      set => SetProperty(ref m_vintageSource, value);
    }

    /// <summary>
    /// Variable link for Frequency.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Frequency" })]
    public string FrequencySource
    {
      get => m_frequencySource;
      set => SetProperty(ref m_frequencySource, value);
    }

    /// <summary>
    /// Variable link for FrequencyMode.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "FrequencyMode" })]
    public string FrequencyModeSource
    {
      get => m_frequencyModeSource;
      set => SetProperty(ref m_frequencyModeSource, value);
    }

    /// <summary>
    /// Variable link for DayMask.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "DayMask" })]
    public string DayMaskSource
    {
      get => m_dayMaskSource;
      set => SetProperty(ref m_dayMaskSource, value);
    }

    /// <summary>
    /// Variable link for MergeMode.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "MergeMode" })]
    public string MergeModeSource
    {
      get => m_mergeModeSource;
      set => SetProperty(ref m_mergeModeSource, value);
    }

    /// <summary>
    /// Variable link for EntityParameter.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "EntityParameter" })]
    public string EntityParameterSource
    {
      get => m_entityParameterSource;
      set => SetProperty(ref m_entityParameterSource, value);
    }

    /// <summary>
    /// Variable link for Currency.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Currency" })]
    public string CurrencySource
    {
      get => m_currencySource;
      set => SetProperty(ref m_currencySource, value);
    }

    /// <summary>
    /// Variable link for DocumentName.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "DocumentName" })]
    public string DocumentNameSource
    {
      get => m_documentNameSource;
      set => SetProperty(ref m_documentNameSource, value);
    }

    /// <summary>
    /// Variable link for StartDataRange.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "StartDataRange" })]
    public string StartDataRangeSource
    {
      get => m_startDataRangeSource;
      set => SetProperty(ref m_startDataRangeSource, value);
    }

    /// <summary>
    /// Variable link for EndDataRange, the last source resolved by ApplyVariablesGenerated.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "EndDataRange" })]
    public string EndDataRangeSource
    {
      get => m_endDataRangeSource;
      set => SetProperty(ref m_endDataRangeSource, value);
    }

    /// <summary>
    /// Starts at Daily, the same value the load fallback uses.
    /// </summary>
    private ZallaRen.Common.Entities.SeriesCalendarFrequency m_frequency = ZallaRen.Common.Entities.SeriesCalendarFrequency.Daily;

    /// <summary>
    /// No initializer, so it holds the enum's zero value until set or loaded.
    /// </summary>
    private FrequencyMode m_frequencyMode;

    /// <summary>
    /// Starts at MondayToFriday; a load with nothing stored replaces it with Weekdays.None.
    /// </summary>
    private ZallaRen.Common.Entities.Weekdays m_dayMask = Weekdays.MondayToFriday;

    /// <summary>
    /// No initializer; a load with nothing stored sets AvailableInAny.
    /// </summary>
    private ZallaRen.Common.Entities.SeriesCalendarMergeMode m_mergeMode;

    private string m_entityParameter;

    private string m_currency;

    /// <summary>
    /// Null until loaded or assigned; ApplyTo throws while it is null on a source whose filter
    /// admits it.
    /// </summary>
    private SeriesListInputProperties m_inputProperties;

    private SeriesListFunctionProperties m_functionProperties;

    private SeriesListFunctionProperties m_usedFunctionProperties;

    private string m_documentName;

    private SeriesListEmbeddedSeriesProperties m_embeddedSeriesProperties;

    private SeriesListEmbeddedSeriesProperties m_documentSeriesProperties;

    /// <summary>
    /// Starts as PointInTime.Empty; a load may replace it with the converted empty string or null.
    /// </summary>
    private ZallaRen.Common.Entities.PointInTime m_startDataRange = PointInTime.Empty;

    /// <summary>
    /// Same starting value as the range start.
    /// </summary>
    private ZallaRen.Common.Entities.PointInTime m_endDataRange = PointInTime.Empty;

    private ListsProperties m_lists;

    private string m_selectedMissingInputModeSource;

    private string m_vintageSource;

    /// <summary>
    /// Backs Vintage despite the different name; null until set.
    /// </summary>
    private DateTimeOffset? m_vintageTime;

    private string m_frequencySource;

    private string m_frequencyModeSource;

    private string m_dayMaskSource;

    private string m_mergeModeSource;

    private string m_entityParameterSource;

    private string m_currencySource;

    /// <summary>
    /// No initializer, so before a load it holds the enum's zero value; the load fallback is Error.
    /// </summary>
    private MissingInputMode m_selectedMissingInputMode;

    private string m_documentNameSource;

    private string m_startDataRangeSource;

    private string m_endDataRangeSource;
   }
}
