/*
 * Keeps the title component list in step with a property store's channels. Loading matches
 * existing components to channels by ChannelId and reloads the matches. It creates components for
 * new channels through the record factory and removes components whose channel is gone. The
 * factory's ShouldAdd and ShouldDelete hooks can veto each addition or removal. ApplyTo copies the
 * list to another instance, and the variables hook applies document variables to each stored
 * channel.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
#nullable enable
namespace ZallaRen.AnalyticsProperties.Analyses.Scalar;
public partial class ScalarTitleComponents : PropertyChangedBase, IGeneratedApplyProperties<ScalarTitleComponents>, IGeneratedApplyProperties, IGeneratedLoadRecord
{
  static ScalarTitleComponents()
  {
    ManuscriptUtilities.RegisterApplyVariables<ScalarTitleComponents>(ApplyVariablesGenerated);
  }
  void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool>? filter)
  {
    ApplyTo((ScalarTitleComponents)target, recordFactory, filter);
  }
  public virtual void ApplyTo(ScalarTitleComponents target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
  {
    if (target is null)
    {
      throw new ArgumentNullException(nameof(target));
    }
    if (filter is null || filter(this, nameof(TitleComponents)))
    {
      var sourceList = TitleComponents;
      var targetList = target.TitleComponents;
      if (sourceList is null)
      {
        throw new ArgumentException("Channel source list 'TitleComponents' must not be null.");
      }
      if (targetList is null)
      {
        throw new ArgumentException("Channel target list 'TitleComponents' must not be null.");
      }
      // Pairing and copying the individual components is left to ManuscriptUtilities.ForEach,
      // which receives the same filter.
      ManuscriptUtilities.ForEach<ScalarTitleComponent>(sourceList, targetList, recordFactory, filter);
    }
  }
  private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
  {
    foreach (var item in __store.Channels)
    {
      item.ApplyVariables(typeof(ScalarTitleComponent), __variables, __converter);
      // The channel's properties are written back into the store after the variables are applied
      // to it.
      __store.StoreChannelProperties(item);
    }
  }
  void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
  {
    LoadRecordFromStoreGenerated(__store, __converter, __factory);
  }
  /// <summary>
  /// Populate the properties from storage.
  /// </summary>
  protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
  {
    var sourceList = TitleComponents;
    if (sourceList is not null)
    {
      // Components without a ChannelId never enter this map, so the load neither updates nor
      // removes them. If two components share an id, the later one wins and the earlier one is
      // left alone.
      var sourceDictionary = new Dictionary<string, ScalarTitleComponent>();
      foreach (var item in sourceList)
      {
        if (item.ChannelId is { } channelId)
        {
          sourceDictionary[channelId] = item;
        }
      }
      foreach (var channel in __store.Channels)
      {
        var channelId = channel.Id;
        if (sourceDictionary.TryGetValue(channelId, out var target))
        {
          channel.LoadRecord<ScalarTitleComponent>(target, __converter, __factory);
          // Removing the match marks it as kept, so the final pass does not delete it.
          sourceDictionary.Remove(channelId);
        }
        else
        {
          var record = (ScalarTitleComponent)__factory.Create(typeof(ScalarTitleComponent), channelId, channel);
          if (record is not null)
          {
            channel.LoadRecord<ScalarTitleComponent>(record, __converter, __factory);
            // The id is set after loading, so the record ends up carrying the store channel's id
            // whatever id it was created with.
            record.ChannelId = channelId;
            if (__factory.ShouldAdd is null || __factory.ShouldAdd(channelId, record))
            {
              sourceList.Add(record);
            }
          }
        }
      }
      // Example: list items A and B, store channels B and C. B is reloaded, C is created and
      // appended, and A is left here and is removed unless ShouldDelete refuses.
      foreach (var extraItem in sourceDictionary.Values)
      {
        if (__factory.ShouldDelete is null || __factory.ShouldDelete(extraItem))
        {
          sourceList.Remove(extraItem);
        }
      }
    }
    ((object)this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
  }
}
// ScalarTitleComponents
