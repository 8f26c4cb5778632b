/*
 * Holds binder-level settings: an EmbedDocuments flag, two nested objects (Defaults and Template)
 * and an observable list of binder items kept under Channels. ApplyTo copies all of these onto
 * another BinderProperties. The nested objects are copied into the target's own instances, because
 * they have no setters, and the item lists are handed to ManuscriptUtilities.ForEachIndex.
 * ApplyVariablesGenerated works on a raw store rather than an instance, pushing document variables
 * into the base properties, each channel and both nested trees. LoadRecordFromStoreGenerated reads
 * the store back into this object and reconciles the item list against the store's channels by id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public partial class BinderProperties : VariableProperties
    {
        // Parameterless constructor

        public BinderProperties()
            : this(new BinderDefaultProperties(), new BinderTemplateProperties())
        {
        }

        /// <summary>
        /// The collection is get-only and created once, so copying and loading change its contents
        /// in place and never swap in a new list.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<BinderItemPropertiesBase> Channels { get; } = new();

        /// <summary>
        /// Defaults and Template have no setter, so this constructor is the only place they are
        /// set; subclasses can pass their own instances, while the public constructor passes fresh
        /// ones.
        /// </summary>
        protected BinderProperties(BinderDefaultProperties defaults, BinderTemplateProperties template)
        {
            Defaults = defaults;
            Template = template;
        }

        [ManuscriptNestedProperty]
        public BinderDefaultProperties Defaults { get; }

        [ManuscriptNestedProperty]
        public BinderTemplateProperties Template { get; }

        /// <summary>
        /// Get or Sets whether the documents should be embedded in the manuscript.
        /// </summary>
        [ObservableProperty]
        [property: ManuscriptProperty("", Default = false)]
        private bool m_embedDocuments;

        /// <summary>
        /// Registering here means ManuscriptUtilities can find this type's variable step before any
        /// instance or static member of BinderProperties is first used.
        /// </summary>
        static BinderProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<BinderProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Copies all the properties from this instance to <paramref name="target"/>.
        /// </summary>
        /// <param name="target">The target object to copy the properties on to.</param>
        /// <param name="recordFactory">Source of new classes that can be stored in channels.</param>
        /// <param name="filter">An optional filter lambda that returns true if the property should be transferred to the target.</param>
        public override void ApplyTo(VariableProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // The base members are copied first. If the target turns out to be some other
            // VariableProperties subclass, the check below returns, so only those base members are
            // copied.
            base.ApplyTo(target, recordFactory, filter);

            if (!(target is BinderProperties typedTarget))
                return;

            // The filter receives this source and the property name; returning false skips that
            // property on the target.
            if (filter == null || filter.Invoke(this, nameof(EmbedDocuments)))
                typedTarget.EmbedDocuments = EmbedDocuments;

            // Defaults is copied member by member into the target's existing instance. A null
            // instance on either side throws ArgumentException, but only when the filter lets
            // Defaults through.
            if (filter == null || filter.Invoke(this, nameof(Defaults)))
            {
                var sourceDefaults = Defaults;
                if (sourceDefaults == null)
                    throw new ArgumentException("Nested property 'Defaults' in source must not be null.");
                var targetDefaults = typedTarget.Defaults;
                if (targetDefaults == null)
                    throw new ArgumentException("Nested target property 'Defaults' must not be null because it does not have a setter.");
                ManuscriptUtilities.ApplyProperties2<BinderDefaultProperties>(sourceDefaults, targetDefaults, recordFactory, filter);
            }

            // Template follows the same rule as Defaults: it is copied into the target's instance,
            // and a null instance on either side throws only when the filter allows it.
            if (filter == null || filter.Invoke(this, nameof(Template)))
            {
                var sourceTemplate = Template;
                if (sourceTemplate == null)
                    throw new ArgumentException("Nested property 'Template' in source must not be null.");
                var targetTemplate = typedTarget.Template;
                if (targetTemplate == null)
                    throw new ArgumentException("Nested target property 'Template' must not be null because it does not have a setter.");
                ManuscriptUtilities.ApplyProperties2<BinderTemplateProperties>(sourceTemplate, targetTemplate, recordFactory, filter);
            }

            // Both lists are checked before the helper is called; the factory goes with them so
            // the helper has a source of new items.
            if (filter == null || filter.Invoke(this, nameof(Channels)))
            {
                var sourceChannels = Channels;
                var targetChannels = typedTarget.Channels;
                if (sourceChannels == null)
                    throw new ArgumentException("Channel source list 'Channels' must not be null.");
                if (targetChannels == null)
                    throw new ArgumentException("Channel target list 'Channels' must not be null.");
                ManuscriptUtilities.ForEachIndex<BinderItemPropertiesBase>(sourceChannels, targetChannels, recordFactory, filter);
            }
        }

        /// <summary>
        /// The steps run in order: base VariableProperties variables first, then each channel's
        /// store with BinderItemPropertiesBase variables, then the nested Defaults and Template
        /// trees. Each changed channel or tree is written back into __store.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(VariableProperties), __store, __variables, __converter);

            // Each channel is processed and then stored back with StoreChannelProperties, so the
            // result lands in __store rather than only in the channel object.
            foreach (AnalysisChannelProperties __channel in __store.Channels)
            {
                ((ManuscriptPropertiesBase)__channel).ApplyVariables(typeof(BinderItemPropertiesBase), __variables, __converter);
                __store.StoreChannelProperties(__channel);
            }

            // When there is no nested Defaults entry this is skipped. Otherwise the processed tree
            // is stored again under the same key, because the load step later reads that key as an
            // ImmutableSearchTree.
            if (__store.TryGetNestedProperty("Defaults", out ManuscriptPropertiesBase __nestedDefaults))
            {
                __nestedDefaults.ApplyVariables(typeof(BinderDefaultProperties), __variables, __converter);
                __store.StoreProperty("Defaults", (object)(ImmutableSearchTree<string, object>)__nestedDefaults.ManuscriptPropertyStore);
            }

            if (__store.TryGetNestedProperty("Template", out ManuscriptPropertiesBase __nestedTemplate))
            {
                __nestedTemplate.ApplyVariables(typeof(BinderTemplateProperties), __variables, __converter);
                __store.StoreProperty("Template", (object)(ImmutableSearchTree<string, object>)__nestedTemplate.ManuscriptPropertyStore);
            }
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            // EmbedDocuments is resolved in order: a stored bool is used as is and any other
            // stored value goes through ChangeType<bool>; failing that, a default from
            // IPropertyDefault is used when this implements it; otherwise the value is false.
            var __propertyValue = __store.GetPropertyObject("EmbedDocuments");
            if (__propertyValue != null)
            {
                if (__propertyValue is bool) { var tobj = (bool)__propertyValue; EmbedDocuments = tobj; }
                else { EmbedDocuments = __converter.ChangeType<bool>(__propertyValue); }
            }
            else
            {
                if (this is IPropertyDefault __tPropertyDefaultStore && __tPropertyDefaultStore.HasDefaultValue("EmbedDocuments"))
                {
                    var __propertyDefaultValueObj = __tPropertyDefaultStore.GetDefaultValue("EmbedDocuments");
                    // A default that exists but is null matches neither branch, so EmbedDocuments
                    // keeps its current value.
                    if (__propertyDefaultValueObj is bool) { var tobj = (bool)__propertyDefaultValueObj; EmbedDocuments = tobj; }
                    else if (__propertyDefaultValueObj != null) { EmbedDocuments = __converter.ChangeType<bool>(__propertyDefaultValueObj); }
                }
                else
                {
                    EmbedDocuments = false;
                }
            }

            // The as-cast gives null when the entry is missing or not a tree. Defaults is then
            // still loaded, but from an empty tree wrapped in a temporary
            // AnalysisChannelProperties named "Defaults".
            var __defaultsTree = __store.GetPropertyObject("Defaults") as ImmutableSearchTree<string, object>;
            var __defaults = Defaults;
            if (__defaults != null)
            {
                ((ManuscriptPropertiesBase)new AnalysisChannelProperties("Defaults", __defaultsTree ?? ImmutableSearchTree<string, object>.Empty)).LoadRecord<BinderDefaultProperties>(__defaults, __converter, __factory);
            }

            var __templateTree = __store.GetPropertyObject("Template") as ImmutableSearchTree<string, object>;
            var __template = Template;
            if (__template != null)
            {
                ((ManuscriptPropertiesBase)new AnalysisChannelProperties("Template", __templateTree ?? ImmutableSearchTree<string, object>.Empty)).LoadRecord<BinderTemplateProperties>(__template, __converter, __factory);
            }

            // Items are matched to store channels by id. Example: the list holds ids A and B and
            // the store has channels B and C. B is reloaded in place, C is created and added, and
            // A is left over as stale, so it is removed unless ShouldDelete says no. The list is
            // then sorted.
            var __channels = Channels;
            if (__channels != null)
            {
                // Items with a null id are not indexed, so they are never reloaded or removed.
                // When two items share an id, the later one replaces the earlier in the map, and
                // the earlier one is left untouched.
                var __existingById = new Dictionary<string, BinderItemPropertiesBase>();
                foreach (var __item in __channels)
                {
                    var __itemId = __item.AnalysisChannelId;
                    if (__itemId != null)
                        __existingById[__itemId] = __item;
                }

                foreach (AnalysisChannelProperties __channel in __store.Channels)
                {
                    var __channelId = __channel.Id;
                    if (__existingById.TryGetValue(__channelId, out var __existing))
                    {
                        ((ManuscriptPropertiesBase)__channel).LoadRecord<BinderItemPropertiesBase>(__existing, __converter, __factory);
                        // Removing the matched id leaves only unmatched items for the stale pass.
                        // A second store channel with the same id no longer matches and gets a
                        // newly created item instead.
                        __existingById.Remove(__channelId);
                    }
                    else
                    {
                        // The factory may return null; in that case the channel is skipped and
                        // nothing is added.
                        var __created = (BinderItemPropertiesBase)__factory.Create(typeof(BinderItemPropertiesBase), __channelId, __channel);
                        if (__created != null)
                        {
                            ((ManuscriptPropertiesBase)__channel).LoadRecord<BinderItemPropertiesBase>(__created, __converter, __factory);
                            // This is set after LoadRecord, so the new item always ends up with
                            // the channel's Id whatever the load wrote.
                            __created.AnalysisChannelId = __channelId;
                            if (__factory.ShouldAdd == null || __factory.ShouldAdd.Invoke(__channelId, __created))
                                __channels.Add(__created);
                        }
                    }
                }

                foreach (var __stale in __existingById.Values)
                {
                    if (__factory.ShouldDelete == null || __factory.ShouldDelete.Invoke(__stale))
                        __channels.Remove(__stale);
                }

                // New items were appended at the end above, so the list goes to
                // OrderedChannelSorter only after all adds and removals.
                OrderedChannelSorter.Sort<BinderItemPropertiesBase>(__channels);
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
