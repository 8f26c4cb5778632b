/*
 * Describes a debug analysis as a tree. DebugProperties holds a collection of lists, each list
 * holds a collection of child channels, and each level carries a description, an error message and
 * metadata for display. ApplyTo copies values down this tree. Nested collections have no setter,
 * so they are merged in place through ManuscriptUtilities.ApplyProperties2. Variable application
 * and record loading reach into the nested store for each collection and hand it to the
 * collection's own handling. Each level's Id starts as a new GUID string.
 */
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZallaRen.AnalyticsProperties.Analyses.DebugAnalysis
{
    /// <summary>
    /// One child channel in the debug tree. It adds display strings and metadata to the
    /// ListChannelBase properties.
    /// </summary>
    public class DebugChildChannelProperties : ListChannelBase, IChannelItem
    {
        /// <summary>
        /// Every new instance gets its own GUID string. IChannelItem.AnalysisChannelId reads and
        /// writes this same value.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string Id { get; set; } = Guid.NewGuid().ToString();
        /// <summary>
        /// Starts true, so the metadata shows as collapsed until it is changed.
        /// </summary>
        private bool m_isMetaCollapsed = true;

        string IChannelItem.AnalysisChannelId
        {
            get => Id;
            set => Id = value;
        }

        [PresentationProperty]
        public String Description
        {
            get;
            set;
        }

        [PresentationProperty]
        public string ErrorMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Computed again on every read from the current ListMeta. It is empty when ListMeta is
        /// null.
        /// </summary>
        public string DisplayListMeta => FormatListMeta(this.ListMeta);

        [PresentationProperty]
        public MetaAttributeCollection? ListMeta
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike the auto-properties here, writes go through UpdateProperty. It is not copied by
        /// ApplyTo.
        /// </summary>
        public bool IsMetaCollapsed
        {
            get => this.m_isMetaCollapsed;
            set => this.UpdateProperty(ref this.m_isMetaCollapsed, value);
        }

        /// <summary>
        /// Writes one line per key as "key=" followed by each value's text, with no separator
        /// between values. A key "a" with values 1 and 2 gives "a=12" and then a line break. Null
        /// metadata gives an empty string.
        /// </summary>
        public static string FormatListMeta(MetaAttributeCollection? meta)
        {
            if (meta == null)
                return String.Empty;

            StringBuilder result = new StringBuilder();

            foreach (KeyValuePair<string, List<object>> meta_item in meta)
            {
                result.Append(meta_item.Key).Append('=');

                foreach (object val in meta_item.Value)
                {
                    result.Append(val);

                }
                result.AppendLine();
            }

            return result.ToString();
        }
        /// <summary>
        /// Registers this type's variable hook once, before the type is first used.
        /// </summary>
        static DebugChildChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<DebugChildChannelProperties>(ApplyVariablesGenerated);
        }

        public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory,
            Func<object, string, bool> filter = null)
        {
            if (target is null)
                throw new ArgumentNullException("target");

            base.ApplyTo(target, recordFactory, filter);

            // Base properties are already copied. Only a DebugChildChannelProperties target also
            // receives Description, ErrorMessage and ListMeta.
            if (target is not DebugChildChannelProperties target_typed)
                return;

            if (filter == null || filter(this, "Description"))
                target_typed.Description = this.Description;

            if (filter == null || filter(this, "ErrorMessage"))
                target_typed.ErrorMessage = this.ErrorMessage;

            if (filter == null || filter(this, "ListMeta"))
                target_typed.ListMeta = this.ListMeta;
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
        }
    }
    /// <summary>
    /// One list in the debug tree. It owns a nested collection of child channels and exposes the
    /// family taken from its metadata.
    /// </summary>
    public class DebugListChannelProperties : ListChannelBase, IChannelItem
    {
        [ManuscriptChannelIdProperty]
        public string Id
        {
            get;
            set;
        } = Guid.NewGuid().ToString();

        /// <summary>
        /// Read-only and created with the instance. ApplyTo and loading therefore fill the existing
        /// collection and never replace it.
        /// </summary>
        [ManuscriptNestedProperty]
        public NestedItems<DebugChildChannelProperties> Channels
        {
            get;
        } = new NestedItems<DebugChildChannelProperties>();

        string IChannelItem.AnalysisChannelId
        {
            get => Id;
            set => Id = value;
        }

        /// <summary>
        /// Null when ListMeta is null.
        /// </summary>
        public string Family
        {
            get => this.ListMeta?.Family;
        }

        [PresentationProperty]
        public String Description
        {
            get;
            set;
        }

        [PresentationProperty]
        public string ErrorMessage
        {
            get;
            set;
        }

        [PresentationProperty]
        public ListMetadata? ListMeta
        {
            get;
            set;
        }

        static DebugListChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<DebugListChannelProperties>(ApplyVariablesGenerated);
        }

        public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory,
            Func<object, string, bool> filter = null)
        {
            if (target is null)
                throw new ArgumentNullException("target");

            base.ApplyTo(target, recordFactory, filter);

            if (target is not DebugListChannelProperties target_typed)
                return;

            if (filter == null || filter(this, "Description"))
                target_typed.Description = this.Description;

            if (filter == null || filter(this, "ErrorMessage"))
                target_typed.ErrorMessage = this.ErrorMessage;

            if (filter == null || filter(this, "ListMeta"))
                target_typed.ListMeta = this.ListMeta;

            // Channels is not assigned. Its items are merged into the target's existing
            // collection, and the same filter is passed down to the children. A null collection on
            // either side throws ArgumentException.
            if (filter == null || filter(this, "Channels"))
            {
                NestedItems<DebugChildChannelProperties> sourceItem =
                    this.Channels ?? throw new ArgumentException("Nested property 'Channels' in source must not be null.");
                NestedItems<DebugChildChannelProperties> targetItem =
                    target_typed.Channels ?? throw new ArgumentException("Nested target property 'Channels' must not be " +
                    "null because it does not have a setter.");

                ManuscriptUtilities.ApplyProperties2(sourceItem, targetItem, recordFactory, filter);
            }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);

            // Only runs when the store has a nested entry for Channels. Variables are applied to
            // it as the child collection's type, and it is then stored back under "Channels" so
            // the parent store holds the result.
            if (__store.TryGetNestedProperty("Channels", out ManuscriptPropertiesBase Channels_store))
            {
                Channels_store.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.NestedItems<global::ZallaRen.AnalyticsProperties.Analyses.DebugAnalysis.DebugChildChannelProperties>),
                __variables, __converter);
                __store.StoreProperty("Channels", Channels_store.ManuscriptPropertyStore);
            }

        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // A missing entry, or one that is not an ImmutableSearchTree, gives null here. The
            // empty tree is then used, so the child collection is still loaded.
            ImmutableSearchTree<string, object> channelsTree = __store.GetPropertyObject("Channels") as ImmutableSearchTree<string, object>;
            NestedItems<DebugChildChannelProperties> channels = this.Channels;
            if (channels != null)
            {
                AnalysisChannelProperties channelsProperties = new AnalysisChannelProperties("Channels", channelsTree ?? ImmutableSearchTree<string, object>.Empty);
                channelsProperties.LoadRecord(channels, __converter, __factory);
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();

        }
    }
}
namespace ZallaRen.AnalyticsProperties.Analyses.DebugAnalysis
{
    /// <summary>
    /// The root of the debug settings. Its only property is the nested collection of lists.
    /// </summary>
    public class DebugProperties : PropertyChangedBase, IGeneratedApplyProperties<DebugProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        [ManuscriptNestedProperty]
        public NestedItems<DebugListChannelProperties> Lists
        {
            get;
        } = new NestedItems<DebugListChannelProperties>();

