/*
 * Describes one weight definition: a start time plus an owned list of CustomChannelWeight entries,
 * each tied to a store channel by ChannelId. ApplyTo copies StartTime and hands the list to
 * ManuscriptUtilities.ForEach. ApplyVariablesGenerated pushes document variables into each store
 * channel as CustomChannelWeight properties and writes each channel back.
 * LoadRecordFromStoreGenerated reads StartTime, then reconciles CustomWeights against
 * store.Channels. Matching ids are reloaded in place, unknown ids get new items from the factory,
 * and items without a channel are removed. It finishes by calling DoneSettingPropertiesFromSet
 * when the instance implements IManuscriptPropertiesState.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Common;
using ZallaRen.Common.Utilities;
using ZallaRen.Common.Extensions;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.AnalyticsProperties.Analyses.IndexBuilder
{
    public class CustomWeightDefinition : ChannelIdPropertiesBase, IGeneratedApplyProperties<CustomWeightDefinition>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Backing field for StartTime; it holds default(DateTime) until it is set or loaded.
        /// </summary>
        private DateTime m_startTime;

        /// <summary>
        /// A definition created by CustomWeightsProperties during a load gets this id replaced by
        /// its store channel's id right after loading.
        /// </summary>
        public CustomWeightDefinition()
        {
            ChannelId = Manuscript.CreateChannelId();
        }

        [ManuscriptProperty("The weight start time")]
        public DateTime StartTime
        {
          get
          {
            return m_startTime;
          }

          set
          {
            UpdateProperty(ref m_startTime, value);
          }
        }

        /// <summary>
        /// Get-only and created with the object, so the list instance never changes. ApplyTo and
        /// loading only add, remove or update its items.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ZallaRen.Common.Collections.ObservableItemCollection<CustomChannelWeight> CustomWeights { get; } = new ZallaRen.Common.Collections.ObservableItemCollection<CustomChannelWeight>(false);

        /// <summary>
        /// Registers ApplyVariablesGenerated once for the type, so ManuscriptUtilities can
        /// substitute variables into this type's channels.
        /// </summary>
        static CustomWeightDefinition()
        {
          ManuscriptUtilities.RegisterApplyVariables<CustomWeightDefinition>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((CustomWeightDefinition)target, recordFactory, filter);
        }
        
        /// <summary>
        /// Virtual so subclasses can extend the copy. StartTime is copied first and the channel
        /// list second, and each step is gated by the filter using the property name.
        /// </summary>
        public virtual void ApplyTo(CustomWeightDefinition target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            
            if (filter == null || filter(this, nameof(StartTime)))
            {
                target.StartTime = StartTime;
            }

            // Both lists must be non-null, otherwise an ArgumentException is thrown. Matching and
            // copying the individual CustomChannelWeight items is left to
            // ManuscriptUtilities.ForEach, which is the only place recordFactory and filter reach
            // the items.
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
        /// Treats every store channel as holding CustomChannelWeight properties.
        /// StoreChannelProperties runs after ApplyVariables, so it receives the channel with
        /// variables already substituted.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            foreach (var __channel in __store.Channels)
            {
              __channel.ApplyVariables(typeof(CustomChannelWeight), __variables, __converter);
              __store.StoreChannelProperties(__channel);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Resolves StartTime by priority: the stored value, then an IPropertyDefault default, then
        /// the converter's default DateTime.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            var __StartTimeValue = __store.GetPropertyObject("StartTime");

            if (__StartTimeValue != null)
            {
              if (__StartTimeValue is DateTime __StartTimeTypedValue)
              {
                StartTime = __StartTimeTypedValue;
              }
              else
              {
                StartTime = __converter.ChangeType<DateTime>(__StartTimeValue);
              }
            }
            else if (this is IPropertyDefault __StartTimePropertyDefault && __StartTimePropertyDefault.HasDefaultValue("StartTime"))
            {
              // This branch is taken only when the instance implements IPropertyDefault and
              // reports a StartTime default. If that default is null, StartTime keeps its current
              // value.
              var __defaultValue = __StartTimePropertyDefault.GetDefaultValue("StartTime");

              if (__defaultValue is DateTime __defaultTypedValue)
              {
                StartTime = __defaultTypedValue;
              }
              else if (__defaultValue != null)
              {
                StartTime = __converter.ChangeType<DateTime>(__defaultValue);
              }
            }
            else
            {
              // Last resort: CreateType(typeof(DateTime)) is unboxed, and the cast throws if the
              // converter returns null or another type.
              var __defaultValue = __converter.CreateType(typeof(DateTime));
              StartTime = (DateTime)__defaultValue;
            }
              
            var __CustomWeights = CustomWeights;
            
            if (__CustomWeights != null)
            {
              // Indexes the current items by ChannelId. Items with a null id are never added, so
              // they are neither matched nor removed. If two items share an id, the later one
              // overwrites the earlier, which then stays in the list untouched.
              var __dictionary = new System.Collections.Generic.Dictionary<string, CustomChannelWeight>();
              
              foreach (var __channel in __CustomWeights)
              {
                var __item_Id = __channel.ChannelId;
                
                if (__item_Id != null)
                {
                  __dictionary[__item_Id] = __channel;
                }
              }
              
              // Example: the list holds ids A and B, and the store channels are B and C. B is
              // reloaded in place, C is created and added, and A is left over for removal. A null
              // store channel id makes TryGetValue throw ArgumentNullException.
              foreach (var __store_Channel in __store.Channels)
              {
                var __store_Channel_Id = __store_Channel.Id;
                CustomChannelWeight __item;

                // The comment below applies here. Removing the matched id from the dictionary is
                // what keeps the item out of the removal pass that follows.
                if (__dictionary.TryGetValue(__store_Channel_Id, out __item))
                {
                  // Property Containers store the values, channels do not.
                  // So channels must use their containers to initialize their values.
                  __store_Channel.LoadRecord(__item, __converter, __factory);
                  
                  __dictionary.Remove(__store_Channel_Id);
                }
                else
                {
                  // A null result from the factory skips that channel entirely, and a non-null
                  // result of another type makes the cast throw. ChannelId is assigned after
                  // LoadRecord, so the new item ends up with the channel's id whatever the load
                  // set.
                  var __newItem = (CustomChannelWeight)__factory.Create(typeof(CustomChannelWeight), __store_Channel_Id, __store_Channel);
                  
                  if (__newItem != null)
                  {
                    __store_Channel.LoadRecord(__newItem, __converter, __factory);
                    __newItem.ChannelId = __store_Channel_Id;
                    
                    // With no ShouldAdd predicate every created item is added; otherwise a false
                    // result discards the loaded item.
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
                // With no ShouldDelete predicate every leftover item is removed; otherwise a false
                // result keeps it in the list.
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
