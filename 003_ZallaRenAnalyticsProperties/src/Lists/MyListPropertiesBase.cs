/*
 * Holds the stored properties of a list and its collection of channel property objects. The stored
 * properties are its identifier, name, description, comment, source and parent references, and
 * key, list and region types. ApplyTo copies all of these onto another instance, property by
 * property, under an optional name filter. LoadRecordFromStoreGenerated goes the other way from a
 * ManuscriptPropertiesBase store: it reads scalars by name with conversion and default fallbacks,
 * then merges channels by channel id through creation, reloading, deletion and a final sort. The
 * static constructor registers a hook that applies document variables to each of the store's
 * channels and stores each one back.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Lists
{
    /// <summary>
    /// Class containing the properties for lists.
    /// </summary>
    public class MyListPropertiesBase : PropertyChangedBase, IChannelItem, IGeneratedApplyProperties<MyListPropertiesBase>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Identifier and Name start as empty strings, matching their ManuscriptProperty defaults;
        /// the other backing fields start null.
        /// </summary>
        private string m_identifier = string.Empty;
        private string m_name = string.Empty;
        private string m_description;
        private string m_comment;
        private Mri m_source;
        private string m_sourceId;
        private Mri m_parent;
        private string m_parentSourceId;
        private string m_keyType;
        private string m_listType;
        private string m_regionKey;
        /// <summary>
        /// Explicit interface member that reads and writes Id, so code holding this list as an
        /// IChannelItem sees and changes the same value as Id.
        /// </summary>
        string IChannelItem.AnalysisChannelId { get => Id; set { Id = value; } }

/// <summary>
/// Gets or sets the identifier
/// </summary>
[ManuscriptProperty("Identifier",Default = "")]
public string Identifier
{
    get => m_identifier;
    set => UpdateProperty(ref m_identifier, value);
}

/// <summary>
/// Gets or sets the name
/// </summary>
[ManuscriptProperty("Name",Default = "")]
public string Name
{
    get => m_name;
    set => UpdateProperty(ref m_name, value);
}

/// <summary>
/// Gets or sets the description
/// </summary>
[ManuscriptProperty("Description",Default = null)]
public string Description
{
    get => m_description;
    set => UpdateProperty(ref m_description, value);
}

/// <summary>
/// Gets or sets the comment
/// </summary>
[ManuscriptProperty("Comment",Default = null)]
public string Comment
{
    get => m_comment;
    set => UpdateProperty(ref m_comment, value);
}

/// <summary>
/// Gets or sets the source MRI
/// </summary>
[ManuscriptProperty("Source",Default = null)]
public Mri Source
{
    get => m_source;
    set => UpdateProperty(ref m_source, value);
}

/// <summary>
/// Gets or sets the idString of the attribute that corresponds to Source
/// </summary>
[ManuscriptProperty("SourceId",Default = null)]
public string SourceId
{
    get => m_sourceId;
    set => UpdateProperty(ref m_sourceId, value);
}

/// <summary>
/// Gets or sets the parent attribute
/// </summary>
[ManuscriptProperty("Parent",Default = null)]
public Mri Parent
{
    get => m_parent;
    set => UpdateProperty(ref m_parent, value);
}

/// <summary>
/// Gets or sets the idString of the attribute that corresponds to Parent
/// </summary>
[ManuscriptProperty("ParentSourceId",Default = null)]
public string ParentSourceId
{
    get => m_parentSourceId;
    set => UpdateProperty(ref m_parentSourceId, value);
}

/// <summary>
/// Gets or sets the key type.
/// </summary>
[ManuscriptProperty("KeyType",Default = null)]
public string KeyType
{
    get => m_keyType;
    set => UpdateProperty(ref m_keyType, value);
}

/// <summary>
/// Gets or sets the list type.
/// </summary>
[ManuscriptProperty("ListType",Default = null)]
public string ListType
{
    get => m_listType;
    set => UpdateProperty(ref m_listType, value);
}

/// <summary>
/// Gets or sets the set key.
/// </summary>
[ManuscriptProperty("RegionKey",Default = null)]
public string RegionKey
{
    get => m_regionKey;
    set => UpdateProperty(ref m_regionKey, value);
}



/// <summary>
/// Gets or sets the parent list.
/// </summary>
[PresentationProperty]
public MyListPropertiesBase ParentList { get; set; }

/// <summary>
/// Each new instance gets a fresh id from Manuscript.CreateChannelId at construction. Unlike the
/// backed properties, it is assigned directly and does not go through UpdateProperty.
/// </summary>
[ManuscriptChannelIdProperty]
public string Id { get; set; } = Manuscript.CreateChannelId();

/// <summary>
/// Get-only and created with the instance, so copying and loading change its contents in place and
/// never swap the collection object.
/// </summary>
[ManuscriptChannelsProperty]
public MultipleChangeObservableCollection<ListChannelProperties> Channels { get; } = new MultipleChangeObservableCollection<ListChannelProperties>();
        /// <summary>
        /// Runs once before the type is first used and registers ApplyVariablesGenerated for
        /// MyListPropertiesBase with ManuscriptUtilities.
        /// </summary>
        static MyListPropertiesBase()
	    {
            ManuscriptUtilities.RegisterApplyVariables<MyListPropertiesBase>((__store,__variables,__converter) => MyListPropertiesBase.ApplyVariablesGenerated(__store,__variables,__converter));
	    }
	    /// <summary>
	    /// Non-generic entry point. The cast throws InvalidCastException for a target of an
	    /// unrelated type. A null target passes the cast and is then rejected by ApplyTo with
	    /// ArgumentNullException.
	    /// </summary>
	    void global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target,IRecordFactory recordFactory, System.Func<object, string, bool> filter)
        {
            ApplyTo((global::ZallaRen.AnalyticsProperties.Lists.MyListPropertiesBase)target, recordFactory, filter);
        }
	    /// <summary>
	    /// Copies the stored properties, ParentList and the channels onto the target in declaration
	    /// order. It is virtual so a derived type can call it first and then copy its own members.
	    /// A given filter is asked once per property with this source and the property name; a null
	    /// filter copies everything.
	    /// </summary>
	    public virtual void ApplyTo(global::ZallaRen.AnalyticsProperties.Lists.MyListPropertiesBase target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new System.ArgumentNullException(nameof(target));
            }
            // Scalars are copied by plain assignment through the target's setters, so each value
            // passes through UpdateProperty on the target.
            if (filter == null || filter(this, "Identifier"))
            {
                target.Identifier = this.Identifier;
            }
            if (filter == null || filter(this, "Name"))
            {
                target.Name = this.Name;
            }
            if (filter == null || filter(this, "Description"))
            {
                target.Description = this.Description;
            }
            if (filter == null || filter(this, "Comment"))
            {
                target.Comment = this.Comment;
            }
            if (filter == null || filter(this, "Source"))
            {
                target.Source = this.Source;
            }
            if (filter == null || filter(this, "SourceId"))
            {
                target.SourceId = this.SourceId;
            }
            if (filter == null || filter(this, "Parent"))
            {
                target.Parent = this.Parent;
            }
            if (filter == null || filter(this, "ParentSourceId"))
            {
                target.ParentSourceId = this.ParentSourceId;
            }
            if (filter == null || filter(this, "KeyType"))
            {
                target.KeyType = this.KeyType;
            }
            if (filter == null || filter(this, "ListType"))
            {
                target.ListType = this.ListType;
            }
            if (filter == null || filter(this, "RegionKey"))
            {
                target.RegionKey = this.RegionKey;
            }
            // Copies the reference only, so the source and the target then share one parent list
            // object.
            if (filter == null || filter(this, "ParentList"))
            {
                target.ParentList = this.ParentList;
            }
            // Channels cannot be reassigned, so the channels are passed to
            // ManuscriptUtilities.ForEachIndex together with the same record factory and filter.
            // If the filter rejects "Channels", the target's channels are left untouched.
            if (filter == null || filter(this, "Channels"))
            {
                var sourceCol = this.Channels;
                var targetCol = target.Channels;
                if (sourceCol == null)
                {
                    throw new System.ArgumentException("Channel source list 'Channels' must not be null.");
                }
                if (targetCol == null)
                {
                    throw new System.ArgumentException("Channel target list 'Channels' must not be null.");
                }
                ManuscriptUtilities.ForEachIndex(sourceCol, targetCol, recordFactory, filter);
            }
        }

        /// <summary>
        /// Registered hook for document variables. It walks the store's channels, not this
        /// instance's, and for each one applies variables as a ListChannelProperties and then
        /// stores that channel back before moving to the next. Store-level scalar properties are
        /// not touched here.
        /// </summary>
        static void ApplyVariablesGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string,ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            foreach(var item in __store.Channels)
            {
                item.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ListChannelProperties),__variables,__converter);
                __store.StoreChannelProperties(item);
            }
        }
	    /// <summary>
	    /// Forwards to the protected virtual method, so subclasses can extend loading while the
	    /// interface stays implemented in this class.
	    /// </summary>
	    void global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store,__converter,__factory);
        }
        /// <summary>
        /// Rebuilds this object from a ManuscriptPropertiesBase store: first the scalar properties
        /// in declaration order, then the channels. At the end, if this object implements
        /// IManuscriptPropertiesState, it calls DoneSettingPropertiesFromSet, so that signal comes
        /// only after every property and channel has been set.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // Repeated for each scalar. A stored value already of the property's type is used as
            // is, and any other non-null value goes through __converter.ChangeType. Only a missing
            // (null) value falls back to defaults.
            var identifierValue = __store.GetPropertyObject("Identifier");
            if (identifierValue != null)
            {
                if (identifierValue is string identifierText)
                {
                    this.Identifier = identifierText;
                }
                else
                {
                    this.Identifier = __converter.ChangeType<string>(identifierValue);
                }
            }
            else
            {
                // The first fallback comes from IPropertyDefault, when this object implements it
                // and reports a default for the name. A non-string default is converted and a null
                // default is kept as null.
                if ((object)this is IPropertyDefault identifierDefaults && identifierDefaults.HasDefaultValue("Identifier"))
                {
                    var identifierDefault = identifierDefaults.GetDefaultValue("Identifier");
                    if (identifierDefault is string identifierDefaultText)
                    {
                        this.Identifier = identifierDefaultText;
                    }
                    else if (identifierDefault != null)
                    {
                        this.Identifier = __converter.ChangeType<string>(identifierDefault);
                    }
                    else
                    {
                        // An explicit null default is honoured even for Identifier, taking
                        // precedence over the empty-string fallback below.
                        this.Identifier = null;                                        
                    }
                }
                else
                {
                    // With no per-object default, Identifier and Name fall back to an empty
                    // string, matching Default = "" on their attributes, so a missing value yields
                    // "" rather than null.
                    this.Identifier = "";                    
                }
            }

            var nameValue = __store.GetPropertyObject("Name");
            if (nameValue != null)
            {
                if (nameValue is string nameText)
                {
                    this.Name = nameText;
                }
                else
                {
                    this.Name = __converter.ChangeType<string>(nameValue);
                }
            }
            else
            {
                if ((object)this is IPropertyDefault nameDefaults && nameDefaults.HasDefaultValue("Name"))
                {
                    var nameDefault = nameDefaults.GetDefaultValue("Name");
                    if (nameDefault is string nameDefaultText)
                    {
                        this.Name = nameDefaultText;
                    }
                    else if (nameDefault != null)
                    {
                        this.Name = __converter.ChangeType<string>(nameDefault);
                    }
                    else
                    {
                        this.Name = null;                                        
                    }
                }
                else
                {
                    this.Name = "";                    
                }
            }

            var descriptionValue = __store.GetPropertyObject("Description");
            if (descriptionValue != null)
            {
                if (descriptionValue is string descriptionText)
                {
                    this.Description = descriptionText;
                }
                else
                {
                    this.Description = __converter.ChangeType<string>(descriptionValue);
                }
            }
            else
            {
                if ((object)this is IPropertyDefault descriptionDefaults && descriptionDefaults.HasDefaultValue("Description"))
                {
                    var descriptionDefault = descriptionDefaults.GetDefaultValue("Description");
                    if (descriptionDefault is string descriptionDefaultText)
                    {
                        this.Description = descriptionDefaultText;
                    }
                    else if (descriptionDefault != null)
                    {
                        this.Description = __converter.ChangeType<string>(descriptionDefault);
                    }
                    else
                    {
                        this.Description = null;                                        
                    }
                }
                else
                {
                    // The remaining scalars fall back to null, matching their attribute defaults,
                    // so a value missing from the store clears whatever was set before.
                    this.Description = null;                    
                }
            }

            var commentValue = __store.GetPropertyObject("Comment");
            if (commentValue != null)
            {
                if (commentValue is string commentText)
                {
                    this.Comment = commentText;
                }
                else
                {
                    this.Comment = __converter.ChangeType<string>(commentValue);
                }
            }
            else
            {
                if ((object)this is IPropertyDefault commentDefaults && commentDefaults.HasDefaultValue("Comment"))
                {
                    var commentDefault = commentDefaults.GetDefaultValue("Comment");
                    if (commentDefault is string commentDefaultText)
                    {
                        this.Comment = commentDefaultText;
                    }
                    else if (commentDefault != null)
                    {
                        this.Comment = __converter.ChangeType<string>(commentDefault);
                    }
                    else
                    {
                        this.Comment = null;                                        
                    }
                }
                else
                {
                    this.Comment = null;                    
                }
            }

            // Source and Parent follow the same steps with Mri as the target type, so a stored
            // value that is already an Mri skips conversion.
            var sourceValue = __store.GetPropertyObject("Source");
            if (sourceValue != null)
            {
                if (sourceValue is ZallaRen.Common.Mri sourceMri)
                {
                    this.Source = sourceMri;
                }
                else
                {
                    this.Source = __converter.ChangeType<ZallaRen.Common.Mri>(sourceValue);
                }
            }
            else
            {
                if ((object)this is IPropertyDefault sourceDefaults && sourceDefaults.HasDefaultValue("Source"))
                {
                    var sourceDefault = sourceDefaults.GetDefaultValue("Source");
                    if (sourceDefault is ZallaRen.Common.Mri sourceDefaultMri)
                    {
                        this.Source = sourceDefaultMri;
                    }
                    else if (sourceDefault != null)
                    {
                        this.Source = __converter.ChangeType<ZallaRen.Common.Mri>(sourceDefault);
                    }
                    else
                    {
                        this.Source = null;                                        
                    }
                }
                else
                {
                    this.Source = null;                    
                }
            }

            var sourceIdValue = __store.GetPropertyObject("SourceId");
            if (sourceIdValue != null)
            {
                if (sourceIdValue is string sourceIdText)
                {
                    this.SourceId = sourceIdText;
                }
                else
                {
                    this.SourceId = __converter.ChangeType<string>(sourceIdValue);
                }
            }
            else
            {
                if ((object)this is IPropertyDefault sourceIdDefaults && sourceIdDefaults.HasDefaultValue("SourceId"))
                {
                    var sourceIdDefault = sourceIdDefaults.GetDefaultValue("SourceId");
                    if (sourceIdDefault is string sourceIdDefaultText)
                    {
                        this.SourceId = sourceIdDefaultText;
                    }
                    else if (sourceIdDefault != null)
                    {
                        this.SourceId = __converter.ChangeType<string>(sourceIdDefault);
                    }
                    else
                    {
                        this.SourceId = null;                                        
                    }
                }
                else
                {
                    this.SourceId = null;                    
                }
            }

            var parentValue = __store.GetPropertyObject("Parent");
            if (parentValue != null)
            {
                if (parentValue is ZallaRen.Common.Mri parentMri)
                {
                    this.Parent = parentMri;
                }
                else
                {
                    this.Parent = __converter.ChangeType<ZallaRen.Common.Mri>(parentValue);
                }
            }
            else
            {
                if ((object)this is IPropertyDefault parentDefaults && parentDefaults.HasDefaultValue("Parent"))
                {
                    var parentDefault = parentDefaults.GetDefaultValue("Parent");
                    if (parentDefault is ZallaRen.Common.Mri parentDefaultMri)
                    {
                        this.Parent = parentDefaultMri;
                    }
                    else if (parentDefault != null)
                    {
                        this.Parent = __converter.ChangeType<ZallaRen.Common.Mri>(parentDefault);
                    }
                    else
                    {
                        this.Parent = null;                                        
                    }
                }
                else
                {
                    this.Parent = null;                    
                }
            }

            var parentSourceIdValue = __store.GetPropertyObject("ParentSourceId");
            if (parentSourceIdValue != null)
            {
                if (parentSourceIdValue is string parentSourceIdText)
                {
                    this.ParentSourceId = parentSourceIdText;
                }
                else
                {
                    this.ParentSourceId = __converter.ChangeType<string>(parentSourceIdValue);
                }
            }
            else
            {
                if ((object)this is IPropertyDefault parentSourceIdDefaults && parentSourceIdDefaults.HasDefaultValue("ParentSourceId"))
                {
                    var parentSourceIdDefault = parentSourceIdDefaults.GetDefaultValue("ParentSourceId");
                    if (parentSourceIdDefault is string parentSourceIdDefaultText)
                    {
                        this.ParentSourceId = parentSourceIdDefaultText;
                    }
                    else if (parentSourceIdDefault != null)
                    {
                        this.ParentSourceId = __converter.ChangeType<string>(parentSourceIdDefault);
                    }
                    else
                    {
                        this.ParentSourceId = null;                                        
                    }
                }
                else
                {
                    this.ParentSourceId = null;                    
                }
            }

            var keyTypeValue = __store.GetPropertyObject("KeyType");
            if (keyTypeValue != null)
            {
                if (keyTypeValue is string keyTypeText)
                {
                    this.KeyType = keyTypeText;
                }
                else
                {
                    this.KeyType = __converter.ChangeType<string>(keyTypeValue);
                }
            }
            else
            {
                if ((object)this is IPropertyDefault keyTypeDefaults && keyTypeDefaults.HasDefaultValue("KeyType"))
                {
                    var keyTypeDefault = keyTypeDefaults.GetDefaultValue("KeyType");
                    if (keyTypeDefault is string keyTypeDefaultText)
                    {
                        this.KeyType = keyTypeDefaultText;
                    }
                    else if (keyTypeDefault != null)
                    {
                        this.KeyType = __converter.ChangeType<string>(keyTypeDefault);
                    }
                    else
                    {
                        this.KeyType = null;                                        
                    }
                }
                else
                {
                    this.KeyType = null;                    
                }
            }

            var listTypeValue = __store.GetPropertyObject("ListType");
            if (listTypeValue != null)
            {
                if (listTypeValue is string listTypeText)
                {
                    this.ListType = listTypeText;
                }
                else
                {
                    this.ListType = __converter.ChangeType<string>(listTypeValue);
                }
            }
            else
            {
                if ((object)this is IPropertyDefault listTypeDefaults && listTypeDefaults.HasDefaultValue("ListType"))
                {
                    var listTypeDefault = listTypeDefaults.GetDefaultValue("ListType");
                    if (listTypeDefault is string listTypeDefaultText)
                    {
                        this.ListType = listTypeDefaultText;
                    }
                    else if (listTypeDefault != null)
                    {
                        this.ListType = __converter.ChangeType<string>(listTypeDefault);
                    }
                    else
                    {
                        this.ListType = null;                                        
                    }
                }
                else
                {
                    this.ListType = null;                    
                }
            }

            var regionKeyValue = __store.GetPropertyObject("RegionKey");
            if (regionKeyValue != null)
            {
                if (regionKeyValue is string regionKeyText)
                {
                    this.RegionKey = regionKeyText;
                }
                else
                {
                    this.RegionKey = __converter.ChangeType<string>(regionKeyValue);
                }
            }
            else
            {
                if ((object)this is IPropertyDefault regionKeyDefaults && regionKeyDefaults.HasDefaultValue("RegionKey"))
                {
                    var regionKeyDefault = regionKeyDefaults.GetDefaultValue("RegionKey");
                    if (regionKeyDefault is string regionKeyDefaultText)
                    {
                        this.RegionKey = regionKeyDefaultText;
                    }
                    else if (regionKeyDefault != null)
                    {
                        this.RegionKey = __converter.ChangeType<string>(regionKeyDefault);
                    }
                    else
                    {
                        this.RegionKey = null;                                        
                    }
                }
                else
                {
                    this.RegionKey = null;                    
                }
            }

            // Merges the store's channels into the existing collection by channel id instead of
            // rebuilding it, so matched channels stay the same objects. Example: existing A and B,
            // stored B and C. B is reloaded in place, C is created and added, A is removed if
            // ShouldDelete allows, and then the collection is sorted.
            var channels = this.Channels;
            if (channels != null)
            {
                // Indexes the existing channels by AnalysisChannelId. Channels with a null id are
                // left out. With duplicate ids the later channel wins, so an earlier duplicate is
                // neither reloaded nor deleted.
                var channelByChannelId = new Dictionary<string, ListChannelProperties>();
                foreach(var item in channels)
                {
                    var channelId = item.AnalysisChannelId;
                    if(channelId!=null)
                    {
                       channelByChannelId[channelId] = item;
                    }
                }
                foreach (var item in __store.Channels)
                {
                    var id = item.Id;
                    // For a matching existing channel, the stored channel's LoadRecord receives it
                    // with the same converter and factory, so the existing object is updated in
                    // place.
                    if (channelByChannelId.TryGetValue(id,out var sourceItem))
                    {
                        item.LoadRecord<ListChannelProperties>(sourceItem,__converter, __factory);
                        // Removing the match marks it as seen, so whatever remains in the index
                        // afterwards has no counterpart in the store. A second stored channel with
                        // the same id then finds no match and gets a new object.
                        channelByChannelId.Remove(id);
                    }
                    else
                    {
                        // Create instance.
                        var newItemObject = __factory.Create(typeof(ListChannelProperties), id, item);
                        // A null result from the factory skips this stored channel entirely, so
                        // nothing is added for it.
                        if (newItemObject != null)
                        {
                        // The cast expects the factory to return a ListChannelProperties; any
                        // other object throws InvalidCastException.
                        var newItem = (ListChannelProperties)newItemObject;                        
                        // The load happens before the id is assigned, so the store's id wins over
                        // anything the loaded record set.
                        item.LoadRecord<ListChannelProperties>(newItem, __converter, __factory);
                        // Set Channel Id explicitly, even if it was not part of the data.                        
                        newItem.AnalysisChannelId = id;
                        // ShouldAdd, when present, can veto the new channel after it has been
                        // fully loaded. A vetoed channel is never added to the collection.
                        if (__factory.ShouldAdd == null || __factory.ShouldAdd(id, newItem))
                        {
                            channels.Add(newItem);
                        }
                        }
                    }
                }
                // Existing channels with no stored counterpart are removed unless ShouldDelete is
                // present and returns false for them. The loop walks the index rather than the
                // collection, so removing from the collection inside it is allowed.
                foreach(var item in channelByChannelId.Values)
                {
                    if(__factory.ShouldDelete == null || __factory.ShouldDelete(item))
                    {
                       channels.Remove(item);
                    }
                }
                // Sorting runs after all additions and removals, so the final order comes from
                // OrderedChannelSorter rather than from the order of channels in the store.
                OrderedChannelSorter.Sort(channels);
            }
            (this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
