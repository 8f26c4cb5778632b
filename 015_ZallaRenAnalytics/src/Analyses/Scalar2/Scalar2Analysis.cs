/*
 * Implements a two-phase scalar analysis over tables of input columns and labelled rows.
 * DoAnnounce prunes and reconciles each table's channels and labels against the input data and
 * merges their lists. It then stores empty output lists and ordinal series, either one series per
 * table column and operation or one list per input column, depending on OutputType. The reconciled
 * properties and intermediate settings go into an InternalScalar2Settings on
 * result.InternalSettings. DoCalculate later reads that object to fill in series values, so
 * announce must run on the same result first. Any change to the stored configuration sets
 * Properties.NeedsSaveAll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities.Async;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Scalar;
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;
using ZallaRen.AnalyticsProperties.Analyses.Scalar2;
using ZallaRen.Analytics.Analyses.Scalar;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.Logging;

namespace ZallaRen.Analytics.Analyses.Scalar2
{
    /// <summary>
    /// DoCalculate casts result.InternalSettings to InternalScalar2Settings without checking, so it
    /// relies on DoAnnounce having stored one on the same result.
    /// </summary>
    public sealed class Scalar2Analysis : IAnalysis
    {
        /// <summary>
        /// Used to apply variables to the analysis properties and load them into a
        /// Scalar2Properties record, and to load channel properties.
        /// </summary>
        private readonly IConverter m_converter;
        
        /// <summary>
        /// Entity definitions used when intersecting the meta attributes of several inputs into one
        /// output series.
        /// </summary>
        private readonly IEntityDefinitionCollectionSource m_entities;
        
        /// <summary>
        /// Passed to ListMerger.Merge when the lists of a table's columns are combined.
        /// </summary>
        private readonly IDictionaryAttributeCollectionSource m_attributes;
        /// <summary>
        /// Builds the title attributes that default labels and value labels are made from.
        /// </summary>
        private readonly ITitleGenerator m_titleGenerator;

        /// <summary>
        /// Loads the common title components and reports which attribute names to leave out of
        /// default labels.
        /// </summary>
        private readonly ScalarUtilities m_scalarUtilities;

        /// <summary>
        /// Only stores the dependencies; nothing is validated here.
        /// </summary>
        public Scalar2Analysis(IConverter converter, IEntityDefinitionCollectionSource entities, IDictionaryAttributeCollectionSource attributes, ITitleGenerator titleGenerator, ScalarUtilities scalarUtilities)
        {
            m_converter = converter;
            m_entities = entities;
            m_attributes = attributes;
            m_titleGenerator = titleGenerator;
            m_scalarUtilities = scalarUtilities;
        }

        /// <summary>
        /// Returns the shared static instance declared further down, so every Scalar2Analysis
        /// reports the same object.
        /// </summary>
        public IAnalysisInformation AnalysisInformation => Scalar2AnalysisInformation;

        /// <summary>
        /// DoAnnounce reads channel ids, descriptions and meta attributes, never series values, so
        /// announcing can run before data exists.
        /// </summary>
        public bool NeedDataForAnnouncement => false;

        /// <summary>
        /// Returns true on every path. Unless no input time series changed, it rebuilds the result
        /// from scratch: it loads the properties, validates each table, reconciles labels, merges
        /// lists and stores placeholder outputs for DoCalculate to fill.
        /// </summary>
        public async Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // Cached because list ids are resolved many times below.
            var lists = inputData.Lists;

            // An unchanged input keeps the previous result as it is; nothing below runs.
            if(!AnalysisHelper.HasSomeTimeSeriesChanged(analysisProperties, inputData, result))
                return true;

            // This instance is kept in the internal settings and edited in place below, so
            // DoCalculate sees the reconciled labels and indexes.
            var properties = new Scalar2Properties();

            // In case the properties reference variables, this will assure they are substituted with those defined in the input data
            analysisProperties.ApplyVariables(typeof(Scalar2Properties), inputData.VariableLookup, m_converter);

            // Must follow ApplyVariables so that variable references are already replaced when the
            // record is read.
            analysisProperties.LoadRecord(properties, m_converter);

            // Clearing will undo any old calculation.
            result.ClearAll();

            // Called after ClearAll so the fresh state is not wiped again.
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);


            // The properties object is kept so DoCalculate works on the same tables and labels
            // that announce reconciled, not on a reloaded copy.
            var internalSettings = new InternalScalar2Settings
                                   {
                                           Properties = properties
                                   };

            result.InternalSettings = internalSettings;

            // Documents that use StandardizeAt are marked as needing at least the document version
            // that supports it.
            if (properties.Operations.Operations.Any(o => o.Function == ScalarFunction.StandardizeAt))
            {
                result.RequiredVersion = DocumentUpgrade.StandardizeAtVersion;
            }

            // Lists are channel specific because they may contain overrides that need to re-merged into the list based on the resulting list.
            // Store lists as intermediate settings for each channel
            AnalysisHelper.StoreListsAsInternalSettings<Scalar2ChannelProperties>(m_converter, inputData, analysisProperties, result, list => !list.IsOrdinal);

            // Channel properties are needed for units etc
            foreach (var channel in inputData.TimeSeries.ChannelCalculationResults)
            {
                // Stores settings for every input channel. The PerInput branch later finds its
                // inputs through result.FindInternalChannelSettings, so it relies on this step.
                AnalysisHelper.LoadChannelPropertiesAndStoreSettings<Scalar2ChannelProperties>(m_converter, result,
                                                                                               analysisProperties,
                                                                                               channel, null);
            }

            // Only tables that pass the list-family check are added. DoCalculate and the output
            // steps below only see these tables.
            var enabledTables = new List<Scalar2TableProperties>();
           
            // Calculate all tables
            foreach (var table in properties.TableProperties.Items)
            {
                var channels = table.Channels.Items;

                var toRemove = new List<Scalar2TableChannelProperties>();
                    

                foreach (var c in channels)
                {
                    // Each channel gets a back reference to its table before any lookup uses it.
                    c.Parent = table;

                    var id = c.ListChannelId;

                    // A null ListMeta means either that the channel is not list based or that its
                    // list id no longer resolves; the next check tells these apart.
                    c.ListMeta = id != null ? lists.ListFromListId(id)?.ListMeta : null;

                    // Dropped channels: a list channel whose list is gone, and a constant channel
                    // whose input series is not found. Other channels stay.
                    if (c.ListChannelId != null && c.ListMeta == null)
                    {
                        toRemove.Add(c);
                    }
                    else if (c.ConstantChannelId is string cic && inputData.FindChannelCalculationResult(cic) == null)
                    {
                        toRemove.Add(c);
                    }
                }
                   
                // Besides removing the channels, this decides whether the table is keyed by
                // "Region", based on the channels that remain.
                RemoveChannelsAndUpdateKey(properties, table, channels, toRemove);

                // Sorts each channel into one bucket: a list with an AttributeKey is "Region", a
                // list without one is "InputCustom", an unresolved list is "Missing", a constant
                // series is "Constant", and anything else is "Custom". A lookup returns an empty
                // sequence for an absent bucket, so every list below exists even when empty.
                var channelsPerType = channels.ToLookup(
                    c => c.ListChannelId != null ? (c.ListMeta is { } m ? (m.AttributeKey != null ? "Region" : "InputCustom") : "Missing") : (c.ConstantChannelId != null ? "Constant" : "Custom"));

                var custom = channelsPerType["Custom"].AsList();
                var constant = channelsPerType["Constant"].AsList();
                var missing = channelsPerType["Missing"].AsList();
                var inputCustom = channelsPerType["InputCustom"].AsList();
                var region = channelsPerType["Region"].AsList();

                // Missing channels are taken out of the table and the configuration is flagged for
                // saving.
                if (missing.Count > 0)
                {
                    missing.ForEach(m => channels.Remove(m));

                    properties.NeedsSaveAll = true;
                }

                // Keeps one list per distinct Family. More than one family cannot be aligned row
                // by row, so the table gets an error and is skipped without being enabled.
                var families = inputCustom.Select(c => c.ListMeta).DistinctBy(l => l.Family).ToList();

                if (families.Count > 1)
                {
                    table.Error = "Cannot combine lists from different families.";

                    continue;
                }

                RemoveMissingOverrides(properties, table, inputData);
                RemovedOrphanedLabels(properties, table);

                // The single family of the InputCustom lists, or null when the table has none.
                var family = families.FirstOrDefault();

                var useChannelDescription = false;

                // Resets CalculationIndex to the label's rank by Index. For example, Index values
                // 5, 2 and 9 give CalculationIndex 1, 0 and 2. The branches below may override
                // this.
                foreach (var (l, i) in table.Labels.Items.OrderBy(l => l.Index).Select((l, i) => (l, i)))
                    l.CalculationIndex = i;

                // Label rules by channel mix: no channels gives no labels; only constants gives
                // exactly one label; only region and constant channels take labels from the merged
                // list further down; custom, region and constant without input lists keep their
                // labels as they are; anything involving input lists is aligned to the family.
                if (channels.Count == 0)
                {
                    table.Labels.Items.Clear();
                }
                else if (constant.Count == channels.Count)
                {
                    // Repeatedly removes the second item until one label remains; the first label
                    // is kept.
                    while (table.Labels.Items.Count > 1)
                        table.Labels.Items.Remove(table.Labels.Items[1]);

                    // A constant-only table always ends up with exactly one label, so a new one
                    // with a fresh id and Index 0 is made when none remains.
                    if (!table.Labels.Items.Any())
                        table.Labels.Items.Add(
                            new Scalar2Label {
                                                                 Key = Manuscript.CreateChannelId(),
                                                                 Index = 0
                                                         });
                }
                else if (region.Count + constant.Count == channels.Count)
                {
                    useChannelDescription = true;
                }
                else if (custom.Count + region.Count + constant.Count != channels.Count)
                {
                    // No custom channels: the labels must match the family's item keys exactly,
                    // one label per key.
                    if (inputCustom.Count + region.Count + constant.Count == channels.Count)
                    {
                        // The label keys taken from the family's items, as ids.
                        var keys = family.Items.Select(i => i.KeyValue.GetId()).ToHashSet();

                        // Labels bound to a key that is no longer in the family are deleted.
                        foreach (var l in table.Labels.Items.Where(l => !keys.Contains(l.ListChannelKey)).ToList())
                        {
                            table.Labels.Items.Remove(l);
                            properties.NeedsSaveAll = true;
                        }

                        var existingChannelKeys = table.Labels.Items.Select(l => l.ListChannelKey).ToHashSet();

                        // Adds a label for each family key without one. The Key is the table id,
                        // the list key and the current label count joined; for example table "T",
                        // key "a" and 2 existing labels give "T" + "a" + "2" with Index 2.
                        foreach (var k in keys.Where(k => !existingChannelKeys.Contains(k)))
                        {
                            // change in input list channels
                            table.Labels.Items.Add(new Scalar2Label
                                                   {
                                                           Key = table.ChannelId + k + table.Labels.Items.Count,
                                                           Index = table.Labels.Items.Count,
                                                           ListChannelKey = k
                                                   });
                            properties.NeedsSaveAll = true;
                        }

                        // CalculationIndex follows the family's item order. First always finds a
                        // label here because the loop above created one for every missing key.
                        foreach (var (item, i) in family.Items.Select((item, i) => (item, i)))
                        {
                            table.Labels.Items.First(l => l.ListChannelKey == item.KeyValue.GetId()).CalculationIndex = i;
                        }
                    }
                    else if(inputCustom.Count > 0)
                    {
                        // The family's item keys in list order; each position becomes the
                        // CalculationIndex of the label bound to that key.
                        var ids = family.Items.Select(i => i.KeyValue.GetId()).ToList();
                        // A working copy in Index order; labels are removed from it as they get a
                        // key, and whatever is left at the end is unmatched.
                        var items = table.Labels.Items.OrderBy(l => l.Index).ToList();

                        foreach (var (listChannelKey, i) in ids.Select((key, i) => (listChannelKey: key, i)))
                        {                            
                            // First preference: a label already bound to this key.
                            var label = items.FirstOrDefault(l => l.ListChannelKey == listChannelKey);

                            if (label != null)
                            {
                                label.CalculationIndex = i;
                                items.Remove(label);
                                continue;
                            }


                            // Second preference: the first label in Index order that has no list
                            // key yet. It gets bound to this key permanently.
                            var newLabel = items.FirstOrDefault(l => l.ListChannelKey == null);

                            if (newLabel != null)
                            {
                                newLabel.CalculationIndex = i;
                                newLabel.ListChannelKey = listChannelKey;
                                items.Remove(newLabel);
                                properties.NeedsSaveAll = true;
                            }
                            else
                            {
                                // Third preference: a new label with the same Key pattern as
                                // above.
                                table.Labels.Items.Add(new Scalar2Label
                                                       {
                                                               Key = table.ChannelId + listChannelKey + table.Labels.Items.Count,
                                                               Index = table.Labels.Items.Count,
                                                               ListChannelKey = listChannelKey,
                                                               CalculationIndex = i
                                                       });
                                properties.NeedsSaveAll = true;
                            }
                        }

                        // Leftover labels are numbered after the family keys. For example, keys
                        // [a, b] and three leftover labels give CalculationIndex 2, 3 and 4.
                        var c = ids.Count;

                        foreach (var item in items)
                        {
                            item.CalculationIndex = c++;
                        }
                    }
                }

                // Change channels
                enabledTables.Add(table);
                    
                // At most one sort source is used: the first channel flagged with IsSortSource.
                var sortChannel = channels.FirstOrDefault(c => c.IsSortSource);

                // Merge order is region, then input-list, then custom channels. Constant channels
                // are not merged and so get no merge column.
                var enabledChannels = region.Concat(inputCustom).Concat(custom).ToList();

                if (sortChannel != null)
                {
                    // The sort source is moved to the front so its list leads the merge order.
                    enabledChannels = enabledChannels.Except(sortChannel.Yield()).Prepend(sortChannel).ToList();
                }

                // Each enabled channel supplies one ListMetadata to the merge: its resolved list,
                // or metadata built from the table's labels for a custom channel. Judging by how
                // it is read below, each mergeMap row is one merged item, and each column holds an
                // index into a channel's list, or null.
                var (mergedList, mergeMap) = await ListMerger.Merge(enabledChannels.Select(c => c.ListChannelId != null ? lists.ListFromListId(c.ListChannelId)?.ListMeta : CreateCustomListMetadata(c, table, family, inputData)).ToList(), m_attributes, true, coordinator.CancellationToken).ConfigureAwait(false);

                table.MergeMap = mergeMap;


                foreach (var (channel, i) in enabledChannels.Select((c, i) => (c, i)))
                {
                    // Records the channel's column in mergeMap. The lookups below read
                    // v[channel.MergeMapIndex] and depend on this order matching the one passed to
                    // the merge.
                    channel.MergeMapIndex = i;
                }

                if (useChannelDescription)
                {
                    // Starts at the highest existing Index, or 0 when there are no labels. The
                    // renumbering below makes the indexes contiguous in the end.
                    var nextIndex = table.Labels.Items.Select(l => l.Index).Append(0).Max();

                    // Labels keyed directly by Key. Here a label's Key is the merged item's id,
                    // and label keys must be unique or ToDictionary throws.
                    var things = table.Labels.Items.ToDictionary(l => l.Key);

                    // For region and constant tables the labels mirror the merged list: each item
                    // keeps or gets a label with the item's position as CalculationIndex.
                    foreach (var (key, i) in ((ListMetadata)mergedList).Items.Select(item => item.KeyValue.GetId()).ToList().Select((k, index) => (k, index)))
                    {
                        if (things.TryGetValue(key, out var label))
                        {
                            label.CalculationIndex = i;
                            things.Remove(key);
                            continue;
                        }

                        table.Labels.Items.Add(new Scalar2Label
                                               {
                                                       Key = key,
                                                       Index = nextIndex++,
                                                       CalculationIndex = i
                                               });
                        properties.NeedsSaveAll = true;
                    }

                    // Labels with no matching merged item are deleted.
                    foreach (var label in things.Values)
                    {
                        table.Labels.Items.Remove(label);
                        properties.NeedsSaveAll = true;
                    }

                    // Renumbers Index to 0..n-1 in the current order. OrderBy is stable, so labels
                    // with equal Index keep their list order. Any change needs saving.
                    foreach (var (label, i) in table.Labels.Items.OrderBy(l => l.Index).Select((l, i) => (l, i)))
                    {
                        if (label.Index != i)
                        {
                            properties.NeedsSaveAll = true;
                        }

                        label.Index = i;
                    }

                    // When a sort source exists, its item order decides Index. For example, with
                    // source ids [x, y] and labels z, x, y, x gets 0, y gets 1 and z gets 2,
                    // because keys missing from the source are numbered after it.
                    var sortSource = channels.FirstOrDefault(c => c.IsSortSource);

                    if (sortSource != null)
                    {
                        var ids = sortSource.ListMeta.Items.Select(i => i.KeyValue.GetId()).ToList();

                        var next = ids.Count;

                        foreach (var i in table.Labels.Items.OrderBy(l => l.Index))
                        {
                            var subIndex = ids.IndexOf(i.Key);

                            i.Index = subIndex == -1 ? next++ : subIndex;
                        }
                    }
                }
                else
                {
                    // Same ordering rule as for region tables, but labels are matched on
                    // ListChannelKey instead of Key.
                    var fam = channels.FirstOrDefault(c => c.IsSortSource);

                    if (fam != null)
                    {
                        var ids = fam.ListMeta.Items.Select(i => i.KeyValue.GetId()).ToList();

                        var next = ids.Count;

                        foreach (var i in table.Labels.Items.OrderBy(l => l.Index))
                        {
                            var subIndex = ids.IndexOf(i.ListChannelKey);

                            i.Index = subIndex == -1 ? next++ : subIndex;
                        }
                    }
                }
            }


            // Per-label mode (anything other than PerInput) makes one output list per table and
            // operation, with one ordinal series per input column. PerInput mode makes one output
            // list per input, with one series per label.
            if (properties.OutputType != ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType.PerInput)
            {
                // Label key to every input id used for it, with one entry per operation, so
                // repeats are expected. Used only to turn excluded keys into ids.
                var keyToIds = new Dictionary<string, List<string>>();

                // Table id to label key to label information; this is what CreateDefaultLabels
                // builds default titles from.
                var allMetasPerKey = new Dictionary<string, Dictionary<string, List<LabelInformation>>>();

                // Shared by all tables, so a key excluded in one table is also left out of later
                // tables' inputs and of every table's value labels.
                var keysToExclude = new HashSet<string>();

                // Error channels whose message needs the label text, which only exists after
                // CreateDefaultLabels.
                var missingInputs = new List<(Scalar2TableProperties Table, ChannelCalculationResult Channel, string Key)>();


                foreach (var table in enabledTables)
                {
                    // One entry per table column and operation. Each entry collects that column's
                    // inputs across labels, in label Index order.
                    var perCalculation = new Dictionary<string, PerCalculationSettings>();

                    var labels = new Dictionary<string, List<LabelInformation>>();

                    allMetasPerKey[table.ChannelId] = labels;

                    foreach (var channel in table.Channels.Items)
                    {
                        var list = channel.ListChannelId == null ? null : lists.ListFromListId(channel.ListChannelId);

                        // This channel's input id for each merged row, or null where the channel
                        // has no item in that row. Constant and custom channels have no list and
                        // get null.
                        var inputList = list != null ? table.MergeMap.Select(v => v[channel.MergeMapIndex] is { } index ? list.ChannelIds[index] : null).ToList() : null;

                        var id = channel.ChannelId;

                        // Falls back to the list's description, then to an empty string.
                        var listDescription = channel.Description ?? list?.Description ?? string.Empty;

                        // Labels are walked in Index order, while CalculationIndex picks the
                        // merged row. These are two different orders.
                        foreach (var (key, i, l) in table.Labels.Items.OrderBy(i => i.Index).Select(l => (key: l.Key, i: l.CalculationIndex, l: l)))
                        {
                            // Input precedence: a constant series, then an override for this label
                            // key, then the merged list row.
                            var ccrId = channel.ConstantChannelId ?? channel.Overrides.Items.FirstOrDefault(o => o.Key == key)?.OverrideId ?? inputList?[i];

                            var inputCalculationResult = ccrId != null ? inputData.FindChannelCalculationResult(ccrId) : null;
                            // True only for an unoverridden list channel; it is stored as
                            // LabelInformation.IsListItem and changes how default labels are
                            // chosen.
                            var useChannelDescriptions = channel.ConstantChannelId == null && channel.ListChannelId != null && !channel.Overrides.Items.Any(o => o.Key == key);

                            foreach (var operation in properties.Operations.Operations.OrderBy(o => o.Index))
                            {
                                // Shared by every column of the table for this operation; it
                                // becomes the id of the output list.
                                var operationChannelId = table.ChannelId + operation.ChannelId;

                                // Missing input is handled by MissingInputMode. Error
                                // uses an error channel whose message is filled in after the
                                // labels exist. Exclude leaves the whole key out of every
                                // calculation and label. Any other mode passes a null input
                                // through.
                                if (inputCalculationResult == null)
                                {
                                    if (table.SelectedMissingInputMode == ZallaRen.AnalyticsProperties.Analyses.MissingInputMode.Error)
                                    {
                                        // Once created, the error channel is no longer null, so
                                        // the later operations for the same label and column reuse
                                        // it instead of making new ones.
                                        inputCalculationResult = CreateErrorChannelForMissingKey(operationChannelId + key, key, operationChannelId);

                                        missingInputs.Add((table, inputCalculationResult, key));
                                    }
                                    else if (table.SelectedMissingInputMode == ZallaRen.AnalyticsProperties.Analyses.MissingInputMode.Exclude)
                                    {
                                        // With no input, ccrId is normally null too, so keyToIds
                                        // holds no ids for the key unless another column supplied
                                        // one.
                                        keysToExclude.Add(key);
                                        continue;
                                    }
                                }

                                // A null ccrId adds nothing, which the exclusion lookup below
                                // relies on.
                                if (ccrId != null)
                                {
                                    if (keyToIds.TryGetValue(key, out var idList))
                                    {
                                        idList.Add(ccrId);
                                    }
                                    else
                                    {
                                        keyToIds[key] = new List<string>(1) { ccrId };
                                    }
                                }
                                

                                // Unique per table, column and operation; it becomes the output
                                // series id.
                                var labelId = table.ChannelId + id + operation.ChannelId;

                                if (perCalculation.TryGetValue(labelId, out var perCalculationSettings))
                                {
                                    // Appending in label Index order keeps InputChannels aligned
                                    // with the value labels built in DoCalculate. Entries may be
                                    // null when the missing-input mode passes nulls through.
                                    perCalculationSettings.InputChannels.Add(inputCalculationResult);
                                }
                                else
                                {
                                    perCalculation[labelId] = new PerCalculationSettings(channel.ChannelId, labelId, listDescription, operationChannelId, inputCalculationResult, operation, table.Name, table.ChannelId);
                                }
                            }

                            // Only inputs that exist, including error channels, contribute to
                            // default labels.
                            if (inputCalculationResult != null)
                            {
                                // For an override, the list row's own series is preferred for meta
                                // and description so the label still reflects the list item;
                                // otherwise the override's own series is used.
                                var ccrListId = inputList?[i];

                                var ccr = ccrListId != null ? inputData.FindChannelCalculationResult(ccrListId) : null;

                                var metaAttributes = ccr?.MetaAttributes ?? inputCalculationResult.MetaAttributes;
                                var description = ccr?.Description ?? inputCalculationResult.Description;

                                // Gets or creates the list for this key; several columns can add
                                // to the same key.
                                var ll = labels.TryGetValue(key, out var data) ? data : (labels[key] = new List<LabelInformation>());

                                ll.Add(new LabelInformation(metaAttributes, description, useChannelDescriptions));
                            }
                        }
                    }

                    // The lookup reads keyToIds, which is only filled when a key had an input
                    // id. A key skipped with no id at all has no entry there and adds no ids.
                    var idsToExclude = keysToExclude.SelectMany(x => keyToIds.TryGetValue(x, out var skippedIds) ? skippedIds : Enumerable.Empty<string>());

                    foreach (var inputChannels in perCalculation.Values.Select(s => s.InputChannels))
                    {
                        // Excluded inputs are taken out of every calculation of this table. Null
                        // inputs have no Id and so do not match.
                        foreach (var excluded in inputChannels.Where(i => idsToExclude.Contains(i?.Id)).ToList())
                        {
                            inputChannels.Remove(excluded);
                        }
                    }

                    internalSettings.PerCalculationIntermediate.Add(table.ChannelId, perCalculation.Values.ToList());
                    // The same shared set is assigned for each table, so after the loop it holds
                    // the exclusions of all tables.
                    internalSettings.KeysToExcludeFromLabel = keysToExclude;
                }

                // Must run before the error messages below, which use the label or default label
                // text.
                await CreateDefaultLabels(coordinator, properties, internalSettings, enabledTables, allMetasPerKey).ConfigureAwait(false);

                foreach (var (table, channel, key) in missingInputs)
                {
                    // Each key in missingInputs came from one of this table's labels, so First
                    // finds it.
                    var label = table.Labels.Items.First(l => l.Key == key);

                    channel.ErrorMessage = "No series selected for '" + (label.Label ?? label.DefaultLabel) + "'";
                }

                // Groups calculations by operation within a table: each group becomes one output
                // list whose items are the table's columns.
                foreach (var group in internalSettings.PerCalculationIntermediate.SelectMany(v => v.Value).GroupBy(v => v.OutputListId))
                {
                    var first = group.First();

                    var tableName = first.TableName;
                    var operation = first.Operation;

                    // For example, table "Sales" and an operation with no label and default
                    // description "Mean" give "Sales, Mean". A null table name gives just "Mean".
                    var description = (tableName == null ? null : tableName + ", ") + (operation.Label ?? operation.DefaultOperationDescription);

                    // Item keys are the column channel ids, so the list indexes outputs by column.
                    var listMeta = new ListMetadata(first.TableId, null, group.Select(i => new ListChannelMetadata(new ListKeyValue(i.InputChannelId))), null);

                    var listResult = new ListChannelCalculationResult(group.Key, description, true, group.Select(i => i.OutputChannelId).ToList(), listMeta);

                    result.Lists.StoreListChannelCalculationResult(listResult);
                }

                // Stores an empty ordinal series for each calculation. DoCalculate finds it by
                // OutputChannelId and fills in the values.
                foreach (var perTable in internalSettings.PerCalculationIntermediate.SelectMany(v => v.Value))
                {
                    // The first error among the inputs is copied to the output, so one missing key
                    // turns the whole column and operation series into an error.
                    string errorMessage = perTable.InputChannels.FirstOrDefault(i => i?.ErrorMessage != null)?.ErrorMessage;

                    if (errorMessage != null)
                    {
                        result.OrdinalSeries.StoreChannelCalculationResult(new ChannelCalculationResult(perTable.OutputChannelId, 
                                                                                                perTable.OutputDescription, 
                                                                                                errorMessage, 
                                                                                                true, perTable.OutputListId));
                        continue;
                    }

                    // Keeps only the attributes all non-null inputs agree on; the three named
                    // attributes are passed along separately to the intersection.
                    var brokenAttributes = perTable.InputChannels.WhereNotNull().Select(x => x.MetaAttributes).IntersectAttributesForCalculatedSeries(m_entities, new[] {"Unit", "DisplayUnit", "AnalysesDescription"}).MakeReadOnly();

                    var meta = ScalarUtilities.CreateChannelMetaAttributes(perTable.OutputDescription, null, brokenAttributes, perTable.Operation, result.Lists.ListFromListId(perTable.OutputListId)?.Description);

                    // The empty second argument and the list id tie the series to the operation
                    // list stored above.
                    var operationResult = new ChannelCalculationResult(perTable.OutputChannelId, string.Empty, perTable.OutputDescription, meta, true, perTable.OutputListId);

                    result.OrdinalSeries.StoreChannelCalculationResult(operationResult);
                }
            }
            else if (properties.Operations.Operations.Any())
            {
                // PerInput mode: a table with no labels makes no output at all.
                foreach(var table in enabledTables.Where(t => t.Labels.Items.Count > 0))
                {
                    var resultsPerTable = new List<ChannelCalculationResult>();

                    // The same list object is kept in the settings and filled below. DoCalculate
                    // computes every result in it.
                    internalSettings.PerInputIntermediate.Add(table.ChannelId, resultsPerTable);

                    foreach(var channel in table.Channels.Items)
                    {
                        var list = channel.ListChannelId == null ? null : lists.ListFromListId(channel.ListChannelId);

                        // For example, table "Sales" and column "North" give "Sales North". A null
                        // table name gives just the column description.
                        var nameInput = table.Name == null ? string.Empty : table.Name + " ";
                        var colName = channel.Description ?? list?.Description;
                        var res = nameInput + colName;

                        var values = new List<string>();
                        var metaList = new List<MetaAttributeCollection>();

                        // Same row mapping as in the per-label branch.
                        var inputList = list != null ? table.MergeMap.Select(v => v[channel.MergeMapIndex] is { } index ? list.ChannelIds[index] : null).ToList() : null;


                        // Here labels follow collection order, not Index order. CalculationIndex
                        // still picks the merged row.
                        foreach (var (key, indexOfKey) in table.Labels.Items.Select(l => (key: l.Key, index: l.CalculationIndex)))
                        {
                            // Same precedence: constant, override, then merged list row.
                            var id = channel.ConstantChannelId ?? channel.Overrides.Items.FirstOrDefault(o => o.Key == key)?.OverrideId ?? inputList?[indexOfKey];

                            // For a list column with a resolved input, the key attribute is always
                            // replaced below, even when the input already has one.
                            var createEmptySeriesChannel = list != null && id != null;
                            // Looks up the channel settings stored during this announce, not the
                            // raw input series.
                            var inputCalculationResult = id == null ? null : result.FindInternalChannelSettings(id);

                            if (inputCalculationResult == null)
                            {
                                // Missing mode stores a placeholder series with the missing-series
                                // description. It is added to resultsPerTable, so DoCalculate
                                // still runs it. Every other mode stores an error channel that
                                // DoCalculate never sees.
                                if (table.SelectedMissingInputMode == ZallaRen.AnalyticsProperties.Analyses.MissingInputMode.Missing)
                                {
                                    var co = new MetaAttributeCollection {
                                                                                 {
                                                                                         "Frequency",
                                                                                         "ordinal"
                                                                                 },
                                                                                 {
                                                                                         "ListDescription",
                                                                                         res
                                                                                 }
                                                                         }.MakeImmutable();

                                    var r = new ChannelCalculationResult(channel.ChannelId + key, string.Empty,
                                                                          ScalarSeriesCalculatorPerInputChannel.MissingSeriesDescription,
                                                                          co, true, channel.ChannelId);

                                    resultsPerTable.Add(r);
                                    result.OrdinalSeries.StoreChannelCalculationResult(r);
                                    
                                    // With a key, the list's item metadata is built from metaList,
                                    // so each stored label entry adds one collection there.
                                    if (table.Key != null)
                                    {
                                        metaList.Add(
                                                new MetaAttributeCollection
                                                {
                                                        {
                                                                table.Key, key
                                                        }
                                                });
                                    }

                                }
                                else
                                {
                                    result.OrdinalSeries.StoreChannelCalculationResult(CreateErrorChannelForMissingKey(channel.ChannelId + key, key, channel.ChannelId));
                                    
                                    if (table.Key != null)
                                    {
                                        metaList.Add(
                                                new MetaAttributeCollection
                                                {
                                                        {
                                                                table.Key, key
                                                        }
                                                });
                                    }
                                }
                            }
                            else if (inputCalculationResult.IsList)
                            {
                                // A list cannot serve as a scalar input, so the output for this
                                // label is an error series.
                                var errorMessage = $"Input '{inputCalculationResult.Description}' is not a TimeSeries but a list";

                                result.OrdinalSeries.StoreChannelCalculationResult(
                                        new ChannelCalculationResult(channel.ChannelId + key, 
                                                                     errorMessage, 
                                                                     errorMessage, 
                                                                     true, channel.ChannelId));
                            }
                            else
                            {
                                // Built from the input's attributes with the analysis name and the
                                // column description as list description.
                                var convertedMeta = ScalarUtilities.CreateChannelMetaAttributes(null, properties.ScalarAnalysisName, inputCalculationResult.MetaAttributes, null, res);

                                if (table.Key != null)
                                {
                                    // The label key replaces the input's own value for the table
                                    // key, so list items are identified the same way across
                                    // columns.
                                    if (createEmptySeriesChannel || !convertedMeta.ContainsAny(table.Key))
                                    {
                                        convertedMeta = new MetaAttributeCollection(convertedMeta, true);

                                        convertedMeta.Remove(table.Key);
                                        // We use the list channel key instead of symbol key as the key here.
                                        convertedMeta.Add(table.Key, key);
                                        convertedMeta.MakeImmutable();
                                    }

                                    metaList.Add(convertedMeta);
                                }

                                // DoCalculate looks up each result's SettingsId in the input time
                                // series to get the data for this output.
                                var ccr = new ChannelCalculationResult(channel.ChannelId + key, id, inputCalculationResult.Description, convertedMeta, true,
                                                                       channel.ChannelId);

                                result.OrdinalSeries.StoreChannelCalculationResult(ccr);

                                resultsPerTable.Add(ccr);
                            }

                            // Every label contributes an item id, whether its output is real, a
                            // placeholder or an error.
                            values.Add(channel.ChannelId + key);
                        }

                        // Without a table key, items are keyed by each label's list key, or by its
                        // Key when it has none. With a key, items come from the collected meta
                        // attributes.
                        var listDescription = table.Key == null
                                ? new ListMetadata(table.ChannelId, null,
                                                   table.Labels.Items.Select(i => new ListChannelMetadata(new ListKeyValue(i.ListChannelKey ?? i.Key))).ToList())
                                : new ListMetadata(table.ChannelId, table.Key, metaList);

                        // The list id equals the column's channel id, which is also the list id of
                        // every series stored for this column.
                        var operationResult = new ListChannelCalculationResult(channel.ChannelId, res, true, values, listDescription);

                        result.Lists.StoreListChannelCalculationResult(operationResult);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Computes DefaultLabel and DefaultLabelAttributes for every label of the given tables
        /// from the title attributes of each label's inputs. Attributes shared by all labels in a
        /// table are dropped. The common title components are rebuilt, and the properties'
        /// components are pruned to match them. Labels whose default is empty or repeated get extra
        /// attributes appended to tell them apart.
        /// </summary>
        private async Task CreateDefaultLabels(ICalculationCoordinator coordinator, Scalar2Properties properties, InternalScalar2Settings internalSettings, List<Scalar2TableProperties> tablesToCalculate, IReadOnlyDictionary<string, Dictionary<string, List<LabelInformation>>> allMetasPerKey)
        {
            // Find the default labels

            var canUseListItemDescription = false;
            // The first usable item description across all tables. It becomes the value of the
            // "Item description" component.
            var firstPossibleInputDescription = (string)null;

            var titleAttributes = new Dictionary<string, Dictionary<string, List<TitleValue>>>();
            var removedCommonPerTable = new Dictionary<string, HashSet<TitleValue>>();

            foreach (var (tableId, labelInformations) in allMetasPerKey)
            {
                var tableTitleResults = new Dictionary<string, TitleAttributeConstructorResult>();

                foreach (var (label, exludedLabelInformations) in labelInformations)
                {
                    // When any entry is a list item, only list items are used for the description;
                    // otherwise all entries are used.
                    var noListItems = !exludedLabelInformations.Any(m => m.IsListItem);
                    var inputDescription = exludedLabelInformations
                                          .Where(m => noListItems || m.IsListItem)
                                          .Select(m => m.Description)
                                          .AllSameOrDefault();
                    
                    canUseListItemDescription = canUseListItemDescription || inputDescription != null;

                    if (firstPossibleInputDescription == null)
                    {
                        firstPossibleInputDescription = inputDescription;
                    }

                    // Each label's common and unique attributes are taken over all its inputs'
                    // meta attributes, skipping null metas.
                    tableTitleResults[label] = await m_titleGenerator.GetCommonAndUniqueTitleAttributesForEntities("TimeSeries", exludedLabelInformations.Select(m => m.Meta).WhereNotNull(), null, EmptyTitleTreatment.Accept, coordinator.CancellationToken).ConfigureAwait(false);
                }

                // Intersects the labels' common attributes. For example, {Country=SE, Unit=USD}
                // and {Country=NO, Unit=USD} leave {Unit=USD}. It stops early once nothing is
                // shared and stays null when the table has no labels with information.
                HashSet<TitleValue> commonAcrossAllLabels = null;

                foreach (var m in tableTitleResults.Values)
                {
                    if (commonAcrossAllLabels == null)
                    {
                        commonAcrossAllLabels = new HashSet<TitleValue>();

                        foreach (var t in m.CommonAttributes)
                            commonAcrossAllLabels.Add(t);
                    }
                    else
                    {
                        commonAcrossAllLabels.IntersectWith(m.CommonAttributes);
                    }

                    if (commonAcrossAllLabels.Count == 0)
                        break;
                }

                removedCommonPerTable[tableId] = commonAcrossAllLabels;

                var d = new Dictionary<string, List<TitleValue>>();

                // Each label keeps only the common attributes that are not shared by the whole
                // table, so titles show what differs between labels.
                foreach (var (key, value) in tableTitleResults)
                    d[key] = value.CommonAttributes.Except(commonAcrossAllLabels).ToList();

                titleAttributes[tableId] = d;
            }

            // Name to value of the first attribute with each name, across all tables and labels.
            var excludedAttributes =
                    titleAttributes.Values.SelectMany(v => v.Values).SelectMany(v => v).DistinctBy(v => v.Name).ToDictionary(v => v.Name, v => (object)v.Value);

            // Rebuilt each time, so components from an earlier announce do not linger.
            internalSettings.CommonTitleComponents.Clear();

            var excludedAttributes2 = await m_scalarUtilities.LoadTitleComponentsAndExcludedMeta(internalSettings.CommonTitleComponents, properties.TitleComponents.TitleComponents.Where(tc => tc.Id != null), excludedAttributes).ConfigureAwait(false);
            
            // Ids of the selected components that are not the channel-description component; used
            // below to limit extra title values.
            var explicitlyIncluded = properties.TitleComponents.TitleComponents.Where(tc => !tc.IsChannelDescription).Select(tc => tc.Id).ToHashSet();
            
            // Inserted at position 0. The final sort starts at index 1, so this component always
            // stays first.
            internalSettings.CommonTitleComponents.Insert(
                0 ,new TitleComponent(null, "Item description", firstPossibleInputDescription, true));

            // Eliminate title components not present as common
            var channelTitleComponents = properties.TitleComponents.TitleComponents;

            foreach (var component in channelTitleComponents.ToList())
            {
                // A selected component survives when some common component has the same Id, or
                // when both are channel-description components.
                if(internalSettings.CommonTitleComponents.None(a => (a.IsChannelDescription && component.IsChannelDescription) || a.Id == component.Id))
                {
                    channelTitleComponents.Remove(component);
                    properties.NeedsSaveAll = true;
                }
            }

            // Input descriptions may replace the titles when nothing is selected or when the
            // channel-description component is selected.
            var useChannelDescription = properties.TitleComponents.TitleComponents.Count == 0 || properties.TitleComponents.TitleComponents.Any(tc => tc.IsChannelDescription);

            var defaultLabels = new Dictionary<Scalar2Label, string>();

            var usesListDescription = new HashSet<Scalar2Label>();

            // Make default labels for the table
            foreach (var table in tablesToCalculate)
            {
                var labelInformations = allMetasPerKey[table.ChannelId];

                foreach (var label in table.Labels.Items)
                {
                    if (titleAttributes.TryGetValue(table.ChannelId, out var channelTitleMeta) && channelTitleMeta.TryGetValue(label.Key, out var csss))
                    {
                        // The label's distinguishing attributes, minus the names that
                        // LoadTitleComponentsAndExcludedMeta reported.
                        var titleValues = csss.Where(p => !excludedAttributes2.Contains(p.Name)).ToArray();

                        label.DefaultLabelAttributes = titleValues;

                        label.DefaultLabel = await m_titleGenerator.AssembleTitle(titleValues, null, CultureInfo.CurrentCulture, null, coordinator.CancellationToken).ConfigureAwait(false);
                    }
                    else
                    {
                        // Labels without title attributes start with no default; the grouping
                        // below treats them as needing extra values.
                        label.DefaultLabel = (string)null;
                    }

                    // Records the attribute-based title before any description replaces it. The
                    // grouping below uses this recorded value, not the final label.
                    defaultLabels[label] = label.DefaultLabel;

                    // An entry exists only where some input for that key had a result. Otherwise
                    // an empty list is used.
                    var lL = labelInformations.TryGetValue(label.Key, out var infos) ? infos : new List<LabelInformation>();

                    // List-item entries win when any exist. Entries without meta are dropped
                    // because their FullDescription is read below.
                    var ll = lL.All(m => !m.IsListItem) ? lL : lL.Where(m => m.IsListItem);

                    ll = ll.Where(m => m.Meta != null).ToList();

                    if (useChannelDescription)
                    {
                        // A single description common to the label's inputs replaces the title.
                        var inputDescription = ll.Select(m => m.Description).AllSameOrDefault();

                        if (inputDescription != null)
                        {
                            label.DefaultLabel = inputDescription;
                            // The first FullDescription found among the inputs gives the
                            // attributes. A TitleWithMetadata keeps its components; any other
                            // value becomes one attribute.
                            object baseTitleValue = ll.Select(m => m.Meta.TryGetFirstValue<object>("FullDescription", out var v) ? v : null).WhereNotNull().FirstOrDefault();

                            if (baseTitleValue != null)
                            {
                                if (baseTitleValue is TitleWithMetadata ct)
                                {
                                    label.DefaultLabelAttributes = ct.TitleValues;
                                }
                                else
                                {
                                    label.DefaultLabelAttributes = new[]
                                                                   {
                                                                           new TitleValue("FullDescription", baseTitleValue)
                                                                   };
                                }
                            }

                            if (ll.Any(m => m.IsListItem))
                            {
                                label.DefaultLabel = inputDescription;

                                if (baseTitleValue == null)
                                {
                                    label.DefaultLabelAttributes = new[]
                                                                   {
                                                                           new TitleValue("FullDescription", inputDescription)
                                                                   };
                                }
                            }


                            // Ensures the label always has at least one attribute when a
                            // description was used.
                            if (label.DefaultLabelAttributes.Any() == false)
                            {
                                label.DefaultLabelAttributes = new[]
                                                               {
                                                                       new TitleValue("FullDescription", inputDescription)
                                                               };
                            }
                            
                            // These labels keep their description unchanged and are not extended
                            // below.
                            usesListDescription.Add(label);
                        }
                    }
                }

                // For example, two labels that both default to "Sweden", or one with no default,
                // get the remaining differing attributes appended.
                foreach (var group in table.Labels.Items.GroupBy(l => defaultLabels[l]))
                {
                    if (group.Key == null || group.Key.Length == 0 || group.Count() > 1)
                    {
                        foreach (var label in group)
                        {
                            var excludedLabelInformations = labelInformations.TryGetValue(label.Key, out var groupInfos) ? groupInfos : new List<LabelInformation>();

                            var commonValues = titleAttributes.TryGetValue(table.ChannelId, out var k) && k.TryGetValue(label.Key, out var col) ? col : Enumerable.Empty<TitleValue>();

                            var removedCommon = removedCommonPerTable.TryGetValue(table.ChannelId, out var h) ? h : Enumerable.Empty<TitleValue>();

                            // Fetches complete attributes for each input in parallel. It drops
                            // excluded names, the label's own common values and the table-wide
                            // common values. When components were selected, only explicitly
                            // included names remain.
                            var additionalTitleValues = await Task.WhenAll(excludedLabelInformations.Select(m => m.Meta).WhereNotNull().Select(async meta =>
                            {
                                var titleData = await m_titleGenerator.GetCompleteTitleAttributesForEntity("TimeSeries", meta, null, coordinator.CancellationToken).ConfigureAwait(false);

                                IEnumerable<TitleValue> remaining = titleData.Where(p => !excludedAttributes2.Contains(p.Name)).Except(commonValues).Except(removedCommon).ToList();

                                if (properties.TitleComponents.TitleComponents.Count > 0)
                                {
                                    return remaining.Where(v => explicitlyIncluded.Contains(v.Name));
                                }

                                return remaining;
                            })).ConfigureAwait(false);



                            // Any remaining is assumed to not be present for any of the channels in the series
                            var describe =
                                    await m_titleGenerator.AssembleTitle(additionalTitleValues.SelectMany(jnk => jnk).Distinct(), null, CultureInfo.CurrentCulture, null, coordinator.CancellationToken)
                                                          .ConfigureAwait(false);

                            if (!usesListDescription.Contains(label) && !string.IsNullOrEmpty(describe))
                            {
                                // The extra text is appended directly to the existing label with
                                // no separator.
                                label.DefaultLabel += describe;

                                var pp = additionalTitleValues.SelectMany(jnl => jnl).Distinct().ToList();

                                // Values sharing a name are merged into one TitleWithMetadata
                                // whose text joins them. For example, Country=SE and Country=NO
                                // become Country "SE, NO".
                                foreach (var g in pp.GroupBy(a => a.Name).Where(g => g.Count() > 1))
                                {
                                    var commonValue = g.Select(v => v.Value).JoinStrings(", ");

                                    pp.RemoveAll(jnm => jnm.Name == g.Key);

                                    pp.Add(new TitleValue(g.Key, new TitleWithMetadata(new List<TitleValue>(g), commonValue)));
                                }

                                label.DefaultLabelAttributes = pp;
                            }
                        }
                    }
                }
            }

            // Sorts the components after the first by description with the current culture. A
            // count of zero, when only the item description exists, leaves the list as it is.
            internalSettings.CommonTitleComponents.Sort(1, internalSettings.CommonTitleComponents.Count -1, new DelegatedComparer<TitleComponent>((x, y) => StringComparer.CurrentCulture.Compare(x?.Description, y?.Description)));
        }

        /// <summary>
        /// Builds the list a custom column offers to the merge: one item per label in
        /// CalculationIndex order, keyed by the label's list key or Key, with the override input's
        /// meta attributes. A label without an override looks up the empty id. Duplicate override
        /// keys make ToDictionary throw.
        /// </summary>
        private static ListMetadata CreateCustomListMetadata(Scalar2TableChannelProperties channel, Scalar2TableProperties table, ListMetadata family, CalculationResult inputData)
        {
            var keyToId = channel.Overrides.Items.ToDictionary(o => o.Key, o => o.OverrideId);

            var items = table.Labels.Items.OrderBy(i => i.CalculationIndex)
                             .Select(l => (new ListKeyValue(l.ListChannelKey ?? l.Key), inputData.TimeSeries.FindChannelCalculationResult(keyToId.TryGetValue(l.Key, out var id) ? id : string.Empty)?.MetaAttributes))
                             .ToList();

            return new ListMetadata(family?.Family, items, null);
        }

        /// <summary>
        /// Removes the given channels and then sets the table key. The key becomes "Region",
        /// clearing all labels, when at least one channel has an attribute-keyed list and every
        /// other channel has one or is constant. Otherwise the key is cleared. Each change flags
        /// the configuration for saving.
        /// </summary>
        internal static void RemoveChannelsAndUpdateKey(Scalar2Properties properties, Scalar2TableProperties table, ObservableCollection<Scalar2TableChannelProperties> channels, List<Scalar2TableChannelProperties> toRemove)
        {
            if (toRemove.Count > 0)
            {
                toRemove.ForEach(t => channels.Remove(t));
                properties.NeedsSaveAll = true;
            }

            if (channels.Any(c => c.ListMeta?.AttributeKey != null) && channels.All(c => c.ListMeta?.AttributeKey != null || c.ConstantChannelId != null))
            {
                if (table.Key == null)
                {
                    table.Labels.Items.Clear();
                    table.Key = "Region";
                    properties.NeedsSaveAll = true;
                }
            }
            else if (table.Key != null)
            {
                table.Key = null;
                properties.NeedsSaveAll = true;
            }
        }

        /// <summary>
        /// Deletes overrides whose series is not in the input time series and flags the
        /// configuration for saving when any was deleted.
        /// </summary>
        internal static void RemoveMissingOverrides(Scalar2Properties properties, Scalar2TableProperties table, CalculationResult result)
        {
            foreach (var channel in table.Channels.Items)
            {
                foreach (var @override in channel.Overrides.Items.Where(o => result.TimeSeries.FindChannelCalculationResult(o.OverrideId) == null).ToList())
                {
                    channel.Overrides.Items.Remove(@override);
                    properties.NeedsSaveAll = true;
                }
            }
        }

        /// <summary>
        /// Runs the same clean-up with no properties, so nothing is flagged for saving.
        /// </summary>
        public static void RemovedOrphanedLabels(Scalar2TableProperties table)
        {
            RemovedOrphanedLabels(null, table);
        }

        /// <summary>
        /// Applies the same key rule as RemoveChannelsAndUpdateKey but never flags a key change,
        /// then deletes labels that no channel can serve. List channels contribute their item ids,
        /// custom channels their override keys, and constant channels the first label's key. A
        /// label matches on its list key, or on its Key when it has none.
        /// </summary>
        private static void RemovedOrphanedLabels(Scalar2Properties properties, Scalar2TableProperties table)
        {
            if (table.Channels.Items.Any(c => c.ListMeta?.AttributeKey != null) 
                && table.Channels.Items.All(c => c.ListMeta?.AttributeKey != null || c.ConstantChannelId != null))
            {
                if (table.Key == null)
                {
                    table.Labels.Items.Clear();
                    table.Key = "Region";
                }
            }
            else
            {
                table.Key = null;
            }

            if (table.Labels.Items.Count > 0)
            {
                // With no list channels left, no list key can be valid, so every binding is
                // dropped and labels are matched on Key.
                if (table.Channels.Items.All(c => c.ListChannelId == null))
                {
                    foreach (var l in table.Labels.Items)
                    {
                        l.ListChannelKey = null;
                    }
                }

                // Items[0] exists here because the enclosing check needs at least one label.
                var usedKeys = table.Channels.Items.SelectMany(c => c.ListMeta?.Items.Select(i => i.KeyValue.GetId()) ?? (c.ConstantChannelId == null ? c.Overrides.Items.Select(o => o.Key) : table.Labels.Items[0].Key.Yield())).ToHashSet();

                foreach (var l in table.Labels.Items.Where(l => !usedKeys.Contains(l.ListChannelKey ?? l.Key)).ToList())
                {
                    table.Labels.Items.Remove(l);

                    if (properties != null)
                    {
                        properties.NeedsSaveAll = true;
                    }
                }
            }
        }

        private static ChannelCalculationResult CreateErrorChannelForMissingKey(string id, string key, string listId)
        {
            // The same text is used for description and error message. listId attaches the error
            // series to the column or operation list.
            return new ChannelCalculationResult(id, $"No series selected for key '{key}'", $"No series selected for key '{key}'", true, listId);
        }

        /// <summary>
        /// One shared instance, returned by AnalysisInformation.
        /// </summary>
        public static Scalar2AnalysisInformation Scalar2AnalysisInformation { get; } = new();

        /// <summary>
        /// Fills in values for the series stored by DoAnnounce. It runs at most once per announce
        /// because of IsCalculated, and it always completes with true. Per-label results get errors
        /// from their inputs or from the calculator; PerInput results are computed input by input.
        /// </summary>
        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            var internalSettings = result.InternalSettings as InternalScalar2Settings;
            
            if(internalSettings.IsCalculated)
                return TaskUtilities.CompletedTrue;
            
            var properties = internalSettings.Properties;
            
            // The shared calendar has one slot per label that is not excluded, using the widest
            // table. In PerInput mode it has one slot per operation instead.
            var maxSubindex = properties.TableProperties.Items
                                        .Select(t => t.Labels.Items.Where(x => !internalSettings.KeysToExcludeFromLabel.Contains(x.Key)).ToList().Count)
                                        .DefaultIfEmpty().Max();

            SeriesCalendar sharedCalendar = new SeriesCalendar(0, properties.OutputType == ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType.PerInput ? properties.Operations.Operations.Count : maxSubindex);

            if (properties.OutputType == ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType.PerInput)
            {
                foreach (var (tableId, channels) in internalSettings.PerInputIntermediate)
                {

                    // Operations in Index order. Their labels, or default descriptions, and
                    // channel ids become the value labels of each per-input series.
                    var operations = properties.Operations.Operations.OrderBy(o => o.Index).ToList();

                    var builder = new ValueLabels(0, operations.Select(o => o.Label ?? o.DefaultOperationDescription), operations.Select(o => o.ChannelId));

                    // One calculator per table over the inputs of all its stored results. The
                    // index passed below is a result's position in that list.
                    var scalarSeriesCalculator = new ScalarSeriesCalculatorPerInputChannel(channels.Select(channel => inputData.TimeSeries.FindChannelCalculationResult(channel.SettingsId)).ToList(), operations, sharedCalendar, builder);

                    var index = 0;

                    foreach (var channel in channels)
                    {
                        try
                        {
                            // index advances before the call, so a failing input does not shift
                            // the ones after it.
                            var calculationResult = scalarSeriesCalculator.CalculateScalarSeries(null, index++, 0,  channel.MetaAttributes);

                            channel.Series = calculationResult.Series;
                            channel.ErrorMessage = calculationResult.ErrorMessage;
                        }
                        catch (InvalidDateRangeException ex)
                        {
                            channel.ErrorMessage = ex.Message;
                        }
                    }
                }
            }
            else
            {
                // Every per-label calculation uses the calendar of the first input series that has
                // one.
                var inputCalendar = inputData.TimeSeries.ChannelCalculationResults.Select(r => r.Series?.Calendar).FirstOrDefault(c => c != null);

                foreach (var (tableId, all) in internalSettings.PerCalculationIntermediate)
                {    
                    // PerCalculationIntermediate was keyed by table ChannelId during announce, so
                    // this finds the table.
                    var table = properties.TableProperties.Items.FirstOrDefault(t => t.ChannelId == tableId);

                    foreach (var item in all)
                    {
                        // The placeholder stored during announce for this calculation.
                        var op = result.OrdinalSeries.ChannelCalculationResults.FirstOrDefault(r => r.Id == item.OutputChannelId);

                        var errorMessage = item.InputChannels.FirstOrDefault(i => i?.ErrorMessage != null)?.ErrorMessage;

                        // An input error, such as a missing key, is copied to the output and
                        // nothing is calculated.
                        if (errorMessage != null)
                        {
                            op.ErrorMessage = errorMessage;

                            continue;
                        }

                        // Value labels use the same Index order and exclusions as the
                        // InputChannels list built in DoAnnounce, so label i describes input i.
                        var valueLabels = CreateValueLabels(table.Labels.Items.OrderBy(l => l.Index).Where(x => !internalSettings.KeysToExcludeFromLabel.Contains(x.Key)).ToList(), m_titleGenerator);

                        try
                        {
                            if(inputCalendar == null)
                            {
                                // With no calendar among the inputs nothing can be computed, so
                                // every per-label output gets this error.
                                op.ErrorMessage = "Cannot perform calculation.";
                                continue;
                            }

                            // Null inputs are passed through as observations of a null series, so
                            // their slot is kept in the calculation.
                            var scalarSeriesCalculator = new ScalarSeriesCalculator(item.InputChannels.Select(x => ScalarUtilities.GetObservationsAndOriginalFrequency(x?.Series)).ToList(), inputCalendar, sharedCalendar, valueLabels, ScalarGroupOption.OneSeries);

                            var calculationResult = scalarSeriesCalculator.CalculateScalarSeries(item.Operation, 0, 0, op.MetaAttributes);

                            op.Series = calculationResult.Series;
                            op.ErrorMessage = calculationResult.ErrorMessage;
                        }
                        catch (InvalidDateRangeException ex)
                        {
                            op.ErrorMessage = ex.Message;
                        }
                    }
                }
            }

            // Set after all tables are processed, so a later call returns at once until announce
            // clears the result.
            internalSettings.IsCalculated = true;

            return Task.FromResult(true);
        }

        /// <summary>
        /// Each label becomes a value with ValueId set to its Key. FullDescription is the user
        /// label when set; otherwise it is a TitleWithMetadata of the flattened default attributes
        /// with DefaultLabel as its text.
        /// </summary>
        private static ValueLabels CreateValueLabels(IEnumerable<Scalar2Label> titleValues,
                                                     ITitleGeneratorBase titleGenerator)
        {
            var metaAttributes = titleValues.Select(x  => x.Label is { } label ? new MetaAttributeCollection{{"ValueId", x.Key}, {"FullDescription", label} } : new MetaAttributeCollection { { "ValueId", x.Key }, { "FullDescription", new TitleWithMetadata(ExpandTitlesWithMetadata(x.DefaultLabelAttributes), x.DefaultLabel) } })
                                                   .ToArray();

            return new ValueLabels(0, metaAttributes, titleGenerator);
        }

        /// <summary>
        /// Flattens nested TitleWithMetadata values recursively. For example, Country holding
        /// [Country=SE, Country=NO] yields those two values, and plain values are kept as they are.
        /// </summary>
        public static List<TitleValue> ExpandTitlesWithMetadata(IEnumerable<TitleValue> titleValues)
        {
            var commonValues = new List<TitleValue>();

            foreach (var commonValue in titleValues)
                if (commonValue.Value is TitleWithMetadata a)
                    commonValues.AddRange(ExpandTitlesWithMetadata(a.TitleValues));
                else commonValues.Add(commonValue);

            return commonValues;
        }

        /// <summary>
        /// IsListItem is set when the input came from an unoverridden list column; default labels
        /// then prefer these entries' descriptions.
        /// </summary>
        private record struct LabelInformation(MetaAttributeCollection Meta, string Description, bool IsListItem);
    }
}
