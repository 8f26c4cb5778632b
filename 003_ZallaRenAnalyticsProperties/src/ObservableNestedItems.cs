using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Linq;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// A generic nested collection container for organizing analysis components.
    /// </summary>
    /// <typeparam name="T">The type of <see cref="IChannelItem"/> to be contained by the <see cref="Items"/> collection.</typeparam>
    public class ObservableNestedItems<T> : PropertyChangedBase, IGeneratedApplyProperties<ObservableNestedItems<T>>, IGeneratedApplyProperties, IGeneratedLoadRecord
        where T : class, INotifyPropertyChanged, IChannelItem
    {
        /// <summary>
        /// Items that are not independent instances, but required as part of a collection hierarchy.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableItemCollection<T> Items { get; } = new ObservableItemCollection<T>(false);

        /// <summary>
        /// Runs once per closed ObservableNestedItems&lt;T&gt;, registering this variant separately
        /// from NestedItems&lt;T&gt;.
        /// </summary>
        static ObservableNestedItems()
        {
            ManuscriptUtilities.RegisterApplyVariables<ObservableNestedItems<T>>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Non-Generic versions of the implementation for the generic version of the <see cref="ApplyTo(ObservableNestedItems{T}, IRecordFactory, Func{object, string, bool})"/> instance method.
        /// </summary>
        /// <param name="target">The object to receive any changes in properties on this object by the behaviors defined in the <paramref name="recordFactory"/> parameter.</param>
        /// <param name="recordFactory">The object definining special behaviors and conditions for managing the <see cref="ManuscriptPropertiesBase.ManuscriptPropertyStore"/> dictionary of this <paramref name="target"/> object.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="target"/> or <paramref name="recordFactory"/> are <see langword="null"/>.</exception>
        /// <exception cref="InvalidOperationException">Thrown when the type of <paramref name="target"/> is not the same as the type of <b>this</b>,
        /// or this instance contains any other violation triggered internally when applying the properties of this instance that could be thrown when
        /// calling <see cref="ApplyTo(ObservableNestedItems{T}, IRecordFactory, Func{object, string, bool})"/>.</exception>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            // A target of another type fails this cast with InvalidCastException before ApplyTo
            // runs.
            ApplyTo((ObservableNestedItems<T>)target, recordFactory, filter);
        }

        /// <summary>
        /// Generic version of applying properties on this instance to another instance.
        /// </summary>
        /// <param name="target">The object to receive any changes in properties on this object by the behaviors defined in the <paramref name="recordFactory"/> parameter.</param>
        /// <param name="recordFactory">The object definining special behaviors and conditions for managing the <see cref="ManuscriptPropertyStore"/> dictionary of this <paramref name="target"/> object.</param>
        /// <param name="filter">Filters which properties will be copied based on the property name.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="target"/> or <paramref name="recordFactory"/> are <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException">Thrown when the type of <paramref name="target"/> is not the same as the type of <b>this</b>,
        /// or this instance contains other arguments of invalied value/type that could be thrown when
        /// calling <see cref="ApplyTo(ObservableNestedItems{T}, IRecordFactory, Func{object, string, bool})"/>.</exception>
        public virtual void ApplyTo(ObservableNestedItems<T> target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // When the filter returns false for "Items", the whole list is skipped.
            if (filter == null || filter(this, nameof(Items)))
            {
                var sourceList = Items;
                if (sourceList == null)
                {
                    throw new ArgumentException($"Channel source list '{nameof(Items)}' must not be null.");
                }

                var targetList = target.Items;
                if (targetList == null)
                {
                    throw new ArgumentException($"Channel target list '{nameof(Items)}' must not be null.");
                }

                // Uses the unordered ForEach sync; T implements IChannelItem but is not required
                // to have an Index, so ForEachIndex cannot be used.
                ManuscriptUtilities.ForEach(sourceList, targetList, recordFactory, filter);
            }
        }

        /// <summary>
        /// Each channel is given the variables as type T and then saved back into the store.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            foreach (var channelProperties in __store.Channels)
            {
                channelProperties.ApplyVariables(typeof(T), __variables, __converter);
                __store.StoreChannelProperties(channelProperties);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Generated version of <see cref="ChannelPropertiesExtensions.LoadRecordFromStore(ManuscriptPropertiesBase, IChannelItem, IConverter, IRecordFactory)"/>,
        /// which updates <see cref="Items"/> collection and all existing objects in it given the current state of <see cref="ManuscriptPropertiesBase.ManuscriptPropertyStore"/> and all
        /// object of <see cref="ManuscriptPropertiesBase"/> in <see cref="ManuscriptPropertiesBase.Channels"/>.
        /// </summary>
        /// <param name="__store">The <see cref="ManuscriptPropertiesBase"/> object to load all properties from to this instance.</param>
        /// <param name="__converter">Any converter that may be required to copy all the properties correctly.</param>
        /// <param name="__factory">A dependency on the <see cref="ChannelPropertiesExtensions.LoadRecordFromStore(ManuscriptPropertiesBase, IChannelItem, IConverter, IRecordFactory)"/> method which controls the behavior of creating a new type if one does not exist in <see cref="Items"/>.</param>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Make sure Items is not null, otherwise there is nowhere to place items.
            // There can be tremendous side effects when auto-implemented properties are initialized to null in C# which is likely.
            var items = this.Items;
            // Items has only a getter, so a null here can come only from a derived type; in that
            // case only the completion notice runs.
            if (items != null)
            {
                // make a hash of the members of Items and compare them to the AnalysisChannelProperties in __store.Channels.

                var analysisChannelLookup = new Dictionary<string, T>();

                foreach (var analysisChannel in items)
                {
                    // Items without an id take no part in matching and are never removed by this
                    // method.
                    var extension = analysisChannel.AnalysisChannelId;
                    if (extension != null)
                    {
                        // Duplicate ids overwrite, so only the last item with a given id is kept
                        // in sync.
                        analysisChannelLookup[extension] = analysisChannel;
                    }
                }

                // (try to) Apply any changes to each child element covered under this level of declared property @object. ///

                foreach (var channelPropertyBase in __store.Channels)
                {
                    // A null channel Id makes TryGetValue throw ArgumentNullException.
                    var extension = channelPropertyBase.Id;

                    if (analysisChannelLookup.TryGetValue(extension, out var extensionlessAnalysisChannel))
                    {
                        // Direct and update any values set on the @object declared property heirarchy.
                        channelPropertyBase.LoadRecord(extensionlessAnalysisChannel, __converter, __factory);
                        // Removing the match leaves only unmatched items for the delete pass.
                        analysisChannelLookup.Remove(extension);
                    }
                    else
                    {
                        // Establish a linkage mechanism between the fast in-memory lookup channels and Items objects.

                        var newExtensionlessChannel = (T)__factory.Create(typeof(T), extension, channelPropertyBase);
                        // A null from the factory means no item is created for this channel.
                        if (newExtensionlessChannel != null)
                        {
                            // Promote any values set on the declared property heirarchy to the dynamically inserted fragment object.
                            channelPropertyBase.LoadRecord(newExtensionlessChannel, __converter, __factory);
                            // Assigned after loading so a loaded value cannot replace the matching
                            // key.
                            newExtensionlessChannel.AnalysisChannelId = extension; // e.g. AnalysisChannelId = uniqueId 
                            // New items are appended at the end; no reordering happens here.
                            if (__factory.ShouldAdd == null || __factory.ShouldAdd(extension, newExtensionlessChannel))
                            {
                                items.Add(newExtensionlessChannel);
                            }
                        }
                    }
                }

                // Note: Anything left over in analysisChannelLookup by AnalysisChannelPropertiesBase.Id <-> Extension Object refernece object found in the value of the dictionary is removed. ///
                foreach (var channel in analysisChannelLookup.Values)
                {
                    // A ShouldDelete that returns false keeps the stale item.
                    if (__factory.ShouldDelete == null || __factory.ShouldDelete(channel))
                    {
                        items.Remove(channel);
                    }
                }
            }

            // Notify interested parties any promoted copy has completed...
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
