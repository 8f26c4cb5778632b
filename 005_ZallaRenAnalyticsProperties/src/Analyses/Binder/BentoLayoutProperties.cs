/*
 * Holds a grid size in rows and columns plus a list of box records keyed by Id, and moves these
 * values between a property store, another layout instance and document variables. The static
 * constructor registers the variable hook. ApplyTo copies values outward to another layout.
 * LoadRecordFromStoreGenerated pulls values in from a store and merges Boxes by Id, so existing
 * box instances are reloaded in place instead of being replaced.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public class BentoLayoutProperties : PropertyChangedBase, IGeneratedApplyProperties<BentoLayoutProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        private int _rows = 1;
        [ManuscriptProperty("Rows", Default = 1)]
        public int Rows { get => _rows; set => SetProperty(ref _rows, value); }

        private int _columns = 1;
        [ManuscriptProperty("Columns", Default = 1)]
        public int Columns { get => _columns; set => SetProperty(ref _columns, value); }

        [ManuscriptChannelsProperty]
        public ObservableCollection<BentoBoxProperties> Boxes { get; } = new ObservableCollection<BentoBoxProperties>();

        /// <summary>
        /// Only this constructor seeds a box. The three-argument constructor starts with an empty
        /// Boxes and adds just what it is given, so a layout built that way may have no boxes at
        /// all.
        /// </summary>
        public BentoLayoutProperties()
        {
            // Ensure at least one box when layout object is created standalone
            Boxes.Add(new BentoBoxProperties { Id = "0", });
        }

        public BentoLayoutProperties(int rows, int columns, IEnumerable<BentoBoxProperties> boxes)
        {
            Rows = rows;
            Columns = columns;
            Boxes.AddRange(boxes);
        }

        /// <summary>
        /// Runs once, before the type is first used, so registration needs no explicit setup call.
        /// </summary>
        static BentoLayoutProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<BentoLayoutProperties>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            // A target of another type fails the cast with InvalidCastException. A null target
            // passes the cast and is then rejected by ApplyTo.
            ApplyTo((BentoLayoutProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// With a null filter every property is copied. Otherwise filter is called with this object
        /// and the property name, and a false answer leaves that property of target unchanged.
        /// Boxes has no setter, so the source and target lists go to ManuscriptUtilities.ForEach
        /// along with the same factory and filter.
        /// </summary>
        public virtual void ApplyTo(BentoLayoutProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            if (filter == null || filter(this, "Rows"))
                target.Rows = Rows;
            if (filter == null || filter(this, "Columns"))
                target.Columns = Columns;

            if (filter == null || filter(this, "Boxes"))
            {
                var source = Boxes;
                var targetList = target.Boxes;
                if (source == null)
                    throw new ArgumentException("Channel source list 'Boxes' must not be null.");
                if (targetList == null)
                    throw new ArgumentException("Channel target list 'Boxes' must not be null.");

                ManuscriptUtilities.ForEach<BentoBoxProperties>(source, targetList, recordFactory, filter);
            }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Each store channel is treated as box data: variables are applied to it as
            // BentoBoxProperties and it is then written back with StoreChannelProperties.
            foreach (var channelProperties in __store.Channels)
            {
                channelProperties.ApplyVariables(typeof(BentoBoxProperties), __variables, __converter);
                __store.StoreChannelProperties(channelProperties);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Each scalar is resolved in a fixed order: first the stored value, then a default through
        /// IPropertyDefault if this instance implements it, then the literal 1. A stored int is
        /// used as is, and any other stored object goes through the converter. If a default is
        /// declared but is null, the property keeps its current value.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            {
                var __propValue = __store.GetPropertyObject("Rows");
                if (__propValue != null)
                {
                    if (__propValue is int intValue)
                        Rows = intValue;
                    else
                        Rows = __converter.ChangeType<int>(__propValue);
                }
                else if (this is IPropertyDefault __defaultProperties1 && __defaultProperties1.HasDefaultValue("Rows"))
                {
                    var __defaultPV1 = __defaultProperties1.GetDefaultValue("Rows");
                    if (__defaultPV1 is int intValue)
                        Rows = intValue;
                    else if (__defaultPV1 != null)
                        Rows = __converter.ChangeType<int>(__defaultPV1);
                }
                else
                {
                    Rows = 1;
                }
            }
            {
                var __propValue = __store.GetPropertyObject("Columns");
                if (__propValue != null)
                {
                    if (__propValue is int intValue)
                        Columns = intValue;
                    else
                        Columns = __converter.ChangeType<int>(__propValue);
                }
                else if (this is IPropertyDefault __defaultProperties1 && __defaultProperties1.HasDefaultValue("Columns"))
                {
                    var __defaultPV1 = __defaultProperties1.GetDefaultValue("Columns");
                    if (__defaultPV1 is int intValue)
                        Columns = intValue;
                    else if (__defaultPV1 != null)
                        Columns = __converter.ChangeType<int>(__defaultPV1);
                }
                else
                {
                    Columns = 1;
                }
            }
            {
                // For example, with boxes "0" and "1" and store channels "1" and "2", box "1" is
                // reloaded in place, a new box "2" is created and appended, and "0" is left over
                // for removal.
                var __collection = Boxes;
                if (__collection != null)
                {
                    // A box with a null Id is never indexed, so it is neither reloaded nor
                    // removed. For duplicate Ids, the later box overwrites the earlier one in the
                    // map.
                    var __existingItems = new Dictionary<string, BentoBoxProperties>();
                    foreach (var __channelProperties in __collection)
                    {
                        var __key = __channelProperties.Id;
                        if (__key != null)
                            __existingItems[__key] = __channelProperties;
                    }

                    foreach (var __channelId in __store.Channels)
                    {
                        var __channelKey = __channelId.Id;

                        // The match is removed after loading, so a second store channel with the
                        // same Id gets a new box instead. A channel with a null Id makes
                        // TryGetValue throw ArgumentNullException.
                        if (__existingItems.TryGetValue(__channelKey, out var __existingProperties))
                        {
                            __channelId.LoadRecord(__existingProperties, __converter, __factory);
                            __existingItems.Remove(__channelKey);
                        }
                        else
                        {
                            // If the factory returns null, that channel is skipped.
                            var __newProperties = (BentoBoxProperties)__factory.Create(typeof(BentoBoxProperties), __channelKey, __channelId);
                            if (__newProperties != null)
                            {
                                __channelId.LoadRecord(__newProperties, __converter, __factory);
                                // Id is set after LoadRecord, so the channel key overrides any Id
                                // that the loaded record carries.
                                __newProperties.Id = __channelKey;
                                // A null ShouldAdd adds the box unconditionally. A predicate
                                // returning false drops the loaded box.
                                if (__factory.ShouldAdd == null || __factory.ShouldAdd(__channelKey, __newProperties))
                                    __collection.Add(__newProperties);
                            }
                        }
                    }

                    // Remove old records that are not in the current channel list
                    foreach (var __obsoleteRecord in __existingItems.Values)
                    {
                        // Every box left in the map had no store channel. A null ShouldDelete
                        // removes all of them, while a predicate can keep some.
                        if (__factory.ShouldDelete == null || __factory.ShouldDelete(__obsoleteRecord))
                            __collection.Remove(__obsoleteRecord);
                    }
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
