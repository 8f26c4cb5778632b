/*
 * Keeps the Dates collection of yield curve date definitions in step with a property store in
 * which each channel holds one definition. ApplyTo copies Dates from this instance into another
 * through ManuscriptUtilities.ForEach, gated by an optional filter. The static constructor
 * registers ApplyVariablesGenerated, which resolves document variables in every stored channel.
 * LoadRecordFromStoreGenerated matches definitions to channels by ChannelId: it reloads matches,
 * creates definitions for new channels through the record factory, and removes definitions left
 * without a channel. It then signals IManuscriptPropertiesState if this instance implements it.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.YieldCurve
{
  using ZallaRen.Common;
  using ZallaRen.Common.Collections;
  using ZallaRen.Common.Extensions;
  using System;
  using System.Linq;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Diagnostics.CodeAnalysis;

  public partial class YieldCurveDateDefinitions :
    IGeneratedApplyProperties<YieldCurveDateDefinitions>,
    IGeneratedApplyProperties,
    IGeneratedLoadRecord
  {
    static YieldCurveDateDefinitions()
    {
      // A static constructor runs before the first instance is created or a static member is used,
      // so the hook is registered before any instance exists.
      ManuscriptUtilities.RegisterApplyVariables<YieldCurveDateDefinitions>(ApplyVariablesGenerated);
    }

    void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
    {
      // The cast throws InvalidCastException if target is not a YieldCurveDateDefinitions.
      ApplyTo((YieldCurveDateDefinitions)target, recordFactory, filter);
    }

    ///<summary>
    ///Applies the primitive types from this instance to the corresponding target instance
    ///</summary>
    public virtual void ApplyTo(YieldCurveDateDefinitions target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
    {
      if (target == null) throw new ArgumentNullException("target");

      // A null filter applies every property; otherwise the filter decides by property name.
      if ((filter == null || filter(this, "Dates")))
      {
        var source = this.Dates;
        // The as-cast turns any other collection type into null, which the check below reports as
        // ArgumentException.
        var sourceTarget = target.Dates as ObservableCollection<YieldCurveDateDefinition>;
        if(source == null) throw new ArgumentException("Channel source list 'Dates' must not be null.");
        if(sourceTarget == null) throw new ArgumentException("Channel target list 'Dates' must not be null.");
        ManuscriptUtilities.ForEach(source, sourceTarget, recordFactory, filter);
      }

     }

    /// <summary>
    /// Variables are resolved against the element type YieldCurveDateDefinition, and each channel
    /// is written back after it is processed.
    /// </summary>
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
      foreach (AnalysisChannelProperties channelProperties in __store.Channels)
      {
        channelProperties.ApplyVariables(typeof(YieldCurveDateDefinition), __variables, __converter);
        __store.StoreChannelProperties(channelProperties);
      }
    }

    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      LoadRecordFromStoreGenerated(__store, __converter, __factory);
    }

    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
      // handle 'Dates'
      
      var dateDefinitions = this.Dates;
      if (dateDefinitions != null)
      {
        // Indexes current definitions by ChannelId. Entries still in this map after the channel
        // pass have no channel. Definitions with a null ChannelId are never indexed, so they are
        // neither reloaded nor removed. If two definitions share an id, the later one takes the
        // slot.
        var unusedDefinitions = new Dictionary<string, YieldCurveDateDefinition>();
        foreach (var definition in dateDefinitions)
        {
          var channelId = definition.ChannelId;
          if (channelId != null)
            unusedDefinitions[channelId] = definition;
        }

        foreach (var channel in __store.Channels)
        {
          var channelId = channel.Id;
          YieldCurveDateDefinition definition;
          if (unusedDefinitions.TryGetValue(channelId, out definition))
          {
            // Populate the existing definitions' records from channel properties
            channel.LoadRecord(definition, __converter, __factory);
            // Removing the entry marks it as matched; a second channel with the same Id would go
            // to the create branch.
            unusedDefinitions.Remove(channelId);
          }
          else
          {
            // Create the definition and populate it from channel properties
            var newDefinition = (YieldCurveDateDefinition)__factory.Create(typeof(YieldCurveDateDefinition), channelId, channel);
            // The factory may decline to create a definition; that channel is then skipped.
            if (newDefinition == null) continue;
            channel.LoadRecord(newDefinition, __converter, __factory);
            // Backfill identifying information to prevent re-adding every load
            newDefinition.ChannelId = channelId;
            // With no ShouldAdd hook the new definition is always added; a definition the hook
            // rejects is loaded and then dropped.
            if (__factory.ShouldAdd == null || __factory.ShouldAdd(channelId, newDefinition))
            dateDefinitions.Add(newDefinition);
            
          }
        }

        // Example: definitions A and B with channels A and C leave A reloaded, C created and
        // added, and B here, removed unless ShouldDelete returns false.
        foreach (var staleDefinition in unusedDefinitions.Values)
        {
          if (__factory.ShouldDelete == null || __factory.ShouldDelete(staleDefinition))
            dateDefinitions.Remove(staleDefinition);
        }
        
      }

      var propState = this as IManuscriptPropertiesState;
      if (propState != null)
      {
        propState.DoneSettingPropertiesFromSet();
      }

    }

  }
}
