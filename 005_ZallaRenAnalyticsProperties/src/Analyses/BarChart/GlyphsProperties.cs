/*
 * Holds bar chart glyph settings: a map from index to value id and a list of per-channel glyph
 * records. ApplyTo copies both onto another instance, and an optional filter can skip either one.
 * The static constructor registers a hook that applies variables to every channel of a store.
 * LoadRecordFromStoreGenerated matches Channels to the store's channels by id, then reloads,
 * creates or removes records.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
#nullable enable
namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    public class GlyphsProperties : PropertyChangedBase, IGeneratedApplyProperties<GlyphsProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        public GlyphsProperties()
        {
        }
        private IReadOnlyDictionary<int, string> m_indexToValueId;
        [PresentationProperty()]
        public IReadOnlyDictionary<int, string> IndexToValueId
        {
            get {
                return m_indexToValueId;
            }
            set {
                // The same name string is used as the filter key in ApplyTo.
                UpdateProperty(ref m_indexToValueId, value, "IndexToValueId");
            }
        }
        [ManuscriptChannelsProperty()]
        public ObservableCollection<GlyphProperties> Channels { get; protected init; } = new ObservableCollection<GlyphProperties>();
        static GlyphsProperties()
        {
            // The static constructor runs before the first instance or static access, so the
            // variable hook is registered before any instance can be used.
            ManuscriptUtilities.RegisterApplyVariables<GlyphsProperties>(ApplyVariablesGenerated);
        }
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool>? filter)
        {
            // This cast throws InvalidCastException if target is not a GlyphsProperties.
            ApplyTo((GlyphsProperties)target, recordFactory, filter);
        }
        public virtual void ApplyTo(GlyphsProperties target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            // The filter gets this source object and the property name. A false result leaves the
            // target's value unchanged, and a null filter copies everything.
            if (filter == null || filter(this, "IndexToValueId"))
            {
                // Only the reference is assigned, so both instances share one dictionary.
                target.IndexToValueId = IndexToValueId;
            }
            if (filter == null || filter(this, "Channels"))
            {
                ObservableCollection<GlyphProperties> _sources = Channels;
                ObservableCollection<GlyphProperties> _targets = target.Channels;
                if (_sources == null)
                {
                    throw new ArgumentException("Channel source list 'Channels' must not be null.");
                }
                if (_targets == null)
                {
                    throw new ArgumentException("Channel target list 'Channels' must not be null.");
                }
                // The factory and the same filter are handed on for the per-channel copy.
                ManuscriptUtilities.ForEach<GlyphProperties>(_sources, _targets, recordFactory, filter);
            }
        }
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase? __store, IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>? __variables, global::ZallaRen.Common.IConverter? __converter)
        {
            // Each store channel gets the variables applied as a GlyphProperties and is then
            // written back through StoreChannelProperties.
            foreach (var __channel in __store.Channels)
            {
                ((ManuscriptPropertiesBase)__channel).ApplyVariables(typeof(GlyphProperties), __variables, __converter);
                __store.StoreChannelProperties(__channel);
            }
        }
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, IRecordFactory? __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, IRecordFactory? __factory)
        {
            var _channels = Channels;
            if (_channels != null)
            {
                // Records are keyed by AnalysisChannelId. Records with a null id are never matched
                // or deleted. With duplicate ids the last record wins, so the earlier ones are
                // neither reloaded nor removed.
                Dictionary<string, GlyphProperties> _foundRecordsById = new Dictionary<string, GlyphProperties>();
                foreach (var __record in _channels)
                {
                    var __id = __record.AnalysisChannelId;
                    if (__id != null)
                    {
                        _foundRecordsById[__id] = __record;
                    }
                }
                foreach (var __channel in __store.Channels)
                {
                    var __id = __channel.Id;
                    if (_foundRecordsById.TryGetValue(__id, out var __foundRecord))
                    {
                        ((ManuscriptPropertiesBase)__channel).LoadRecord<GlyphProperties>(__foundRecord, __converter, __factory);
                        // Removing the match leaves only unmatched records for the delete pass. A
                        // second store channel with the same id then gets a new record.
                        _foundRecordsById.Remove(__id);
                    }
                    else
                    {
                        GlyphProperties? __newRecord = (GlyphProperties?)__factory.Create(typeof(GlyphProperties), __id, __channel);
                        if (__newRecord != null)
                        {
                            ((ManuscriptPropertiesBase)__channel).LoadRecord<GlyphProperties>(__newRecord, __converter, __factory);
                            // The id is set after loading so that the next load matches this
                            // record.
                            __newRecord.AnalysisChannelId = __id;
                            if (__factory.ShouldAdd == null || __factory.ShouldAdd(__id, __newRecord))
                            {
                                _channels.Add(__newRecord);
                            }
                        }
                    }
                }
                // For example, if the store has A and B and Channels holds A and C, then A is
                // reloaded, B is created if ShouldAdd allows, and C is removed if ShouldDelete
                // allows.
                foreach (var __unusedRecord in _foundRecordsById.Values)
                {
                    if (__factory.ShouldDelete == null || __factory.ShouldDelete(__unusedRecord))
                    {
                        _channels.Remove(__unusedRecord);
                    }
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
