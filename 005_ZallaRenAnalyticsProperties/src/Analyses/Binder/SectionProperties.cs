using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties.Analyses.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public class SectionProperties : BlockProperties
    {
        public SectionProperties()
        {
            // The constructor fixes the block kind as a section.
            BlockType = BlockType.Section;
        }

        /// <summary>
        /// Getter-only and never replaced, so bindings stay attached and loading or copying must
        /// fill this collection in place. Stored as channels, like the other container lists.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<BlockProperties> Channels { get; } = new ObservableCollection<BlockProperties>();

        /// <summary>
        /// Copies the base values, then the child blocks through ForEachIndex when the target is a
        /// section too.
        /// </summary>
        public override void ApplyTo(OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            base.ApplyTo(target, recordFactory, filter);
            if (target is SectionProperties section && (filter == null || filter(this, nameof(Channels))))
            {
                ManuscriptUtilities.ForEachIndex<BlockProperties>(Channels, section.Channels, recordFactory, filter);
            }
        }

        /// <summary>
        /// Loads the child blocks: stored children update the ones with the same id, new ones come
        /// from the factory, and children no longer stored are removed.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            var __channels = Channels;
            var dictionary = new Dictionary<string, BlockProperties>();
            foreach (var item in __channels)
            {
                if (item.AnalysisChannelId is { } _id)
                {
                    dictionary[_id] = item;
                }
            }

            foreach (var item in __store.Channels)
            {
                var _id = item.Id;
                if (dictionary.TryGetValue(_id, out var match))
                {
                    item.LoadRecord(match, __converter, __factory);
                    dictionary.Remove(_id);
                    continue;
                }

                var record = (BlockProperties)__factory.Create(typeof(BlockProperties), _id, item);
                if (record != null)
                {
                    item.LoadRecord(record, __converter, __factory);
                    record.AnalysisChannelId = _id;
                    if (__factory.ShouldAdd == null || __factory.ShouldAdd(_id, record))
                    {
                        __channels.Add(record);
                    }
                }
            }

            foreach (var doomed in dictionary.Values)
            {
                if (__factory.ShouldDelete == null || __factory.ShouldDelete(doomed))
                {
                    __channels.Remove(doomed);
                }
            }

            OrderedChannelSorter.Sort(__channels);
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
