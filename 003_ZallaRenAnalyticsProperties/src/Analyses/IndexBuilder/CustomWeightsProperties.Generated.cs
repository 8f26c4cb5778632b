/*
 * Holds a top-level list of CustomWeightDefinition items, each tied to a store channel by
 * ChannelId, and has no scalar properties of its own. ApplyTo passes the list to
 * ManuscriptUtilities.ForEach. ApplyVariablesGenerated substitutes document variables into every
 * store channel as CustomWeightDefinition properties. LoadRecordFromStoreGenerated reconciles the
 * list against store.Channels the same way CustomWeightDefinition reconciles its
 * CustomChannelWeight entries: it reloads, creates and removes items by id.
 */
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.AnalyticsProperties.Analyses;
using System.Collections.ObjectModel;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Collections;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.IndexBuilder
{
    public class CustomWeightsProperties : PropertyChangedBase, IGeneratedApplyProperties<CustomWeightsProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Get-only, so it is always the same ObservableCollection. Each Add and Remove made during
        /// loading raises that collection's change notification.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<CustomWeightDefinition> CustomWeights { get; } = new ObservableCollection<CustomWeightDefinition>();

        /// <summary>
        /// Registers ApplyVariablesGenerated once for the type, before first use.
        /// </summary>
        static CustomWeightsProperties()
        {
          ManuscriptUtilities.RegisterApplyVariables<CustomWeightsProperties>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((CustomWeightsProperties)target, recordFactory, filter);
        }
        
        /// <summary>
        /// Only the channel list is copied, gated by the filter under the name "CustomWeights";
        /// recordFactory is only passed on to ForEach.
        /// </summary>
        public virtual void ApplyTo(CustomWeightsProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            
            

            // Both lists must be non-null, otherwise an ArgumentException is thrown before
            // anything is copied.
            if (filter == null || filter(this, nameof(CustomWeights)))
            {
              var targetCollection = target.CustomWeights;
              var sourceCollection = CustomWeights;
              
              if (sourceCollection == null)
              {
                throw new ArgumentException("Channel source list 'CustomWeights' must not be null.");
              }
              
              if (targetCollection == null)
              {
                throw new ArgumentException("Channel target list 'CustomWeights' must not be null.");
              }
              
              ManuscriptUtilities.ForEach(sourceCollection, targetCollection, recordFactory, filter);
            }
        }

        /// <summary>
        /// Substitutes variables into each store channel as a CustomWeightDefinition, then writes
        /// the channel back to the store after the substitution.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            foreach (var __channel in __store.Channels)
            {
              __channel.ApplyVariables(typeof(CustomWeightDefinition), __variables, __converter);
              __store.StoreChannelProperties(__channel);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Example: the list holds definitions X and Y, and the store channels are Y and Z. Y is
        /// reloaded in place. Z is created by the factory, loaded, given id Z and added if
        /// ShouldAdd allows. X remains in the dictionary and is removed unless ShouldDelete returns
        /// false.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            var __CustomWeights = CustomWeights;
            
            if (__CustomWeights != null)
            {
              // Only items with a non-null ChannelId are indexed. With duplicate ids the last item
              // wins, and the earlier one is neither reloaded nor removed.
              var __dictionary = new System.Collections.Generic.Dictionary<string, CustomWeightDefinition>();
              
              foreach (var __channel in __CustomWeights)
              {
                var __item_Id = __channel.ChannelId;
                
                if (__item_Id != null)
                {
                  __dictionary[__item_Id] = __channel;
                }
              }
              
              foreach (var __store_Channel in __store.Channels)
              {
                var __store_Channel_Id = __store_Channel.Id;
                CustomWeightDefinition __item;

                // The comment below applies. Removing the matched id keeps the existing object out
                // of the removal pass, so its identity is preserved across reloads.
                if (__dictionary.TryGetValue(__store_Channel_Id, out __item))
                {
                  // Property Containers store the values, channels do not.
                  // So channels must use their containers to initialize their values.
                  __store_Channel.LoadRecord(__item, __converter, __factory);
                  
                  __dictionary.Remove(__store_Channel_Id);
                }
                else
                {
                  // A null result from the factory skips the channel. After loading, the new
                  // item's ChannelId is forced to the store channel's id.
                  var __newItem = (CustomWeightDefinition)__factory.Create(typeof(CustomWeightDefinition), __store_Channel_Id, __store_Channel);
                  
                  if (__newItem != null)
                  {
                    __store_Channel.LoadRecord(__newItem, __converter, __factory);
                    __newItem.ChannelId = __store_Channel_Id;
                    
                    // With no ShouldAdd predicate every created item is added.
                    if (__factory.ShouldAdd == null || __factory.ShouldAdd(__store_Channel_Id, __newItem))
                    {
                      __CustomWeights.Add(__newItem);
                    }
                  }
                }
              }
              
              // Any remaining items are no longer contained in the channel list and
              // therefore need to be removed.
              foreach (var __channel in __dictionary.Values)
              {
                // With no ShouldDelete predicate every definition with no matching store channel
                // is removed.
                if (__factory.ShouldDelete == null || __factory.ShouldDelete(__channel))
                {
                  __CustomWeights.Remove(__channel);
                }
              }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
        
    }
}
