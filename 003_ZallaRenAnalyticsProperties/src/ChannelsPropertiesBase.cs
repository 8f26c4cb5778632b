#pragma warning disable IDE0130 // Namespace does not match folder structure

using ZallaRen.AnalyticsProperties.Analyses;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.AnalyticsProperties {

    /// <summary>
    /// Base class for ChannelsProperties.
    /// 
    /// There types are generated and each analysis has a type owning the channel properties.
    /// 
    /// They are used by the and analyses referenced in analyses 
    /// and defines how they get and sets their parameters.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Static part.")]
    public class ChannelsPropertiesBase<T> : PropertyChangedBase, IGeneratedApplyProperties<ChannelsPropertiesBase<T>>, IGeneratedApplyProperties, IGeneratedLoadRecord where T : IChannelItem {

        /// <summary>
        /// Static constructor is used to add information about generated properties to the manuscript system.
        /// </summary>
        static ChannelsPropertiesBase() {
            // The static constructor runs once per closed generic type, so each T registers its
            // own apply-variables callback before the first instance is used.
            ManuscriptUtilities.RegisterApplyVariables<ChannelsPropertiesBase<T>>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter) {
            // The cast throws InvalidCastException when target is not the same closed
            // ChannelsPropertiesBase<T> type.
            ApplyTo((ChannelsPropertiesBase<T>)target, recordFactory, filter);
        }

        /// <summary>
        /// Applies the properties to the target object. Normally target is not null.
        /// </summary>
        /// <param name="target">Target must be instance of the same type as the prototype.</param>
        /// <param name="recordFactory">Supplies access to data and services.</param>
        /// <param name="filter">Filter callback which determine if properties will be applied or not.</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public virtual void ApplyTo(ChannelsPropertiesBase<T> target, IRecordFactory recordFactory, Func<object, string, bool> filter = null) {
            if (target is null) {
                throw new ArgumentNullException(nameof(target));
            }
            // A null filter applies everything. Otherwise the filter decides for this object under
            // the name "Channels", and the null checks below run only when it agrees.
            if (filter is null || filter(this, "Channels")) {
                var source = Channels;
                var targetChannels = target.Channels;
                if (source is null) {
                    throw new ArgumentException("Channel source list 'Channels' must not be null.");
                }
                if (targetChannels is null) {
                    throw new ArgumentException("Channel target list 'Channels' must not be null.");
                }
                ManuscriptUtilities.ForEach<T>(source, targetChannels, recordFactory, filter);
            }
        }

        /// <summary>
        /// Called by the data provider to apply variables.
        /// </summary>
        static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter) {
            // Each channel is written back to the store right after its variables are applied, so
            // the store holds the updated values.
            foreach (var channel in __store.Channels) {
                channel.ApplyVariables(typeof(T), __variables, __converter);
                __store.StoreChannelProperties(channel);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory) {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }
        /// <summary>
        /// Loads the properties from the store using the converter and a factory.
        /// </summary>
        /// <param name="__store">Source of data.</param>
        /// <param name="__converter">Convert objects to target types.</param>
        /// <param name="__factory">Can create new records.</param>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory) {
            var targetChannels = Channels;
            if (targetChannels != null) {
                // Target records are keyed by channel id. Records with a null id are never matched
                // and never removed here. With duplicate ids, the last record wins the key and the
                // earlier ones are left untouched.
                var targetChannelRecords = new Dictionary<string, T>();
                foreach (var record in targetChannels) {
                    var id = record.AnalysisChannelId;
                    if (id != null) {
                        targetChannelRecords[id] = record;
                    }
                }
                foreach (var channel in __store.Channels) {
                    var id = channel.Id;
                    // A matched record is taken out of the map, so afterwards the map holds only
                    // target channels with no stored counterpart.
                    if (targetChannelRecords.TryGetValue(id, out T targetChannel)) {
                        channel.LoadRecord(targetChannel, __converter, __factory);
                        targetChannelRecords.Remove(id);
                    } else {
                        // Stored channels with no matching target get a new record from the
                        // factory. A null result is skipped without error.
                        var newChild = (T)__factory.Create(typeof(T), propertyName: id, source: channel);
                        if (newChild != null) {
                            channel.LoadRecord(newChild, __converter, __factory);
                            //
                            // This assignment must happen after calling LoadRecord.
                            //
                            newChild.AnalysisChannelId = id;
                            // A null ShouldAdd adds every newly created record.
                            if (__factory.ShouldAdd is null || __factory.ShouldAdd(id, newChild)) {
                                targetChannels.Add(newChild);
                            }
                        }
                    }
                }
                // Leftover records had no stored channel. A null ShouldDelete removes them all.
                // Removing during this loop is allowed because it changes the target list, not the
                // dictionary being enumerated.
                foreach (var targetChannel in targetChannelRecords.Values) {
                    if (__factory.ShouldDelete is null || __factory.ShouldDelete(targetChannel)) {
                        //
                        // This change must happen after calling LoadRecord.
                        //
                        targetChannels.Remove(targetChannel);
                    }
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        /// <summary>
        /// Gets the Channels property. The analysis adaptor class has the same
        /// name as the property and the following section is created:
        /// 
        /// abstract partial record class XyzChannelsProperties : ChannelsPropertiesBase&lt;XyzChannelItem&gt;
        /// {
        ///   public sealed partial class TheAdaptor: XyzChannelItem...
        /// </summary>
        [ManuscriptChannelsProperty()]
        public ObservableCollection<T> Channels { get; } = new();
    }

    /// <summary>
    /// Helper record describing a series used in charts.
    /// </summary>
    /// <param name="Id">channel group id.</param>
    /// <param name="Series">the series; may be null.</param>
    /// <param name="MetaAttributes">list of metadata associated with the series; may be null.</param>
    /// <param name="Description">description of the series; may be null.</param>
    /// <param name="ListId">input list id of the series, if any; may be null.</param>
    /// <param name="IsError">indicates the Series property represents a recoverable error.</param>
    public sealed record SeriesData(
        string? Id,
        ZallaRen.Common.Entities.Series? Series,
        ZallaRen.Common.Entities.MetaAttributeCollection MetaAttributes,
        [AllowNull] string Description,
        [AllowNull] string ListId,
        bool IsError) {

        /// <summary>
        /// Returns the series if Series if not null and IsError is false.
        /// </summary>
        /// <param name="series">Updated with the result value..</param>
        public bool TryGetSeries([NotNullWhen(true)] out ZallaRen.Common.Entities.Series? series) {
            // An error series is never returned, even when Series is set.
            series = IsError ? null : Series;
            return series is not null;
        }
    }
}
