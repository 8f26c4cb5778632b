using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// A generic nested collection container for organizing analysis components.
    /// </summary>
    /// <typeparam name="T">The type of <see cref="IChannelItem"/> to be contained by the <see cref="Items"/> collection.</typeparam>
    public class NestedItems<T> : PropertyChangedBase, IGeneratedApplyProperties<NestedItems<T>>, IGeneratedApplyProperties, IGeneratedLoadRecord
        where T : class, IChannelItem
    {
        /// <summary>
        /// Items that are not independent instances, but required as part of a collection hierarchy.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<T> Items { get; } = new ObservableCollection<T>();

        /// <summary>
        /// Runs once for each closed NestedItems&lt;T&gt;, so every T gets its own registered
        /// handler.
        /// </summary>
        static NestedItems()
        {
            ManuscriptUtilities.RegisterApplyVariables<NestedItems<T>>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Non-Generic versions of the implementation for the generic version of the <see cref="ApplyTo(NestedItems{T}, IRecordFactory, Func{object, string, bool})"/> instance method.
        /// </summary>
        /// <param name="target">The object to receive any changes in properties on this object by the behaviors defined in the <paramref name="recordFactory"/> parameter.</param>
        /// <param name="recordFactory">The object definining special behaviors and conditions for managing the <see cref="ManuscriptPropertyStore"/> dictionary of this <paramref name="target"/> object.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="target"/> or <paramref name="recordFactory"/> are <see langword="null"/>.</exception>
        /// <exception cref="InvalidOperationException">Thrown when the type of <paramref name="target"/> is not the same as the type of <b>this</b>,
        /// or this instance contains any other violation triggered internally when applying the properties of this instance that could be thrown when
        /// calling <see cref="ApplyTo(NestedItems{T}, IRecordFactory, Func{object, string, bool})"/>.</exception>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            // A target of another type fails this cast with InvalidCastException before ApplyTo
            // runs.
            ApplyTo((NestedItems<T>)target, recordFactory, filter);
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
        /// calling <see cref="ApplyTo(NestedItems{T}, IRecordFactory, Func{object, string, bool})"/>.</exception>
        public virtual void ApplyTo(NestedItems<T> target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // The filter is called with the source object and "Items"; when it returns false the
            // whole list is skipped.
            if (filter == null || filter(this, nameof(Items)))
            {
                var sourceList = Items;
                if (sourceList == null)
                {
                    throw new ArgumentException("Channel source list 'Items' must not be null.");
                }

                var targetList = target.Items;
                if (targetList == null)
                {
                    throw new ArgumentException("Channel target list 'Items' must not be null.");
                }

                // recordFactory is not null-checked here; ForEach dereferences it only when it
                // creates a new item.
                ManuscriptUtilities.ForEach(sourceList, targetList, recordFactory, filter);
            }
        }

        /// <summary>
        /// Each channel applies variables as type T and is then saved back into the store, so
        /// changes made in a channel are not lost.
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
            // Items has only a getter with an initializer, so it can be null only in a derived
            // type; in that case only the completion notice below runs.
            if (items != null)
            {
                // make a hash of the members of Items and compare them to the AnalysisChannelProperties in __store.Channels.

                var analysisChannelLookup = new Dictionary<string, T>();

                foreach (var analysisChannel in items)
                {
                    // Items without an id cannot be matched, so they stay in Items and are never
                    // removed by this method.
                    var extension = analysisChannel.AnalysisChannelId;
                    if (extension != null)
                    {
                        // The indexer overwrites, so with duplicate ids the last item wins and the
                        // earlier ones are neither updated nor deleted.
                        analysisChannelLookup[extension] = analysisChannel;
                    }
                }

                // (try to) Apply any changes to each child element covered under this level of declared property @object. ///

                foreach (var channelPropertyBase in __store.Channels)
                {
                    // Channels are matched by Id; a null Id makes TryGetValue throw
                    // ArgumentNullException.
                    var extension = channelPropertyBase.Id;

                    if (analysisChannelLookup.TryGetValue(extension, out var extensionlessAnalysisChannel))
                    {
                        // Direct and update any values set on the @object declared property heirarchy.
                        channelPropertyBase.LoadRecord(extensionlessAnalysisChannel, __converter, __factory);
                        // Whatever remains in the lookup afterwards had no stored channel and is a
                        // candidate for removal.
                        analysisChannelLookup.Remove(extension);
                    }
                    else
                    {
                        // Establish a linkage mechanism between the fast in-memory lookup channels and Items objects.

                        var newExtensionlessChannel = (T)__factory.Create(typeof(T), extension, channelPropertyBase);
                        // A factory may return null to skip a channel; no item is added in that
                        // case.
                        if (newExtensionlessChannel != null)
                        {
                            // Promote any values set on the declared property heirarchy to the dynamically inserted fragment object.
                            channelPropertyBase.LoadRecord(newExtensionlessChannel, __converter, __factory);
                            // Set after LoadRecord so loaded values cannot replace the matching
                            // key.
                            newExtensionlessChannel.AnalysisChannelId = extension; // e.g. AnalysisChannelId = uniqueId 
                            // Unlike ForEach, new items are always appended, so Items is not
                            // rearranged to follow the stored channel order.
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
                    // A ShouldDelete that returns false leaves the stale item in Items.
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