        static DebugProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<DebugProperties>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            this.ApplyTo((DebugProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo(DebugProperties target, IRecordFactory recordFactory,
            Func<object, string, bool> filter = null)
        {
            if (target is null)
                throw new ArgumentNullException("target");

            // As with Channels, Lists has no setter, so its items are merged into the target's
            // existing collection through ApplyProperties2, with the filter passed down.
            if (filter == null || filter(this, "Lists"))
            {
                NestedItems<DebugListChannelProperties> sourceItem =
                    this.Lists ?? throw new ArgumentException("Nested property 'Lists' in source must not be null.");
                NestedItems<DebugListChannelProperties> targetItem =
                    target.Lists ?? throw new ArgumentException("Nested target property 'Lists' must not be " +
                    "null because it does not have a setter.");

                ManuscriptUtilities.ApplyProperties2(sourceItem, targetItem, recordFactory, filter);
            }
        }

        // build-time generated members
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // When the store has no nested "Lists" entry, no variables are applied below this
            // level.
            if (__store.TryGetNestedProperty("Lists", out ManuscriptPropertiesBase Lists_store))
            {
                Lists_store.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.NestedItems<global::ZallaRen.AnalyticsProperties.Analyses.DebugAnalysis.DebugListChannelProperties>), __variables, __converter);
                __store.StoreProperty("Lists", Lists_store.ManuscriptPropertyStore);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Loads the lists from their nested tree, using the empty tree when none is stored.
            // IManuscriptPropertiesState is told the load is done only after the lists are loaded.
            ImmutableSearchTree<string, object> listsTree = __store.GetPropertyObject("Lists") as ImmutableSearchTree<string, object>;
            NestedItems<DebugListChannelProperties> lists = this.Lists;
            if (lists != null)
            {
                AnalysisChannelProperties listsProperties = new AnalysisChannelProperties("Lists", listsTree ?? ImmutableSearchTree<string, object>.Empty);
                listsProperties.LoadRecord(lists, __converter, __factory);
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();

        }

    }
}
