using System;
using System.Collections.Generic;
using ZallaRen.Common;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ZallaRen.AnalyticsProperties;
using System.Text.Json;
#nullable enable
#pragma warning disable 1591

namespace ZallaRen.AnalyticsProperties.Analyses.FrequencyConversion
{
  public class FrequencyConversionTimeRanges : PropertyChangedBase, IEquatable<FrequencyConversionTimeRanges>, IGeneratedApplyProperties<FrequencyConversionTimeRanges>, IGeneratedApplyProperties, IGeneratedLoadRecord
  {
    [ManuscriptChannelsProperty]
    public ObservableCollection<FrequencyConversionTimeRangeDefinition> TimeRanges { get; } = new ObservableCollection<FrequencyConversionTimeRangeDefinition>();
    public override bool Equals(object obj) => Equals(obj as FrequencyConversionTimeRanges);
    public bool Equals(FrequencyConversionTimeRanges? other)
    {
      if (other is null)
      {
        return false;
      }

      if (ReferenceEquals(TimeRanges, other.TimeRanges)) return true;
      if (TimeRanges.Count != other.TimeRanges.Count) return false;
      for (var __i0 = 0; __i0 < TimeRanges.Count; __i0++)
      {
        if (!TimeRanges[__i0].Equals(other.TimeRanges[__i0])) return false;
      }

      return true;
    }

    public override int GetHashCode() => TimeRanges.Aggregate(17, (__h, __r) => unchecked(__h * 31 + (__r?.GetHashCode() ?? 0)));
    static FrequencyConversionTimeRanges()
    {
      ManuscriptUtilities.RegisterApplyVariables<FrequencyConversionTimeRanges>(ApplyVariablesGenerated);
    }

    void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool>? filter) => ApplyTo((FrequencyConversionTimeRanges)target, recordFactory, filter);
    public virtual void ApplyTo(FrequencyConversionTimeRanges target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
    {
      if (target == null)
      {
        throw new ArgumentNullException(nameof(target));
      }

      if (filter == null || filter(this, nameof(TimeRanges)))
      {
        var __sourceCollection0 = TimeRanges as IList<FrequencyConversionTimeRangeDefinition> ?? throw new ArgumentException("Channel source list 'TimeRanges' must not be null.");
        var __targetCollection0 = target.TimeRanges as IList<FrequencyConversionTimeRangeDefinition> ?? throw new ArgumentException("Channel target list 'TimeRanges' must not be null.");
        ManuscriptUtilities.ForEach(__sourceCollection0, __targetCollection0, recordFactory, filter);
      }
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
    {
      foreach (var __channel in __store.Channels)
      {
        __channel.ApplyVariables(typeof(FrequencyConversionTimeRangeDefinition), __variables, __converter);
        __store.StoreChannelProperties(__channel);
      }
    }

    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory) => LoadRecordFromStoreGenerated(__store, __converter, __factory);
    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
    {
      var __sourceCollection0 = TimeRanges ?? null;
      if (__sourceCollection0 != null)
      {
        var __dictionary0 = new Dictionary<string, FrequencyConversionTimeRangeDefinition>();
        foreach (var __item in __sourceCollection0)
        {
          var __id = __item.ChannelId;
          if (__id != null)
          {
            __dictionary0[__id] = __item;
          }
        }

        foreach (var __channel in __store.Channels)
        {
          var __channelId = __channel.Id;
          if (__dictionary0.TryGetValue(__channelId, out var __record))
          {
            __channel.LoadRecord(__record, __converter, __factory);
            __dictionary0.Remove(__channelId);
          }
          else
          {
            var __newRecord = (FrequencyConversionTimeRangeDefinition?)__factory.Create(typeof(FrequencyConversionTimeRangeDefinition), __channelId, __channel);
            if (__newRecord != null)
            {
              __channel.LoadRecord(__newRecord, __converter, __factory);
              __newRecord.ChannelId = __channelId;
              if (__factory.ShouldAdd == null || __factory.ShouldAdd(__channelId, __newRecord))
              {
                __sourceCollection0.Add(__newRecord);
              }
            }
          }
        }

        foreach (var __record in __dictionary0.Values)
        {
          if (__factory.ShouldDelete == null || __factory.ShouldDelete(__record))
          {
            __sourceCollection0.Remove(__record);
          }
        }
      }

      (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
  }
}
#pragma warning restore 1591
