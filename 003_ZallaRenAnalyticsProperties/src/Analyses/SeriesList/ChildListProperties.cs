using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    /// <summary>
    /// Analysis properties used by the Series list analysis when generating nested lists
    /// </summary>
    /// <remarks> Described for <see cref="ChildListProperties"/></remarks>
    public class ChildListProperties : ListPropertiesBase
    {
        /// <summary>
        /// Keeps a read-only reference to the parent instance
        /// </summary>
        public ListProperties Parent
        {
            get => m_parent;
            set => this.UpdateProperty(ref m_parent, value, "Parent");
        }
        private ListProperties m_parent;

        /// <summary>
        /// <inheritdoc/>
        /// <para>This property shadows the parents <see cref="ListProperties.AttributeKey"/> property, and will return the value of that</para>
        /// </summary>
        public override string AttributeKey => Parent?.AttributeKey;

        /// <summary>
        /// This property is shadowed from the parent, and the setter throws an exception if accessed
        /// </summary>
        public override string Family
        {
            // This needs Parent to be set, or the getter throws NullReferenceException. The setter
            // always throws NotImplementedException.
            get => Parent.Family;
            set => throw new NotImplementedException();
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<ChildListChannelProperties> Channels { get; } = new ObservableCollection<ChildListChannelProperties>();

        public override IEnumerable<IListChannelProperties> ListItems => Channels;

        /// <summary>
        /// True indicates that this instance is a child list
        /// </summary>
        public override bool IsChildList => true;

        static ChildListProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<ChildListProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Applies these properties to the <paramref name="target"/> instance. Refer to <see cref="ListPropertiesBase.ApplyTo(ListPropertiesBase,IRecordFactory,Func{object,string,bool})"/> in this class.
        /// </summary>
        public override void ApplyTo(ListPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            base.ApplyTo(target, recordFactory, filter);

            if (!(target is ChildListProperties target_c))
            {
                return;
            }

            // Channels has no setter, so the source channels are applied into the target's
            // existing collection.
            if (filter == null || filter(this, "Channels"))
            {
                ObservableCollection<ChildListChannelProperties> source = this.Channels;
                ObservableCollection<ChildListChannelProperties> target1 = target_c.Channels;

                if (source == null)
                {
                    throw new ArgumentException("Channel source list 'Channels' must not be null.");
                }

                if (target1 == null)
                {
                    throw new ArgumentException("Channel target list 'Channels' must not be null.");
                }

                ManuscriptUtilities.ForEach(source, target1, recordFactory, filter);
            }
        }

        /// <summary>
        /// Applies any variables to this instance. The method will only be called when this instance has at least one string-typed
        /// properties with a possible non-null value.
        /// </summary>
        /// <param name="__store">The property store</param>
        /// <param name="__variables">The available source variables</param>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ListPropertiesBase), __store, __variables, __converter);

            // Each channel store is updated and then written back into the list store, so the
            // substituted values persist.
            foreach (AnalysisChannelProperties channelStore in __store.Channels)
            {
                channelStore.ApplyVariables(typeof(ChildListChannelProperties), __variables, __converter);
                __store.StoreChannelProperties(channelStore);
            }
        }

        /// <summary>
        /// Applies the imported records, based on the supplied <paramref name="__store"/>, to this instance.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Base properties load first, then the channels are matched to existing ones by
            // AnalysisChannelId.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            // Load property: Channels
            { /* Create a separate scope for variable names */
                var listChannelsObject = this.Channels;

                if (listChannelsObject != null)
                {
                    // Existing channels without an id are never matched, so they are neither
                    // reloaded nor removed. When ids repeat, only the last channel with that id is
                    // tracked.
                    var oldChannels = new Dictionary<string, ChildListChannelProperties>();
                    foreach (var oldChannel in listChannelsObject)
                    {
                        var id = oldChannel.AnalysisChannelId;
                        if (id != null)
                        {
                            oldChannels[id] = oldChannel;
                        }
                    }

                    foreach (AnalysisChannelProperties channelStore in __store.Channels)
                    {
                        string id = channelStore.Id;
                        // A stored channel with a null id throws here, because Dictionary rejects
                        // null keys. A matched channel is reloaded in place and dropped from the
                        // leftovers.
                        if (oldChannels.TryGetValue(id, out var value))
                        {
                            channelStore.LoadRecord(value, __converter, __factory);
                            oldChannels.Remove(id);
                        }
                        else
                        {
                            // The factory may return null, and the item is then skipped. The id is
                            // set again after loading so it always matches the stored channel's
                            // id.
                            var newItem = (ChildListChannelProperties)__factory.Create(typeof(ChildListChannelProperties), id, channelStore);

                            if (newItem != null)
                            {
                                channelStore.LoadRecord(newItem, __converter, __factory);
                                newItem.AnalysisChannelId = id;

                                // The factory's ShouldAdd can veto the addition. The item is still
                                // loaded before that check.
                                if (__factory.ShouldAdd == null || __factory.ShouldAdd(id, newItem))
                                {
                                    listChannelsObject.Add(newItem);
                                }
                            }
                        }
                    }

                    // Remove the remaining channel properties
                    foreach (var oldChannel in oldChannels.Values)
                    {
                        // Channels missing from the store are removed unless ShouldDelete
                        // declines.
                        if (__factory.ShouldDelete == null || __factory.ShouldDelete(oldChannel))
                        {
                            listChannelsObject.Remove(oldChannel);
                        }
                    }
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
