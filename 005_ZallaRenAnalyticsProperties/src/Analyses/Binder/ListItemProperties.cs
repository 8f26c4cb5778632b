/*
 * Holds the settings of a list item (flags choosing custom margin and padding, the two Thickness
 * values) plus an ordered collection of child block channels. The static constructor registers a
 * variable-application routine for the type; it applies the base type's variables first, then
 * those of each stored channel. ApplyTo runs the base copy, then copies each property to another
 * ListItemProperties, each gated by an optional filter on the property name.
 * LoadRecordFromStoreGenerated fills every property from a store, falling back to defaults. It
 * then reconciles the child channels by id, sorts them and finally signals the end of loading
 * through IManuscriptPropertiesState when the instance implements it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.Common.Extensions;

// This file was automatically generated: do not modify!
#pragma warning disable 1591

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    /// <summary>
    /// Basic item properties; no specific additions.
    /// </summary>
    public class ListItemProperties : OrderedChannelPropertiesBase
    {
        /// <summary>
        /// Starts false, matching the attribute's Default; loading also sets false when neither the
        /// store nor IPropertyDefault supplies a value.
        /// </summary>
        private bool m_useCustomMargin = false;
        /// <summary>
        /// Determines whether or not to use custom margin
        /// </summary>
        [ManuscriptProperty("Use custom margin", Default = false)]
        public bool UseCustomMargin
        {
            get
            {
                return m_useCustomMargin;
            }
            set
            {
                UpdateProperty(ref m_useCustomMargin, value);
            }
        }
        /// <summary>
        /// Thickness is a struct, so this starts as zero on every side until a load assigns it from
        /// the store, a default or the converter.
        /// </summary>
        private System.Windows.Thickness m_margin;
        /// <summary>
        /// Margin around item
        /// </summary>
        [ManuscriptProperty("Margin")]
        public System.Windows.Thickness Margin
        {
            get
            {
                return m_margin;
            }
            set
            {
                UpdateProperty(ref m_margin, value);
            }
        }
        private bool m_useCustomPadding = false;
        /// <summary>
        /// Determines whether or not to use custom padding
        /// </summary>
        [ManuscriptProperty("Use custom padding", Default = false)]
        public bool UseCustomPadding
        {
            get
            {
                return m_useCustomPadding;
            }
            set
            {
                UpdateProperty(ref m_useCustomPadding, value);
            }
        }
        private System.Windows.Thickness m_padding;
        /// <summary>
        /// Inner padding around item
        /// </summary>
        [ManuscriptProperty("Padding")]
        public System.Windows.Thickness Padding
        {
            get
            {
                return m_padding;
            }
            set
            {
                UpdateProperty(ref m_padding, value);
            }
        }

        /// <summary>
        /// Getter-only and initialized here, so the collection instance is never replaced; loading
        /// and ApplyTo change only its contents.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<BlockProperties> Channels { get; } = new ObservableCollection<BlockProperties>();

        /// <summary>
        /// Runs once, before the type is first used, so the routine is registered with
        /// ManuscriptUtilities before any variables are applied to an instance.
        /// </summary>
        static ListItemProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<ListItemProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Base-type variables are applied before the per-channel loop. Each channel in the store
        /// gets the variables applied as BlockProperties and is then written back through
        /// StoreChannelProperties.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            /********   Manual changes; do not delete ********/
            ManuscriptUtilities.ApplyVariables(typeof(OrderedChannelPropertiesBase), __store, __variables, __converter);
            /********   Manual changes; do not delete ********/

            foreach( var channel in __store.Channels )
            {
                channel.ApplyVariables(typeof(BlockProperties), __variables, __converter);
                __store.StoreChannelProperties(channel);
            }
        }
        
        /// <summary>
        /// <see cref="ChannelPropertiesBase.ApplyTo(ChannelPropertiesBase,Func{Object,String,Boolean})"/>
        /// </summary>
        public override void ApplyTo(OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // Checked before the base call, so a null target fails here with this method's
            // parameter name.
            if( target == null )
            {
                throw new ArgumentNullException(nameof(target));
            }
            
            base.ApplyTo(target, recordFactory, filter);

            // The base copy has already run, so a target of another subclass still receives the
            // inherited properties; only the list-item properties below are skipped.
            var typedTarget = target as ListItemProperties;
            if( typedTarget == null )
            {
                return;
            }
            
            // The filter gets this source and the property name; a null filter copies everything.
            // Example: a filter that is true only for "Margin" leaves UseCustomMargin,
            // UseCustomPadding, Padding and Channels on the target unchanged.
            if( filter == null || filter(this, "UseCustomMargin") )
            {
                typedTarget.UseCustomMargin = UseCustomMargin;
            }
            
            if( filter == null || filter(this, "Margin") )
            {
                typedTarget.Margin = Margin;
            }
            
            if( filter == null || filter(this, "UseCustomPadding") )
            {
                typedTarget.UseCustomPadding = UseCustomPadding;
            }
            
            if( filter == null || filter(this, "Padding") )
            {
                typedTarget.Padding = Padding;
            }
            
            if( filter == null || filter(this, "Channels") )
            {
            // Both lists come from getter-only properties initialized at construction, so the null
            // checks below only guard the contract.
            var sourceList = Channels;
            var targetList = typedTarget.Channels;
            if ( sourceList == null )
            {
                throw new ArgumentException("Channel source list 'Channels' must not be null.");
            }
            if ( targetList == null )
            {
                throw new ArgumentException("Channel target list 'Channels' must not be null.");
            }

            // Source and target channels are handed over as two lists, together with the record
            // factory and the same filter, so nested copies obey the same property selection.
            ManuscriptUtilities.ForEachIndex(sourceList, targetList, recordFactory, filter);
            }
        }
        
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // Inherited properties load first; the blocks below then handle only this type's own
            // properties.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            
            // use custom margin
            {
                // Resolution order: a stored value, used directly when already bool, otherwise
                // converted; else the IPropertyDefault default when this instance implements it
                // and has one; else false. A default that exists but is null leaves the property
                // as it was.
                var __storeValue = __store.GetPropertyObject("UseCustomMargin");
                if( __storeValue != null )
                {
                    if( __storeValue is bool __storeValueTyped )
                    {
                        UseCustomMargin = __storeValueTyped;
                    }
                    else
                    {
                                // A stored value of another type, such as a string, goes through
                                // the converter; a value it cannot convert makes the load fail
                                // here.
                                UseCustomMargin = __converter.ChangeType<bool>(__storeValue);
                    }
                }
                else if(this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("UseCustomMargin") )
                {
                    var __defaultValue = propertyDefault.GetDefaultValue("UseCustomMargin");
                    if( __defaultValue is bool __defaultValueTyped)
                    {
                        UseCustomMargin = __defaultValueTyped;
                    }
                    else if( __defaultValue != null )
                    {
                        UseCustomMargin = __converter.ChangeType<bool>(__defaultValue);
                    }
                }
                else {
                    UseCustomMargin= false;
                }
            }
            
            // margin
            {
                var __storeValue = __store.GetPropertyObject("Margin");
                if( __storeValue != null )
                {
                    if( __storeValue is System.Windows.Thickness __storeValueTyped )
                    {
                        Margin = __storeValueTyped;
                    }
                    else
                    {
                        Margin = __converter.ChangeType<System.Windows.Thickness>(__storeValue);
                    }
                }
                else if(this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("Margin") )
                {
                    var __defaultValue = propertyDefault.GetDefaultValue("Margin");
                    if( __defaultValue is System.Windows.Thickness __defaultValueTyped)
                    {
                        Margin = __defaultValueTyped;
                    }
                    else if( __defaultValue != null )
                    {
                        Margin = __converter.ChangeType<System.Windows.Thickness>(__defaultValue);
                    }
                }
                else {
                    // With no stored value and no default, the converter creates the Thickness
                    // instead of the struct's zero value being used.
                    Margin= (System.Windows.Thickness)__converter.CreateType(typeof(System.Windows.Thickness));
                }
            }
            
            // use custom padding
            {
                var __storeValue = __store.GetPropertyObject("UseCustomPadding");
                if( __storeValue != null )
                {
                    if( __storeValue is bool __storeValueTyped )
                    {
                        UseCustomPadding = __storeValueTyped;
                    }
                    else
                    {
                                UseCustomPadding = __converter.ChangeType<bool>(__storeValue);
                    }
                }
                else if(this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("UseCustomPadding") )
                {
                    var __defaultValue = propertyDefault.GetDefaultValue("UseCustomPadding");
                    if( __defaultValue is bool __defaultValueTyped)
                    {
                        UseCustomPadding = __defaultValueTyped;
                    }
                    else if( __defaultValue != null )
                    {
                        UseCustomPadding = __converter.ChangeType<bool>(__defaultValue);
                    }
                }
                else {
                    UseCustomPadding= false;
                }
            }
            
            // padding
            {
                var __storeValue = __store.GetPropertyObject("Padding");
                if( __storeValue != null )
                {
                    if( __storeValue is System.Windows.Thickness __storeValueTyped )
                    {
                        Padding = __storeValueTyped;
                    }
                    else
                    {
                        Padding = __converter.ChangeType<System.Windows.Thickness>(__storeValue);
                    }
                }
                else if(this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue("Padding") )
                {
                    var __defaultValue = propertyDefault.GetDefaultValue("Padding");
                    if( __defaultValue is System.Windows.Thickness __defaultValueTyped)
                    {
                        Padding = __defaultValueTyped;
                    }
                    else if( __defaultValue != null )
                    {
                        Padding = __converter.ChangeType<System.Windows.Thickness>(__defaultValue);
                    }
                }
                else {
                    Padding= (System.Windows.Thickness)__converter.CreateType(typeof(System.Windows.Thickness));
                }
            }
            
            // Channels
            if ( Channels != null)
            {
                // Existing channels indexed by AnalysisChannelId. Channels with a null id are
                // never indexed, so they are never matched, loaded or removed. With duplicate ids
                // the later channel replaces the earlier in the map, so the earlier one is left
                // untouched.
                var __propertiesStore = new Dictionary<string, BlockProperties>();
                var __childList = Channels;
                foreach( var __channel in __childList)
                {
                    string __key = __channel.AnalysisChannelId;
                    if (__key != null)
                    {
                        __propertiesStore[__key] = __channel;
                    }
                }

                // A stored channel whose id matches loads into the existing instance and is
                // dropped from the map, marking it as kept.
                foreach( var __store_channel in __store.Channels )
                {
                    var __id = __store_channel.Id;
                    if ( __propertiesStore.TryGetValue(__id, out var __chan_props) )
                    {
                        __store_channel.LoadRecord(__chan_props, __converter, __factory);
                        __propertiesStore.Remove(__id);
                    }
                    else
                    {
                        // An unmatched id asks the factory for a new BlockProperties; the cast
                        // throws if it returns another type, and a null result skips that id.
                        var __new_channel = (BlockProperties)__factory.Create(typeof(BlockProperties),__id,__store_channel);
                        if (__new_channel != null)
                        {
                            __store_channel.LoadRecord(__new_channel, __converter, __factory);
                            // The id is set after loading so the new channel carries the store's
                            // id and matches on the next load.
                            __new_channel.AnalysisChannelId = __id;
                            // A null ShouldAdd means every created channel is added; otherwise the
                            // factory can veto it.
                            if (__factory.ShouldAdd == null || __factory.ShouldAdd(__id, __new_channel) )
                            {
                                __childList.Add(__new_channel);
                            }
                        }
                    }
                }
            
                // Entries still in the map had no stored counterpart. Example: existing A and B,
                // store holds B and C: B is reloaded, C is created and added, and A is removed
                // unless ShouldDelete returns false.
                foreach ( var __obsolete in __propertiesStore.Values )
                {
                    if ( __factory.ShouldDelete == null || __factory.ShouldDelete(__obsolete) )
                    {
                        __childList.Remove(__obsolete);
                    }
                }
                
                // Sorting comes last because new channels were appended at the end and removals
                // left gaps in the order.
                OrderedChannelSorter.Sort(__childList);
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
