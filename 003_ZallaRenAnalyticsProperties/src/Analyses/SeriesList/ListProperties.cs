using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Collections;
using System.Security.Cryptography;


#nullable enable

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    /// <summary>
    /// List values are defined by key and list source, which can be either
    /// vendor lists (for example TOTALPRODUCTION) or datalists (that is generic lists with values for the series).
    /// List definitions are custom links and found as tags in the external databases with the type "ListDefinition:<type>"
    /// where type is either-"Datalist" or "Vendorlist".
    /// </summary>
    public class ListProperties : ListPropertiesBase
    {
        #region Private members

        /// <summary>
        /// The family backing field stays null unless set, letting Family fall back to the list Id.
        /// </summary>
        private string? m_keyType;
        private Mri? m_source;
        private string? m_family;
        private string? m_sourceId;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the attribute key. This attribute key defines the current item
        /// on the series level. An example may be 21 (216d1683-0b2d-46ad-8f74-c74b3e0aa8bb) indicating generic price.
        /// </summary>
        [ManuscriptProperty(Default = null)]
        public string? KeyType
        {
            get { return m_keyType; }
            set { UpdateProperty(ref m_keyType, value); }
        }
        
        /// <summary>
        /// Gets or sets the source of the investigated list. The source is the name of the external database providing the list.
        /// </summary>
        [ManuscriptProperty(Default = null)]
        public Mri? Source
        {
            get { return m_source; }
            set { UpdateProperty(ref m_source, value); }
        }
        
        /// <summary>
        /// Gets or sets the internal key/value identifier created by the external database multiplexing keys 
        /// and values, for example "1abc2e00-0000-0000-0000-000000000000"
        /// </summary>
        [ManuscriptProperty(Default = null)]
        public string? SourceId
        {
            get { return m_sourceId; }
            set { UpdateProperty(ref m_sourceId, value); }
        }

        /// <summary>
        /// The attribute key.
        /// </summary>
        public override string? AttributeKey => KeyType;
        
        /// <summary>
        /// The family which is the first list in a lists dependency chain. This is usually the list itself.
        /// </summary>
        public override string? Family
        {
            // Returns Id until a family is set explicitly, so a list with no dependency chain is
            // its own family.
            get => m_family ?? Id;
            set => m_family = value;
        }

        /// <summary>
        /// The items in the list.
        /// </summary>
        public override IEnumerable<IListChannelProperties> ListItems => Channels;

        /// <summary>
        /// Is this a child list?
        /// </summary>
        public override bool IsChildList => false;

        /// <summary>
        /// The channels.
        /// </summary>
        [ManuscriptChannelsProperty]
        public MultipleChangeObservableCollection<ListChannelProperties> Channels { get; }
            = new MultipleChangeObservableCollection<ListChannelProperties>();

        /// <summary>
        /// More lists nested inside this.
        /// </summary>
        [ManuscriptNestedProperty]
        public NestedItems<ChildListProperties> ChildLists { get; }
            = new NestedItems<ChildListProperties>();
        
        #endregion

		#region Construction and initialization

        static ListProperties()
        {
            AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<ListProperties>(ApplyVariablesGenerated);
        }

        #endregion
        #region IGeneratedApplyProperties Members

        /// <summary>
        /// Applies the properties of this object to a target object of the same type. This includes nested structures.
        /// Note! Immutable collections are NOT copied, only referenced.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="recordFactory"></param>
        /// <param name="filter">An optional filter with signature (owner, propertyName),
        /// which returns true if the property should be copied or false otherwide.</param>
        /// <exception cref="ArgumentNullException">source or target is null.</exception>
        public override void ApplyTo(ListPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
		{
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            // The base copies its properties first; targets of another ListPropertiesBase subclass
            // stop after that.
            base.ApplyTo(target, recordFactory, filter);

            if (target is not ListProperties)
                return;

            var t = (ListProperties)target;

            if (filter == null || filter(this, nameof(KeyType)))
                t.KeyType = KeyType;            
            
            if (filter == null || filter(this, nameof(Source)))
                t.Source = Source;            
            
            if (filter == null || filter(this, nameof(SourceId)))
                t.SourceId = SourceId;            
            
            // ChildLists and Channels have no setters, so their contents are merged into the
            // target's existing collections rather than replaced.
            if (filter == null || filter(this, nameof(ChildLists)))
            {
                var __src = ChildLists;
                // Both nested collections must exist, because without a setter there is nothing to
                // assign in their place.
                if (__src == null)
                    throw new ArgumentException("Nested property 'ChildLists' in source must not be null.");
                
                var __tgt = t.ChildLists;
                if (__tgt == null)
                    throw new ArgumentException("Nested target property 'ChildLists' must not be null because it does not have a setter.");

                AnalyticsProperties.ManuscriptUtilities.ApplyProperties2(__src, __tgt, recordFactory, filter);
            }

            if (filter == null || filter(this, nameof(Channels)))
            {
                var __src = Channels;
                var __tgt = t.Channels;
                if (__src == null)
                    throw new ArgumentException("Channel source list 'Channels' must not be null.");
                
                if (__tgt == null)
                    throw new ArgumentException("Channel target list 'Channels' must not be null.");

                // Channels are matched and copied item by item into the target collection.
                AnalyticsProperties.ManuscriptUtilities.ForEachIndex(__src, __tgt, recordFactory, filter);
            }
		}

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(ListPropertiesBase), __store, __variables, __converter);
            
            // Each stored channel is substituted with the channel type and written back, since the
            // store keeps its own copy of channel data.
            foreach(var __child in __store.Channels)
            {
                __child.ApplyVariables(typeof(ListChannelProperties), __variables, __converter);
                __store.StoreChannelProperties(__child);
            }
            
            // Child lists are substituted only when the store holds them, then written back as a
            // whole nested store.
            if (__store.TryGetNestedProperty("ChildLists", out var __other))
            {
                __other.ApplyVariables(typeof(NestedItems<ChildListProperties>), __variables, __converter);
                __store.StoreProperty("ChildLists", __other.ManuscriptPropertyStore);                
            }

        }

        #endregion

        #region IGeneratedLoadRecord Members

        /// <summary>
        /// Loads a record into this item after the base properties have been loaded.
        /// </summary>
        /// <param name="__store">The record.</param>
        /// <param name="__converter">The converter.</param>
        /// <param name="__factory">The factory.</param>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
                        
            if (__store.GetPropertyObject("KeyType") is { } __KeyType)
            {
                if (__KeyType is string __s)
                    KeyType = __s;
                else
                    KeyType = __converter.ChangeType<string?>(__KeyType);
            }
            else
            {
                if (this is IPropertyDefault __d && __d.HasDefaultValue("KeyType"))
                {
                    var __o = __d.GetDefaultValue("KeyType");
                    if (__o is string __s)
                        KeyType = __s;
                    else if (__o != null)
                        KeyType = __converter.ChangeType<string?>(__o);
                    else
                        KeyType = null;
                }
                else
                    KeyType = null;
            }
            
            
            if (__store.GetPropertyObject("Source") is { } __Source)
            {
                if (__Source is Mri __s)
                    Source = __s;
                else
                    Source = __converter.ChangeType<Mri?>(__Source);
            }
            else
            {
                if (this is IPropertyDefault __d && __d.HasDefaultValue("Source"))
                {
                    var __o = __d.GetDefaultValue("Source");
                    if (__o is Mri __s)
                        Source = __s;
                    else if (__o != null)
                        Source = __converter.ChangeType<Mri?>(__o);
                    else
                        Source = null;
                }
                else
                    Source = null;
            }
            
            
            if (__store.GetPropertyObject("SourceId") is { } __SourceId)
            {
                if (__SourceId is string __s)
                    SourceId = __s;
                else
                    SourceId = __converter.ChangeType<string?>(__SourceId);
            }
            else
            {
                if (this is IPropertyDefault __d && __d.HasDefaultValue("SourceId"))
                {
                    var __o = __d.GetDefaultValue("SourceId");
                    if (__o is string __s)
                        SourceId = __s;
                    else if (__o != null)
                        SourceId = __converter.ChangeType<string?>(__o);
                    else
                        SourceId = null;
                }
                else
                    SourceId = null;
            }
            
            {
                // A missing or differently typed child list store loads as empty, so existing
                // child lists are reconciled against nothing rather than skipped.
                var __src = __store.GetPropertyObject("ChildLists") as ImmutableSearchTree<string, object>;
                var __tgt = ChildLists;
                if (__tgt != null)
                {
                    var __dummyStore = new AnalysisChannelProperties("ChildLists", __src ?? ImmutableSearchTree<string, object>.Empty);
                    __dummyStore.LoadRecord(__tgt, __converter, __factory);
                }
            }
            
            {
                var channels = Channels;
                if (channels != null)
                {
                    // Indexes current channels by id; a duplicate id keeps the last channel, and
                    // channels without id cannot be matched or removed below.
                    Dictionary<string, ListChannelProperties> __dic = new Dictionary<string, ListChannelProperties>();
                    foreach (var __channel in channels)
                    {
                        var __id = __channel.AnalysisChannelId;
                        if (__id != null)
                            __dic[__id] = __channel;
                    }

                    foreach(var __channel in __store.Channels)
                    {
                        var id = __channel.Id;
                        // Matched channels are reloaded in place and removed from the index, so
                        // whatever remains afterwards has no stored counterpart.
                        if (__dic.TryGetValue(id, out var props))
                        {
                            __channel.LoadRecord(props, __converter, __factory);
                            __dic.Remove(id);
                        }
                        else if ((ListChannelProperties)__factory.Create(typeof(ListChannelProperties), id, __channel) is { } __props)
                        {
                            __channel.LoadRecord(__props, __converter, __factory);
                            // The id is set after loading so the new channel keeps the stored id
                            // whatever the load assigned.
                            __props.AnalysisChannelId = id;
                            if (__factory.ShouldAdd == null || __factory.ShouldAdd(id, __props)) 
                                channels.Add(__props);
                        }
                    }

                    // Channels absent from the store are removed unless the factory's ShouldDelete
                    // says to keep them.
                    foreach(var __channel in __dic.Values)
                    {
                        if (__factory.ShouldDelete == null || __factory.ShouldDelete(__channel))
                            channels.Remove(__channel);
                    }

                    // Sorting runs last so added channels and those with changed Index end up in
                    // order.
                    OrderedChannelSorter.Sort(channels);
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();

        }

		#endregion
    }
}
