/*
 * A single title component that belongs to one store channel, identified by its ChannelId. Its two
 * settings can be copied onto another instance through ApplyTo, and a filter can limit which
 * properties are copied. They can also be reloaded from a property store, where missing values
 * reset to null and false and values of another type go through the converter. The static
 * constructor registers the variables hook with ManuscriptUtilities once for the type.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
#nullable enable
namespace ZallaRen.AnalyticsProperties.Analyses.Scalar;
public sealed partial class ScalarTitleComponent : ChannelIdPropertiesBase, IGeneratedApplyProperties<ScalarTitleComponent>, IGeneratedApplyProperties, IGeneratedLoadRecord
{
  public ScalarTitleComponent()
  {
    // Each new instance gets its own channel id, which ScalarTitleComponents later uses to pair
    // instances with store channels.
    ChannelId = Manuscript.CreateChannelId();
  }
  [ManuscriptProperty("The id of the title component attribute")]
  public string? Id
  {
    get => m_id;
    set => this.UpdateProperty<string?>(ref m_id, value, nameof(Id));
  }
  [ManuscriptProperty("Represents using channel description of list items", Default = false)]
  public bool IsChannelDescription
  {
    get => m_isChannelDescription;
    set => this.UpdateProperty<bool>(ref m_isChannelDescription, value, nameof(IsChannelDescription));
  }
  static ScalarTitleComponent()
  {
    ManuscriptUtilities.RegisterApplyVariables<ScalarTitleComponent>(ApplyVariablesGenerated);
  }
  void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool>? filter)
  {
    ApplyTo((ScalarTitleComponent)target, recordFactory, filter);
  }
  public void ApplyTo(ScalarTitleComponent target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
  {
    if (target is null)
    {
      throw new ArgumentNullException(nameof(target));
    }
    // A null filter copies every property. Otherwise the filter is asked with this source object
    // and the property name, and a false answer leaves that target property unchanged.
    if (filter is null || filter(this, nameof(Id)))
    {
      target.Id = Id;
    }
    if (filter is null || filter(this, nameof(IsChannelDescription)))
    {
      target.IsChannelDescription = IsChannelDescription;
    }
  }
  private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
  {
  }
  void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
  {
    LoadRecordFromStoreGenerated(__store, __converter, __factory);
  }
  private void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
  {
    if (__store.GetPropertyObject(nameof(Id)) is { } value)
    {
      if (value is string typedValue)
      {
        Id = typedValue;
      }
      else
      {
        // A value stored under another type, such as a bool kept as a string, is passed to the
        // converter instead of being cast.
        Id = ConverterExtensions.ChangeType<string>(__converter, value);
      }
    }
    else{
      Id = null;
    }
    if (__store.GetPropertyObject(nameof(IsChannelDescription)) is { } value2)
    {
      if (value2 is bool typedValue2)
      {
        IsChannelDescription = typedValue2;
      }
      else
      {
        IsChannelDescription = ConverterExtensions.ChangeType<bool>(__converter, value2);
      }
    }
    else{
      // A missing entry resets the flag to false, the same value the attribute gives as its
      // default.
      IsChannelDescription = false;
    }
  }
}
// ScalarTitleComponent
