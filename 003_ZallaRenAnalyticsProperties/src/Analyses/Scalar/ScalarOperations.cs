/*
 * Keeps an observable list of ScalarOperation items in step with the per-channel entries of a
 * manuscript property store. ApplyTo copies the list into another instance through
 * ManuscriptUtilities.ForEach. The static constructor registers ApplyVariablesGenerated so that
 * variable substitution runs over every channel. LoadRecordFromStoreGenerated reconciles the list
 * against the store's channels by ChannelId. The list is get-only and created once, so every path
 * changes that same collection in place.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Collections.Immutable;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
#region << Custom imports >>
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;
#endregion

using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;

namespace ZallaRen.AnalyticsProperties.Analyses.Scalar
{
  public class ScalarOperations: PropertyChangedBase, IGeneratedApplyProperties<ScalarOperations>, IGeneratedApplyProperties, IGeneratedLoadRecord
  {
    [ManuscriptChannelsProperty]
    public ObservableCollection<ScalarOperation> Operations { get; } = new ObservableCollection<ScalarOperation>();

    /// <summary>
    /// Runs before the type is first used, so the variable hook is registered before any instance
    /// exists.
    /// </summary>
    static ScalarOperations()
    {
      ManuscriptUtilities.RegisterApplyVariables<ScalarOperations>(ApplyVariablesGenerated);
    }

    /// <summary>
    /// A target of another type throws InvalidCastException at this cast; a null target passes the
    /// cast and is then rejected by ApplyTo.
    /// </summary>
    void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
    {
      this.ApplyTo((ScalarOperations)target, recordFactory, filter);
    }

    public virtual void ApplyTo(ScalarOperations target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
    {
      if(target == null)
      {
        throw new ArgumentNullException(nameof(target));
      }
      // A null filter copies the list. Otherwise the filter is asked with this source and the
      // property name, and false leaves the target list as it is.
      if(filter == null || filter(this, nameof(Operations)))
      {
        var sourceList_Operations = this.Operations;
        var targetList_Operations = target.Operations;
        if(sourceList_Operations == null)
        {
          throw new ArgumentException("Channel source list 'Operations' must not be null.");
        }
        if(targetList_Operations == null)
        {
          throw new ArgumentException("Channel target list 'Operations' must not be null.");
        }
        ManuscriptUtilities.ForEach(sourceList_Operations, targetList_Operations, recordFactory, filter);
      }
    }


    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
      // Each channel's substituted values are written back with StoreChannelProperties right after
      // ApplyVariables, one channel at a time.
      foreach (var channelStore in __store.Channels)
      {
        channelStore.ApplyVariables(typeof(ScalarOperation), __variables, __converter);
        __store.StoreChannelProperties(channelStore);
      }
    }

    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      LoadRecordFromStoreGenerated(__store, __converter, __factory);
    }

    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      var sourceList_Operations = this.Operations;
      if(sourceList_Operations != null)
      {
        // Items with a null ChannelId stay out of the map, so the loops below never reload or
        // remove them. With duplicate ids the later item takes the slot.
        var idToOperationsMap_Operations = new Dictionary<string, ScalarOperation>();
        foreach (var item_Operations in sourceList_Operations)
        {
          string channelId = item_Operations.ChannelId;
          if (channelId != null)
            idToOperationsMap_Operations[channelId] = item_Operations;
        }
        
        foreach (var channel_Operations in __store.Channels)
        {
          var channelId = channel_Operations.Id;
          ScalarOperation sourceItem;
          // Example: the list holds A and B, and the store has channels B and C. B is reloaded in
          // place and dropped from the map, C is created and added, and A stays in the map and is
          // removed below.
          if(idToOperationsMap_Operations.TryGetValue(channelId, out sourceItem))
          {
            channel_Operations.LoadRecord(sourceItem, __converter, __factory);
            idToOperationsMap_Operations.Remove(channelId);
          }
          else
          {
            var item = (ScalarOperation)__factory.Create(typeof(ScalarOperation), channelId, channel_Operations);
            if(item != null)
            {
              channel_Operations.LoadRecord(item, __converter, __factory);
              // Assigned after LoadRecord, so the item ends up with the channel's Id whatever the
              // load wrote.
              item.ChannelId = channelId;
              if(__factory.ShouldAdd == null || __factory.ShouldAdd(channelId, item))
              {
                sourceList_Operations.Add(item);
              }
            }
          }
        }
        
        // Items still in the map had no channel in the store, and ShouldDelete may veto each
        // removal.
        foreach (var unmatchedItem_Operations in idToOperationsMap_Operations.Values)
        {
          if(__factory.ShouldDelete == null || __factory.ShouldDelete(unmatchedItem_Operations))
          {
            sourceList_Operations.Remove(unmatchedItem_Operations);
          }
        }
      }

      (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }
  }
}
