/*
 * Holds the settings of a scalar analysis: a grouping mode, a group size, a name, three flags and
 * four nested objects (operations, labels, groups, title components). Most plain values are paired
 * with a string naming a document variable they can be taken from. ApplyTo copies plain values,
 * then source strings, then nested objects onto another instance. ApplyVariablesGenerated,
 * registered in the static constructor, rewrites a property store by resolving each source string
 * against the document variables. LoadRecordFromStoreGenerated fills this object from such a
 * store, using defaults where values are missing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
#region << Custom imports >>
using ZallaRen.AnalyticsProperties.Analyses.Scalar;
#endregion

using ZallaRen.AnalyticsProperties.Analyses.Scalar;

namespace ZallaRen.AnalyticsProperties.Analyses.Scalar
{
  [ManuscriptGenerator]
  [CLSCompliant(false)]
  public class ScalarProperties: PropertyChangedBase, IGeneratedApplyProperties<ScalarProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
  {
    /// <summary>
    /// These three start at the C# defaults (false, 0 and the enum's zero value) until
    /// LoadRecordFromStoreGenerated assigns stored values or the attribute fallbacks.
    /// </summary>
    private bool m_useGroups;
    private int m_channelsPerGroup;
    private ScalarGroupOption m_channelGroupType;
    /// <summary>
    /// Each ...Source field holds the name of the document variable its paired property is read
    /// from. ApplyVariablesGenerated acts only on names that start with "Variable\".
    /// </summary>
    private string m_channelGroupTypeSource;
    private string m_useGroupsSource;
    private string m_showStrictSource;
    private string m_channelsPerGroupSource;
    private string m_scalarAnalysisNameSource;
    private string m_includeNewSeriesAutomaticallySource;
    /// <summary>
    /// Initialized to the same values that the attributes declare as Default.
    /// </summary>
    private bool m_includeNewSeriesAutomatically = true;
    private string m_scalarAnalysisName = "scalar";

    /// <summary>
    /// This Default is the same value LoadRecordFromStoreGenerated falls back to when the store has
    /// no value and no IPropertyDefault supplies one.
    /// </summary>
    [ManuscriptProperty("Kind of grouping to perform", Default = ScalarGroupOption.OneSeries)]
    public ScalarGroupOption ChannelGroupType
    {
      get
      {
        return m_channelGroupType;
      }
      set
      {
        UpdateProperty(ref m_channelGroupType, value);
      }
    }

    [ManuscriptProperty("Flag to turn on/off groups", Default = false, DirectsOtherProperties = true)]
    public bool UseGroups
    {
      get
      {
        return m_useGroups;
      }
      set
      {
        UpdateProperty(ref m_useGroups, value);
      }
    }

    /// <summary>
    /// As an auto-property it starts at false; loading assigns true when the store and
    /// IPropertyDefault give nothing.
    /// </summary>
    [ManuscriptProperty(Default = true)]
    public bool ShowStrict {get; set;}

    [ManuscriptProperty("Number of channels per group", Default = 2, DirectsOtherProperties = true)]
    public int ChannelsPerGroup
    {
      get
      {
        return m_channelsPerGroup;
      }
      set
      {
        UpdateProperty(ref m_channelsPerGroup, value);
      }
    }

    [ManuscriptProperty("Scalar analysis name", Default = "scalar")]
    public string ScalarAnalysisName
    {
      get
      {
        return m_scalarAnalysisName;
      }
      set
      {
        UpdateProperty(ref m_scalarAnalysisName, value);
      }
    }

    [ManuscriptProperty("Include new series automatically", Default = true)]
    public bool IncludeNewSeriesAutomatically
    {
      get
      {
        return m_includeNewSeriesAutomatically;
      }
      set
      {
        UpdateProperty(ref m_includeNewSeriesAutomatically, value);
      }
    }


    /// <summary>
    /// The four nested objects are get-only and created with the instance, so ApplyTo and
    /// LoadRecordFromStoreGenerated find them non-null and fill them in place.
    /// </summary>
    [ManuscriptNestedProperty]
    public ScalarOperations Operations { get; } = new ScalarOperations();

    [ManuscriptNestedProperty]
    public ScalarLabels LabelCollection { get; } = new ScalarLabels();

    [ManuscriptNestedProperty]
    public ScalarGroups GroupCollection { get; } = new ScalarGroups();

    [ManuscriptNestedProperty]
    public ScalarTitleComponents TitleComponents { get; } = new ScalarTitleComponents();

    /// <summary>
    /// VariableTargets names the property this source feeds. ApplyVariablesGenerated uses the same
    /// pairing through fixed store keys, ChannelGroupTypeSource to ChannelGroupType and likewise
    /// for the rest.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new []{"ChannelGroupType"})]
    public string ChannelGroupTypeSource
    {
      get => m_channelGroupTypeSource;
      set => SetProperty(ref m_channelGroupTypeSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new []{"UseGroups"})]
    public string UseGroupsSource
    {
      get => m_useGroupsSource;
      set => SetProperty(ref m_useGroupsSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new []{"ShowStrict"})]
    public string ShowStrictSource
    {
      get => m_showStrictSource;
      set => SetProperty(ref m_showStrictSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new []{"ChannelsPerGroup"})]
    public string ChannelsPerGroupSource
    {
      get => m_channelsPerGroupSource;
      set => SetProperty(ref m_channelsPerGroupSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new []{"ScalarAnalysisName"})]
    public string ScalarAnalysisNameSource
    {
      get => m_scalarAnalysisNameSource;
      set => SetProperty(ref m_scalarAnalysisNameSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new []{"IncludeNewSeriesAutomatically"})]
    public string IncludeNewSeriesAutomaticallySource
    {
      get => m_includeNewSeriesAutomaticallySource;
      set => SetProperty(ref m_includeNewSeriesAutomaticallySource, value);
    }

    /// <summary>
    /// Runs before the type is first used, so the store-level variable hook is registered before
    /// any instance is loaded.
    /// </summary>
    static ScalarProperties()
    {
      ManuscriptUtilities.RegisterApplyVariables<ScalarProperties>(ApplyVariablesGenerated);
    }

    /// <summary>
    /// A target of another type throws InvalidCastException at this cast; a null target reaches
    /// ApplyTo and raises ArgumentNullException.
    /// </summary>
    void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
    {
      this.ApplyTo((ScalarProperties)target, recordFactory, filter);
    }

    /// <summary>
    /// Each copy is gated by the filter, called with this instance and the property name. The same
    /// filter is handed down to the nested copies, so it also decides inside them.
    /// </summary>
    public virtual void ApplyTo(ScalarProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
    {
      if(target == null)
      {
        throw new ArgumentNullException(nameof(target));
      }
      // Example: a filter that returns false only for UseGroups copies every other value, and the
      // target keeps its own UseGroups.
      if(filter == null || filter(this, nameof(ChannelGroupType)))
      {
        target.ChannelGroupType = this.ChannelGroupType;
      }
      if(filter == null || filter(this, nameof(UseGroups)))
      {
        target.UseGroups = this.UseGroups;
      }
      if(filter == null || filter(this, nameof(ShowStrict)))
      {
        target.ShowStrict = this.ShowStrict;
      }
      if(filter == null || filter(this, nameof(ChannelsPerGroup)))
      {
        target.ChannelsPerGroup = this.ChannelsPerGroup;
      }
      if(filter == null || filter(this, nameof(ScalarAnalysisName)))
      {
        target.ScalarAnalysisName = this.ScalarAnalysisName;
      }
      if(filter == null || filter(this, nameof(IncludeNewSeriesAutomatically)))
      {
        target.IncludeNewSeriesAutomatically = this.IncludeNewSeriesAutomatically;
      }

      // Source strings are copied as they are; ApplyTo resolves no variable, so the target holds
      // the same binding name, not a looked-up value.
      if(filter == null || filter(this, nameof(ChannelGroupTypeSource)))
      {
        target.ChannelGroupTypeSource = this.ChannelGroupTypeSource;
      }
      if(filter == null || filter(this, nameof(UseGroupsSource)))
      {
        target.UseGroupsSource = this.UseGroupsSource;
      }
      if(filter == null || filter(this, nameof(ShowStrictSource)))
      {
        target.ShowStrictSource = this.ShowStrictSource;
      }
      if(filter == null || filter(this, nameof(ChannelsPerGroupSource)))
      {
        target.ChannelsPerGroupSource = this.ChannelsPerGroupSource;
      }
      if(filter == null || filter(this, nameof(ScalarAnalysisNameSource)))
      {
        target.ScalarAnalysisNameSource = this.ScalarAnalysisNameSource;
      }
      if(filter == null || filter(this, nameof(IncludeNewSeriesAutomaticallySource)))
      {
        target.IncludeNewSeriesAutomaticallySource = this.IncludeNewSeriesAutomaticallySource;
      }

      // Nested objects are filled through ManuscriptUtilities.ApplyProperties2 rather than
      // assigned, because the target properties have no setter.
      if(filter == null || filter(this, nameof(Operations)))
      {
        var sourceProperties_Operations = this.Operations;
        if(sourceProperties_Operations == null)
        {
          throw new ArgumentException("Nested property 'Operations' in source must not be null.");
        }
        var targetProperties_Operations = target.Operations;
        if (targetProperties_Operations == null)
        {
          throw new ArgumentException("Nested target property 'Operations' must not be null because it does not have a setter.");
        }
        ManuscriptUtilities.ApplyProperties2(sourceProperties_Operations, targetProperties_Operations, recordFactory, filter);
      }
      if(filter == null || filter(this, nameof(LabelCollection)))
      {
        var sourceProperties_LabelCollection = this.LabelCollection;
        if(sourceProperties_LabelCollection == null)
        {
          throw new ArgumentException("Nested property 'LabelCollection' in source must not be null.");
        }
        var targetProperties_LabelCollection = target.LabelCollection;
        if (targetProperties_LabelCollection == null)
        {
          throw new ArgumentException("Nested target property 'LabelCollection' must not be null because it does not have a setter.");
        }
        ManuscriptUtilities.ApplyProperties2(sourceProperties_LabelCollection, targetProperties_LabelCollection, recordFactory, filter);
      }
      // These ArgumentExceptions are only reached if a nested object is null, which the get-only
      // initializers of these non-virtual properties rule out.
      if(filter == null || filter(this, nameof(GroupCollection)))
      {
        var sourceProperties_GroupCollection = this.GroupCollection;
        if(sourceProperties_GroupCollection == null)
        {
          throw new ArgumentException("Nested property 'GroupCollection' in source must not be null.");
        }
        var targetProperties_GroupCollection = target.GroupCollection;
        if (targetProperties_GroupCollection == null)
        {
          throw new ArgumentException("Nested target property 'GroupCollection' must not be null because it does not have a setter.");
        }
        ManuscriptUtilities.ApplyProperties2(sourceProperties_GroupCollection, targetProperties_GroupCollection, recordFactory, filter);
      }
      if(filter == null || filter(this, nameof(TitleComponents)))
      {
        var sourceProperties_TitleComponents = this.TitleComponents;
        if(sourceProperties_TitleComponents == null)
        {
          throw new ArgumentException("Nested property 'TitleComponents' in source must not be null.");
        }
        var targetProperties_TitleComponents = target.TitleComponents;
        if (targetProperties_TitleComponents == null)
        {
          throw new ArgumentException("Nested target property 'TitleComponents' must not be null because it does not have a setter.");
        }
        ManuscriptUtilities.ApplyProperties2(sourceProperties_TitleComponents, targetProperties_TitleComponents, recordFactory, filter);
      }
      
    }


    /// <summary>
    /// Works on the property store, not on an instance. Nested stores are handled first, then each
    /// source and value pair. A nested key that TryGetNestedProperty does not find is skipped.
    /// </summary>
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
      ManuscriptPropertiesBase __nps_Operations;
      // The nested store is processed by its own type's variable hook and then written back under
      // the same key, so the parent store carries the substituted values.
      if (__store.TryGetNestedProperty("Operations", out __nps_Operations))
      {
        __nps_Operations.ApplyVariables(typeof(ScalarOperations), __variables, __converter);
        __store.StoreProperty("Operations", __nps_Operations.ManuscriptPropertyStore);
      }
      ManuscriptPropertiesBase __nps_LabelCollection;
      if (__store.TryGetNestedProperty("LabelCollection", out __nps_LabelCollection))
      {
        __nps_LabelCollection.ApplyVariables(typeof(ScalarLabels), __variables, __converter);
        __store.StoreProperty("LabelCollection", __nps_LabelCollection.ManuscriptPropertyStore);
      }
      ManuscriptPropertiesBase __nps_GroupCollection;
      if (__store.TryGetNestedProperty("GroupCollection", out __nps_GroupCollection))
      {
        __nps_GroupCollection.ApplyVariables(typeof(ScalarGroups), __variables, __converter);
        __store.StoreProperty("GroupCollection", __nps_GroupCollection.ManuscriptPropertyStore);
      }
      ManuscriptPropertiesBase __nps_TitleComponents;
      if (__store.TryGetNestedProperty("TitleComponents", out __nps_TitleComponents))
      {
        __nps_TitleComponents.ApplyVariables(typeof(ScalarTitleComponents), __variables, __converter);
        __store.StoreProperty("TitleComponents", __nps_TitleComponents.ManuscriptPropertyStore);
      }

      {
        // Only a source that starts with "Variable\" (ordinal, case-sensitive) is resolved; null
        // or any other string leaves both store keys untouched.
        var variable_ChannelGroupType = __store.GetProperty<string>("ChannelGroupTypeSource", null);
        
        if(variable_ChannelGroupType != null && variable_ChannelGroupType.StartsWith("Variable\\", StringComparison.Ordinal))
        {
          DocumentVariable documentVariable_ChannelGroupType;
          // The whole source string, prefix included, is the dictionary key. An unknown name
          // clears the source key and keeps whatever ChannelGroupType the store held.
          if (!__variables.TryGetValue(variable_ChannelGroupType, out documentVariable_ChannelGroupType))
          {
            __store.StoreProperty("ChannelGroupTypeSource", null);
          }
          else 
          {
            // A null field value stores nothing. A value not already of the enum type goes through
            // the converter before it is stored under the target key.
            var value_ChannelGroupType = documentVariable_ChannelGroupType.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.Scalar.ScalarGroupOption));
            if (value_ChannelGroupType != null)
            {
              if(!(value_ChannelGroupType is ZallaRen.AnalyticsProperties.Analyses.Scalar.ScalarGroupOption))
              {
                value_ChannelGroupType = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.Scalar.ScalarGroupOption), value_ChannelGroupType);
              }
              __store.StoreProperty("ChannelGroupType", value_ChannelGroupType);
            }
          }
        }
      }

      {
        var variable_UseGroups = __store.GetProperty<string>("UseGroupsSource", null);
        
        // Example: UseGroupsSource "Variable\Grouping" is in the dictionary, and its field yields
        // the string "true". That is not a bool, so it is passed to the converter with
        // typeof(bool), and the result is stored under UseGroups.
        if(variable_UseGroups != null && variable_UseGroups.StartsWith("Variable\\", StringComparison.Ordinal))
        {
          DocumentVariable documentVariable_UseGroups;
          if (!__variables.TryGetValue(variable_UseGroups, out documentVariable_UseGroups))
          {
            __store.StoreProperty("UseGroupsSource", null);
          }
          else 
          {
            var value_UseGroups = documentVariable_UseGroups.ValueFromField(typeof(System.Boolean));
            if (value_UseGroups != null)
            {
              if(!(value_UseGroups is System.Boolean))
              {
                value_UseGroups = __converter.ChangeType(typeof(System.Boolean), value_UseGroups);
              }
              __store.StoreProperty("UseGroups", value_UseGroups);
            }
          }
        }
      }

      {
        var variable_ShowStrict = __store.GetProperty<string>("ShowStrictSource", null);
        
        // Same steps as the blocks above, writing into the ShowStrict key and never into
        // ShowStrictSource unless the variable is unknown.
        if(variable_ShowStrict != null && variable_ShowStrict.StartsWith("Variable\\", StringComparison.Ordinal))
        {
          DocumentVariable documentVariable_ShowStrict;
          if (!__variables.TryGetValue(variable_ShowStrict, out documentVariable_ShowStrict))
          {
            __store.StoreProperty("ShowStrictSource", null);
          }
          else 
          {
            var value_ShowStrict = documentVariable_ShowStrict.ValueFromField(typeof(System.Boolean));
            if (value_ShowStrict != null)
            {
              if(!(value_ShowStrict is System.Boolean))
              {
                value_ShowStrict = __converter.ChangeType(typeof(System.Boolean), value_ShowStrict);
              }
              __store.StoreProperty("ShowStrict", value_ShowStrict);
            }
          }
        }
      }

      {
        var variable_ChannelsPerGroup = __store.GetProperty<string>("ChannelsPerGroupSource", null);
        
        if(variable_ChannelsPerGroup != null && variable_ChannelsPerGroup.StartsWith("Variable\\", StringComparison.Ordinal))
        {
          DocumentVariable documentVariable_ChannelsPerGroup;
          if (!__variables.TryGetValue(variable_ChannelsPerGroup, out documentVariable_ChannelsPerGroup))
          {
            __store.StoreProperty("ChannelsPerGroupSource", null);
          }
          else 
          {
            // The field is read as Int32. Any other non-null result, such as a long or a string,
            // is converted before it is stored under ChannelsPerGroup.
            var value_ChannelsPerGroup = documentVariable_ChannelsPerGroup.ValueFromField(typeof(System.Int32));
            if (value_ChannelsPerGroup != null)
            {
              if(!(value_ChannelsPerGroup is System.Int32))
              {
                value_ChannelsPerGroup = __converter.ChangeType(typeof(System.Int32), value_ChannelsPerGroup);
              }
              __store.StoreProperty("ChannelsPerGroup", value_ChannelsPerGroup);
            }
          }
        }
      }

      {
        var variable_ScalarAnalysisName = __store.GetProperty<string>("ScalarAnalysisNameSource", null);
        
        if(variable_ScalarAnalysisName != null && variable_ScalarAnalysisName.StartsWith("Variable\\", StringComparison.Ordinal))
        {
          DocumentVariable documentVariable_ScalarAnalysisName;
          if (!__variables.TryGetValue(variable_ScalarAnalysisName, out documentVariable_ScalarAnalysisName))
          {
            __store.StoreProperty("ScalarAnalysisNameSource", null);
          }
          else 
          {
            // For the name, the conversion branch only runs when the field yields a non-string
            // object.
            var value_ScalarAnalysisName = documentVariable_ScalarAnalysisName.ValueFromField(typeof(System.String));
            if (value_ScalarAnalysisName != null)
            {
              if(!(value_ScalarAnalysisName is System.String))
              {
                value_ScalarAnalysisName = __converter.ChangeType(typeof(System.String), value_ScalarAnalysisName);
              }
              __store.StoreProperty("ScalarAnalysisName", value_ScalarAnalysisName);
            }
          }
        }
      }

      {
        var variable_IncludeNewSeriesAutomatically = __store.GetProperty<string>("IncludeNewSeriesAutomaticallySource", null);
        
        if(variable_IncludeNewSeriesAutomatically != null && variable_IncludeNewSeriesAutomatically.StartsWith("Variable\\", StringComparison.Ordinal))
        {
          DocumentVariable documentVariable_IncludeNewSeriesAutomatically;
          if (!__variables.TryGetValue(variable_IncludeNewSeriesAutomatically, out documentVariable_IncludeNewSeriesAutomatically))
          {
            // Clearing the source means a later pass over this store reads null here and skips the
            // property.
            __store.StoreProperty("IncludeNewSeriesAutomaticallySource", null);
          }
          else 
          {
            var value_IncludeNewSeriesAutomatically = documentVariable_IncludeNewSeriesAutomatically.ValueFromField(typeof(System.Boolean));
            if (value_IncludeNewSeriesAutomatically != null)
            {
              if(!(value_IncludeNewSeriesAutomatically is System.Boolean))
              {
                value_IncludeNewSeriesAutomatically = __converter.ChangeType(typeof(System.Boolean), value_IncludeNewSeriesAutomatically);
              }
              __store.StoreProperty("IncludeNewSeriesAutomatically", value_IncludeNewSeriesAutomatically);
            }
          }
        }
      }

    }

    /// <summary>
    /// This interface entry only forwards, so a subclass changes loading by overriding
    /// LoadRecordFromStoreGenerated.
    /// </summary>
    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      LoadRecordFromStoreGenerated(__store, __converter, __factory);
    }

    /// <summary>
    /// Works in this order: plain values, then the nested objects, then source strings, then
    /// DoneSettingPropertiesFromSet if this object implements IManuscriptPropertiesState. Each
    /// plain value takes the stored value, else an IPropertyDefault default, else a fixed fallback.
    /// </summary>
    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      {
        var __propertyValue = __store.GetPropertyObject("ChannelGroupType");
        // A stored value of the exact type is cast; anything else goes through the converter.
        if (__propertyValue != null)
        {
          if (__propertyValue is ZallaRen.AnalyticsProperties.Analyses.Scalar.ScalarGroupOption)
          {
            var __convertedValue_ChannelGroupType = (ZallaRen.AnalyticsProperties.Analyses.Scalar.ScalarGroupOption)__propertyValue;
            this.ChannelGroupType = __convertedValue_ChannelGroupType;
          }
          else
          {
            this.ChannelGroupType = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.Scalar.ScalarGroupOption>(__propertyValue);
          }
        }
        else if (this is IPropertyDefault propertyWithDefault && propertyWithDefault.HasDefaultValue("ChannelGroupType"))
        {
          // Reached only when the store has no value and this instance implements IPropertyDefault
          // with a default for the name. A null default leaves ChannelGroupType as it was.
          var __defaultValue = propertyWithDefault.GetDefaultValue("ChannelGroupType");
          if (__defaultValue is ZallaRen.AnalyticsProperties.Analyses.Scalar.ScalarGroupOption)
          {
            var __convertedValue_ChannelGroupType = (ZallaRen.AnalyticsProperties.Analyses.Scalar.ScalarGroupOption)__defaultValue;
            this.ChannelGroupType = __convertedValue_ChannelGroupType;
          }
          else if (__defaultValue != null)
          {
            this.ChannelGroupType = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.Scalar.ScalarGroupOption>(__defaultValue);
          }
        }
        else
        {
          // The last fallback, the same value as the attribute's Default.
          this.ChannelGroupType = ScalarGroupOption.OneSeries;
        }
      }

      {
        var __propertyValue = __store.GetPropertyObject("UseGroups");
        if (__propertyValue != null)
        {
          if (__propertyValue is System.Boolean)
          {
            var __convertedValue_UseGroups = (System.Boolean)__propertyValue;
            this.UseGroups = __convertedValue_UseGroups;
          }
          else
          {
            this.UseGroups = __converter.ChangeType<System.Boolean>(__propertyValue);
          }
        }
        else if (this is IPropertyDefault propertyWithDefault && propertyWithDefault.HasDefaultValue("UseGroups"))
        {
          var __defaultValue = propertyWithDefault.GetDefaultValue("UseGroups");
          if (__defaultValue is System.Boolean)
          {
            var __convertedValue_UseGroups = (System.Boolean)__defaultValue;
            this.UseGroups = __convertedValue_UseGroups;
          }
          else if (__defaultValue != null)
          {
            this.UseGroups = __converter.ChangeType<System.Boolean>(__defaultValue);
          }
        }
        else
        {
          // With an empty store and no IPropertyDefault, UseGroups becomes false here.
          this.UseGroups = false;
        }
      }

      {
        var __propertyValue = __store.GetPropertyObject("ShowStrict");
        if (__propertyValue != null)
        {
          if (__propertyValue is System.Boolean)
          {
            var __convertedValue_ShowStrict = (System.Boolean)__propertyValue;
            this.ShowStrict = __convertedValue_ShowStrict;
          }
          else
          {
            this.ShowStrict = __converter.ChangeType<System.Boolean>(__propertyValue);
          }
        }
        else if (this is IPropertyDefault propertyWithDefault && propertyWithDefault.HasDefaultValue("ShowStrict"))
        {
          var __defaultValue = propertyWithDefault.GetDefaultValue("ShowStrict");
          if (__defaultValue is System.Boolean)
          {
            var __convertedValue_ShowStrict = (System.Boolean)__defaultValue;
            this.ShowStrict = __convertedValue_ShowStrict;
          }
          else if (__defaultValue != null)
          {
            this.ShowStrict = __converter.ChangeType<System.Boolean>(__defaultValue);
          }
        }
        else
        {
          // ShowStrict gets true here, although the auto-property starts at false.
          this.ShowStrict = true;
        }
      }

      {
        var __propertyValue = __store.GetPropertyObject("ChannelsPerGroup");
        if (__propertyValue != null)
        {
          if (__propertyValue is System.Int32)
          {
            var __convertedValue_ChannelsPerGroup = (System.Int32)__propertyValue;
            this.ChannelsPerGroup = __convertedValue_ChannelsPerGroup;
          }
          else
          {
            this.ChannelsPerGroup = __converter.ChangeType<System.Int32>(__propertyValue);
          }
        }
        else if (this is IPropertyDefault propertyWithDefault && propertyWithDefault.HasDefaultValue("ChannelsPerGroup"))
        {
          var __defaultValue = propertyWithDefault.GetDefaultValue("ChannelsPerGroup");
          if (__defaultValue is System.Int32)
          {
            var __convertedValue_ChannelsPerGroup = (System.Int32)__defaultValue;
            this.ChannelsPerGroup = __convertedValue_ChannelsPerGroup;
          }
          else if (__defaultValue != null)
          {
            this.ChannelsPerGroup = __converter.ChangeType<System.Int32>(__defaultValue);
          }
        }
        else
        {
          // Example: an empty store with no IPropertyDefault gives ChannelsPerGroup 2, not the
          // field's initial 0.
          this.ChannelsPerGroup = 2;
        }
      }

      {
        var __propertyValue = __store.GetPropertyObject("ScalarAnalysisName");
        if (__propertyValue != null)
        {
          if (__propertyValue is System.String)
          {
            var __convertedValue_ScalarAnalysisName = (System.String)__propertyValue;
            this.ScalarAnalysisName = __convertedValue_ScalarAnalysisName;
          }
          else
          {
            this.ScalarAnalysisName = __converter.ChangeType<System.String>(__propertyValue);
          }
        }
        else if (this is IPropertyDefault propertyWithDefault && propertyWithDefault.HasDefaultValue("ScalarAnalysisName"))
        {
          var __defaultValue = propertyWithDefault.GetDefaultValue("ScalarAnalysisName");
          if (__defaultValue is System.String)
          {
            var __convertedValue_ScalarAnalysisName = (System.String)__defaultValue;
            this.ScalarAnalysisName = __convertedValue_ScalarAnalysisName;
          }
          else if (__defaultValue != null)
          {
            this.ScalarAnalysisName = __converter.ChangeType<System.String>(__defaultValue);
          }
          else
          {
            // Unlike the value-type properties above, a null default is assigned here and sets the
            // name to null.
            this.ScalarAnalysisName = null;
          }
        }
        else
        {
          // With no stored value and no default source, the name returns to "scalar", the field's
          // initial value.
          this.ScalarAnalysisName = "scalar";
        }
      }

      {
        var __propertyValue = __store.GetPropertyObject("IncludeNewSeriesAutomatically");
        if (__propertyValue != null)
        {
          if (__propertyValue is System.Boolean)
          {
            var __convertedValue_IncludeNewSeriesAutomatically = (System.Boolean)__propertyValue;
            this.IncludeNewSeriesAutomatically = __convertedValue_IncludeNewSeriesAutomatically;
          }
          else
          {
            this.IncludeNewSeriesAutomatically = __converter.ChangeType<System.Boolean>(__propertyValue);
          }
        }
        else if (this is IPropertyDefault propertyWithDefault && propertyWithDefault.HasDefaultValue("IncludeNewSeriesAutomatically"))
        {
          var __defaultValue = propertyWithDefault.GetDefaultValue("IncludeNewSeriesAutomatically");
          if (__defaultValue is System.Boolean)
          {
            var __convertedValue_IncludeNewSeriesAutomatically = (System.Boolean)__defaultValue;
            this.IncludeNewSeriesAutomatically = __convertedValue_IncludeNewSeriesAutomatically;
          }
          else if (__defaultValue != null)
          {
            this.IncludeNewSeriesAutomatically = __converter.ChangeType<System.Boolean>(__defaultValue);
          }
        }
        else
        {
          // The last fallback matches the field initializer, so loading an empty store gives the
          // same flag a new instance has.
          this.IncludeNewSeriesAutomatically = true;
        }
      }
      
      
      // The as-cast gives null when the key is absent or holds another type. Empty is then used,
      // so the nested load still runs, against an empty tree.
      var channelStore_Operations = __store.GetPropertyObject("Operations") as ImmutableSearchTree<string, object>;
      var set_Operations = this.Operations;
      if (set_Operations != null)
      {
        // The nested object is wrapped with its property name and its subtree, and loaded in place
        // through that wrapper.
        var nestedChannel_Operations = new AnalysisChannelProperties("Operations", channelStore_Operations ?? ImmutableSearchTree<string, object>.Empty);
        nestedChannel_Operations.LoadRecord(set_Operations, __converter, __factory);
      }
      

      var channelStore_LabelCollection = __store.GetPropertyObject("LabelCollection") as ImmutableSearchTree<string, object>;
      var set_LabelCollection = this.LabelCollection;
      if (set_LabelCollection != null)
      {
        var nestedChannel_LabelCollection = new AnalysisChannelProperties("LabelCollection", channelStore_LabelCollection ?? ImmutableSearchTree<string, object>.Empty);
        nestedChannel_LabelCollection.LoadRecord(set_LabelCollection, __converter, __factory);
      }
      

      // GroupCollection loads the same way; the four nested loads share the converter and factory
      // passed in.
      var channelStore_GroupCollection = __store.GetPropertyObject("GroupCollection") as ImmutableSearchTree<string, object>;
      var set_GroupCollection = this.GroupCollection;
      if (set_GroupCollection != null)
      {
        var nestedChannel_GroupCollection = new AnalysisChannelProperties("GroupCollection", channelStore_GroupCollection ?? ImmutableSearchTree<string, object>.Empty);
        nestedChannel_GroupCollection.LoadRecord(set_GroupCollection, __converter, __factory);
      }
      

      var channelStore_TitleComponents = __store.GetPropertyObject("TitleComponents") as ImmutableSearchTree<string, object>;
      var set_TitleComponents = this.TitleComponents;
      if (set_TitleComponents != null)
      {
        var nestedChannel_TitleComponents = new AnalysisChannelProperties("TitleComponents", channelStore_TitleComponents ?? ImmutableSearchTree<string, object>.Empty);
        nestedChannel_TitleComponents.LoadRecord(set_TitleComponents, __converter, __factory);
      }
      

      {
        // Sources load after values, so reading them has no effect on the values set above. A
        // missing key sets the source to null, which drops any earlier binding.
        var __propertyValue = __store.GetPropertyObject("ChannelGroupTypeSource");
        if (__propertyValue != null)
        {
          {
            // A stored string is taken as is; any other object is converted to a string.
            if (__propertyValue is string variableName)
            {
              this.ChannelGroupTypeSource = variableName;
            }
            else
            {
              this.ChannelGroupTypeSource = __converter.ChangeType<string>(__propertyValue);
            }
          }
        }
        else
        {
          this.ChannelGroupTypeSource = null;
        }
      }

      {
        var __propertyValue = __store.GetPropertyObject("UseGroupsSource");
        if (__propertyValue != null)
        {
          {
            if (__propertyValue is string variableName)
            {
              this.UseGroupsSource = variableName;
            }
            else
            {
              this.UseGroupsSource = __converter.ChangeType<string>(__propertyValue);
            }
          }
        }
        else
        {
          this.UseGroupsSource = null;
        }
      }

      {
        var __propertyValue = __store.GetPropertyObject("ShowStrictSource");
        if (__propertyValue != null)
        {
          {
            if (__propertyValue is string variableName)
            {
              this.ShowStrictSource = variableName;
            }
            else
            {
              this.ShowStrictSource = __converter.ChangeType<string>(__propertyValue);
            }
          }
        }
        else
        {
          this.ShowStrictSource = null;
        }
      }

      {
        var __propertyValue = __store.GetPropertyObject("ChannelsPerGroupSource");
        if (__propertyValue != null)
        {
          {
            if (__propertyValue is string variableName)
            {
              this.ChannelsPerGroupSource = variableName;
            }
            else
            {
              this.ChannelsPerGroupSource = __converter.ChangeType<string>(__propertyValue);
            }
          }
        }
        else
        {
          // A ChannelsPerGroupSource with no store entry is cleared like the others.
          this.ChannelsPerGroupSource = null;
        }
      }

      {
        var __propertyValue = __store.GetPropertyObject("ScalarAnalysisNameSource");
        if (__propertyValue != null)
        {
          {
            if (__propertyValue is string variableName)
            {
              this.ScalarAnalysisNameSource = variableName;
            }
            else
            {
              this.ScalarAnalysisNameSource = __converter.ChangeType<string>(__propertyValue);
            }
          }
        }
        else
        {
          this.ScalarAnalysisNameSource = null;
        }
      }

      {
        var __propertyValue = __store.GetPropertyObject("IncludeNewSeriesAutomaticallySource");
        if (__propertyValue != null)
        {
          {
            if (__propertyValue is string variableName)
            {
              this.IncludeNewSeriesAutomaticallySource = variableName;
            }
            else
            {
              this.IncludeNewSeriesAutomaticallySource = __converter.ChangeType<string>(__propertyValue);
            }
          }
        }
        else
        {
          // This is the last source; the state notification after it runs once every value, nested
          // object and source is set.
          this.IncludeNewSeriesAutomaticallySource = null;
        }
      }

      (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
  }
}
