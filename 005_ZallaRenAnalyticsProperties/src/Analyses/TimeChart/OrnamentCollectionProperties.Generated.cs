/*
 * Holds an observable collection of ornament records and moves them between a manuscript store's
 * channels and typed objects. ApplyTo copies the collection onto another instance through
 * ManuscriptUtilities.ForEach, guarded by a per-property filter. The static constructor registers
 * ApplyVariablesGenerated, which applies variables to each store channel and writes it back.
 * LoadRecordFromStoreGenerated reconciles the collection with the store's channels by id. Matching
 * items are loaded in place, unknown channels get new items from the factory, and leftover items
 * are removed when the factory allows it.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public class OrnamentCollectionProperties : PropertyChangedBase, IGeneratedApplyProperties<OrnamentCollectionProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// The pane constructor builds a parent-child collection from the given pane, while the
        /// parameterless one uses a plain observable collection.
        /// </summary>
        public OrnamentCollectionProperties(IPaneProperties pane) {
            this.Ornaments = new ZallaRen.Common.Collections.ParentChildObservableItemCollection<IPaneProperties, OrnamentProperties, OrnamentProperties>(pane);
        }
        [Obsolete("Needs to be here otherwise System.Text.Json deserialization fails to populate the Ornaments collection")]
        public OrnamentCollectionProperties() {
            this.Ornaments = new ZallaRen.Common.Collections.ObservableItemCollection<OrnamentProperties>();
        }
        [ManuscriptChannelsProperty]
        public ZallaRen.Common.Collections.ObservableItemCollection<OrnamentProperties> Ornaments {
            get;
        }
        /// <summary>
        /// Registers the variable application for this set. Manuscripts require this
        /// in order to support applying variables during plot execution or
        /// as part of a transform script.
        /// </summary>
        static OrnamentCollectionProperties() {
            ManuscriptUtilities.RegisterApplyVariables<OrnamentCollectionProperties>(ApplyVariablesGenerated);
        }
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(
            object target,
            IRecordFactory recordFactory,
            Func<object, string, bool> filter) {
            // The cast throws if the target is a different type, but a null target passes the cast
            // and is rejected by the null check in ApplyTo.
            this.ApplyTo((OrnamentCollectionProperties)target, recordFactory, filter);
        }
        /// <summary>
        /// Applies the overridable properties in this set to the
        /// target set matching the key used to store the record.
        /// </summary>
        public virtual void ApplyTo(
            OrnamentCollectionProperties target,
            IRecordFactory recordFactory,
            Func<object, string, bool> filter = null) {
            if (target == null) {
                throw new ArgumentNullException(nameof(target));
            }
            // A null filter applies everything; otherwise the filter is asked with this instance
            // and the name "Ornaments", and false skips the whole collection.
            if ((filter == null || filter.Invoke(this, @"Ornaments"))) {
                var __sourceChannelsWrapper = this.Ornaments;
                var __targetChannelsWrapper = target.Ornaments;
                // Ornaments is get-only and set by both constructors, so this throw only guards
                // against a null list.
                if (__sourceChannelsWrapper == null) {
                    throw new ArgumentException("Channel source list 'Ornaments' must not be null.");
                }
                if (__targetChannelsWrapper == null) {
                    throw new ArgumentException("Channel target list 'Ornaments' must not be null.");
                }
                // The per-item work is handed to ManuscriptUtilities.ForEach, along with the
                // factory and the same filter.
                ManuscriptUtilities.ForEach(__sourceChannelsWrapper, __targetChannelsWrapper, recordFactory, filter);
            }
        }
        private static void ApplyVariablesGenerated(
            ManuscriptPropertiesBase __store,
            IReadOnlyDictionary<string, DocumentVariable> __variables,
            IConverter __converter) {
            // Each channel has variables applied as OrnamentProperties and is then stored back, so
            // the applied values persist in the store.
            foreach (var __channel in __store.Channels) {
                __channel.ApplyVariables(typeof(OrnamentProperties), __variables, __converter);
                __store.StoreChannelProperties(__channel);
            }
        }
        void IGeneratedLoadRecord.LoadRecordFromStore(
            ManuscriptPropertiesBase __store,
            IConverter __converter,
            IRecordFactory __factory) {
            this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }
        protected virtual void LoadRecordFromStoreGenerated(
            ManuscriptPropertiesBase __store,
            IConverter __converter,
            IRecordFactory __factory) {
            var __channelsList1 = this.Ornaments;
            if (__channelsList1 != null) {
                // Items with a null OrnamentId never enter the map, so they are neither loaded nor
                // removed. With duplicate ids, the later item overwrites the earlier one, which is
                // then left untouched.
                var __channelMap1 = new System.Collections.Generic.Dictionary<string, OrnamentProperties>();
                foreach (var __item in __channelsList1) {
                    var __key = __item.OrnamentId;
                    if (__key != null) {
                        __channelMap1[(string)__key] = __item;
                    }
                }
                foreach (var __channel in __store.Channels) {
                    var __key = __channel.Id;
                    OrnamentProperties __record;
                    // Matched keys are removed from the map so that only items with no channel
                    // remain after the loop. For example, items A,B and channels B,C: B is loaded,
                    // C is created, and A is left for deletion.
                    if (__channelMap1.TryGetValue(__key, out __record)) {
                        __channel.LoadRecord<OrnamentProperties>((OrnamentProperties)__record, __converter, __factory);
                        __channelMap1.Remove(__key);
                    }
                    else {
                        // A null result from the factory is skipped. The id is assigned after
                        // LoadRecord, so the channel id overrides any loaded value.
                        var __target = __factory.Create(typeof(OrnamentProperties), __key, __channel);
                        var __strongTarget = (OrnamentProperties)__target;
                        if (__strongTarget != null) {
                            __channel.LoadRecord<OrnamentProperties>((OrnamentProperties)__strongTarget, __converter, __factory);
                            __strongTarget.OrnamentId = __key;
                            // A null ShouldAdd means every created item is added.
                            if (__factory.ShouldAdd == null || __factory.ShouldAdd.Invoke(__key, __strongTarget)) {
                                __channelsList1.Add(__strongTarget);
                            }
                        }
                    }
                }
                foreach (var __unusedItem in __channelMap1.Values) {
                    // A null ShouldDelete removes every unmatched item.
                    if (__factory.ShouldDelete == null || __factory.ShouldDelete(__unusedItem)) {
                        __channelsList1.Remove(__unusedItem);
                    }
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
