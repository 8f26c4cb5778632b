/*
 * Copies, loads and applies variables to the bar-chart group settings: graph type, the two margins
 * and a list of per-channel graph records. A static constructor registers ApplyVariablesGenerated
 * with ManuscriptUtilities, so variables reach both the group's store and each channel store for
 * this type. ApplyTo pushes values into another instance, optionally filtered by property name.
 * LoadRecordFromStoreGenerated pulls values from a store, falls back to declared defaults, and
 * reconciles the channel list by id. Both methods call their base version first, so inherited
 * properties are handled before these.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    public partial class GraphGroupProperties
    {
        /// <summary>
        /// Runs once before the type is first used, so the variable handler is registered before
        /// any instance exists.
        /// </summary>
        static GraphGroupProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<GraphGroupProperties>(
                ApplyVariablesGenerated
                );
        }

    public override void ApplyTo(OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
    {
        // The null check comes before the base call, so a null target fails here with this
        // parameter name.
        if (target is null)
        {
            throw new ArgumentNullException(nameof(target));
        }
        base.ApplyTo(target, recordFactory, filter);
        // The base copy still runs for targets of other types; only the group-specific properties
        // below need a GraphGroupProperties target.
        if (target is not GraphGroupProperties typedTarget) return;
            
        // A null filter copies everything; otherwise the filter receives this instance and the
        // property name and decides for each property.
        if (filter is null || filter(this, nameof(GraphType)))
        {
            typedTarget.GraphType = GraphType;
        }
        if (filter is null || filter(this, nameof(GraphMargin)))
        {
            typedTarget.GraphMargin = GraphMargin;
        }
        if (filter is null || filter(this, nameof(GroupMargin)))
        {
            typedTarget.GroupMargin = GroupMargin;
        }
        if (filter is null || filter(this, nameof(Channels)))
        {
            var sourceList = Channels;
            var targetList = typedTarget.Channels;
            // If either list is null, this throws instead of skipping, even though the filter
            // accepted Channels.
            if (sourceList is null)
            {
                throw new ArgumentException($"Channel source list '{nameof(Channels)}' must not be null.");
            }
            if (targetList is null)
            {
                throw new ArgumentException($"Channel target list '{nameof(Channels)}' must not be null.");
            }
            // Pairs the two channel lists and passes on the factory and the same filter, so
            // per-channel copying follows the same rules.
            ManuscriptUtilities.ForEachIndex(
                sourceList,
                targetList,
                recordFactory,
                filter
                );
        }
    }

        /// <summary>
        /// Applies variables to the group's own store, then to every channel store. Each channel is
        /// written back with StoreChannelProperties after its variables are applied. The type
        /// passed is GraphProperties in both calls.
        /// </summary>
        private static void ApplyVariablesGenerated(
            ManuscriptPropertiesBase __store,
            IReadOnlyDictionary<string, DocumentVariable> __variables,
            IConverter __converter
            )
        {
            ManuscriptUtilities.ApplyVariables(
                typeof(GraphProperties),
                __store,
                __variables,
                __converter
                );
            foreach (var __channel in __store.Channels)
            {
                __channel.ApplyVariables(
                    typeof(GraphProperties),
                    __variables,
                    __converter
                    );
                __store.StoreChannelProperties(__channel);
            }
        }

        protected override void LoadRecordFromStoreGenerated(
            ManuscriptPropertiesBase __store,
            IConverter __converter,
            IRecordFactory __factory
            )
        {
            // Base properties load first, so the DoneSettingPropertiesFromSet call at the end
            // comes after every property, inherited or not.
            base.LoadRecordFromStoreGenerated(
                __store,
                __converter,
                __factory
                );
            {
                // Each property follows the same order. A store value wins, used directly if it
                // already has the right type and converted otherwise. Next comes an
                // IPropertyDefault default, then the hard fallback. A default that exists but is
                // null leaves the property unchanged.
                var __storeValue = __store.GetPropertyObject("GraphType");
                if (__storeValue is not null)
                {
                    if (__storeValue is BarChartGraphGroupType __typedValue)
                    {
                        GraphType = __typedValue;
                    }
                    else
                    {
                        GraphType = __converter.ChangeType<BarChartGraphGroupType>(__storeValue);
                    }
                }
                else if (this is IPropertyDefault __propertyDefault && __propertyDefault.HasDefaultValue("GraphType"))
                {
                    var __defaultValue = __propertyDefault.GetDefaultValue("GraphType");
                    if (__defaultValue is BarChartGraphGroupType __typedValue)
                    {
                        GraphType = __typedValue;
                    }
                    else if (__defaultValue is not null)
                    {
                        GraphType = __converter.ChangeType<BarChartGraphGroupType>(__defaultValue);
                    }
                }
                else
                {
                    // This fallback matches the attribute default on the property declaration.
                    GraphType = BarChartGraphGroupType.Bar;
                }
            }
            {
                var __storeValue = __store.GetPropertyObject("GraphMargin");
                if (__storeValue is not null)
                {
                    if (__storeValue is double __typedValue)
                    {
                        GraphMargin = __typedValue;
                    }
                    else
                    {
                        GraphMargin = __converter.ChangeType<double>(__storeValue);
                    }
                }
                else if (this is IPropertyDefault __propertyDefault && __propertyDefault.HasDefaultValue("GraphMargin"))
                {
                    var __defaultValue = __propertyDefault.GetDefaultValue("GraphMargin");
                    if (__defaultValue is double __typedValue)
                    {
                        GraphMargin = __typedValue;
                    }
                    else if (__defaultValue is not null)
                    {
                        GraphMargin = __converter.ChangeType<double>(__defaultValue);
                    }
                }
                else
                {
                    // NaN is the unset value here, matching the attribute default; GroupMargin
                    // below uses the same fallback.
                    GraphMargin = double.NaN;
                }
            }
            {
                var __storeValue = __store.GetPropertyObject("GroupMargin");
                if (__storeValue is not null)
                {
                    if (__storeValue is double __typedValue)
                    {
                        GroupMargin = __typedValue;
                    }
                    else
                    {
                        GroupMargin = __converter.ChangeType<double>(__storeValue);
                    }
                }
                else if (this is IPropertyDefault __propertyDefault && __propertyDefault.HasDefaultValue("GroupMargin"))
                {
                    var __defaultValue = __propertyDefault.GetDefaultValue("GroupMargin");
                    if (__defaultValue is double __typedValue)
                    {
                        GroupMargin = __typedValue;
                    }
                    else if (__defaultValue is not null)
                    {
                        GroupMargin = __converter.ChangeType<double>(__defaultValue);
                    }
                }
                else
                {
                    GroupMargin = double.NaN;
                }
            }
            {
                var what = Channels;
                // If the list is null, channel reconciliation is skipped entirely.
                if (what is not null)
                {
                    // Existing channels are keyed by AnalysisChannelId. Items with a null id are
                    // left out, so they are never matched and never removed. When ids are
                    // duplicated, the last item wins.
                    var old = new Dictionary<string, GraphProperties>();
                    foreach (var __item in what)
                    {
                        var key = __item.AnalysisChannelId;
                        if (key is not null)
                        {
                            old[key] = __item;
                        }
                    }
                    foreach (var stChannel in __store.Channels)
                    {
                        var key = stChannel.Id;
                        // Matched entries are removed from the map, so a second store channel with
                        // the same id creates a new item. Example: existing channels A and B with
                        // store channels B and C give B reloaded, C created, and A left for
                        // deletion.
                        if (old.TryGetValue(key, out var existingItem))
                        {
                            stChannel.LoadRecord(existingItem, __converter, __factory);
                            old.Remove(key);
                        }
                        else
                        {
                            // If the factory returns null, this channel is skipped without error.
                            var created = (GraphProperties)__factory.Create(typeof(GraphProperties), key, stChannel);
                            if (created is not null)
                            {
                                stChannel.LoadRecord(created, __converter, __factory);
                                // The id is assigned after loading, so the new item matches this
                                // store channel on the next load.
                                created.AnalysisChannelId = key;
                                // A null ShouldAdd adds every created item; otherwise the factory
                                // can decline it, and the item is then discarded.
                                if (__factory.ShouldAdd is null || __factory.ShouldAdd(key, created))
                                {
                                    what.Add(created);
                                }
                            }
                        }
                    }
                    // Whatever remains had no matching store channel. The factory's ShouldDelete
                    // may keep an item; a null predicate removes them all.
                    foreach (var __item in old.Values)
                    {
                        if (__factory.ShouldDelete is null || __factory.ShouldDelete(__item))
                        {
                            what.Remove(__item);
                        }
                    }
                    // Sorting runs after the adds and removes, so newly added items do not stay at
                    // the end.
                    OrderedChannelSorter.Sort(what);
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
