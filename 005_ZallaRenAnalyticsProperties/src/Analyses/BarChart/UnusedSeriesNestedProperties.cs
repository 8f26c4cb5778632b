/*
 * Keeps a list of series property objects in step with the channel records of a property store.
 * ApplyTo passes the list to ManuscriptUtilities.ForEach, together with the record factory and
 * filter, to apply it to another instance. ApplyVariablesGenerated pushes document variables into
 * each stored channel record. LoadRecordFromStoreGenerated matches store records to list entries
 * by channel id, then reloads, adds or removes entries to reconcile the two.
 */
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
public class UnusedSeriesNestedProperties : PropertyChangedBase, IGeneratedApplyProperties<UnusedSeriesNestedProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
{
static UnusedSeriesNestedProperties()
{
ManuscriptUtilities.RegisterApplyVariables<UnusedSeriesNestedProperties>(ApplyVariablesGenerated);
}
[ManuscriptChannelsProperty]
public ObservableCollection<UnusedSeriesProperties> Channels { get; } = new ObservableCollection<UnusedSeriesProperties>();
void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
{
ApplyTo((UnusedSeriesNestedProperties)target, recordFactory, filter);
}
public virtual void ApplyTo(UnusedSeriesNestedProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
{
if (target == null)
{
throw new ArgumentNullException("target");
}
// A null filter applies everything; otherwise the filter receives this object and the property
// name and decides.
if (filter == null || filter(this, "Channels"))
{
var _source = Channels;
var _target = target.Channels;
if (_source == null)
{
throw new ArgumentException("Channel source list 'Channels' must not be null.");
}
if (_target == null)
{
throw new ArgumentException("Channel target list 'Channels' must not be null.");
}
ManuscriptUtilities.ForEach<UnusedSeriesProperties>(_source, _target, recordFactory, filter);
}
}
private static void ApplyVariablesGenerated(ManuscriptPropertiesBase @__store, IReadOnlyDictionary<string, DocumentVariable> @__variables, IConverter @__converter)
{
// Each record takes the variables as a series-type record and is then stored back, so the store
// holds the updated values.
foreach (AnalysisChannelProperties @__record in @__store.Channels)
{
((ManuscriptPropertiesBase)@__record).ApplyVariables(typeof(UnusedSeriesProperties), @__variables, @__converter);
@__store.StoreChannelProperties(@__record);
}
}
void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase @__store, IConverter @__converter, IRecordFactory @__factory)
{
LoadRecordFromStoreGenerated(@__store, @__converter, @__factory);
}
protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase @__store, IConverter @__converter, IRecordFactory @__factory)
{
var @__collection = Channels;
if (@__collection != null)
{
// Entries with a null id are left out of this index, so they are never matched or removed; with
// duplicate ids only the last entry is indexed.
var @__existingSeries = new Dictionary<string, UnusedSeriesProperties>();
foreach (var @__e in @__collection)
{
var @__key = @__e.AnalysisChannelId;
if (@__key != null)
{
@__existingSeries[@__key] = @__e;
}
}
foreach (AnalysisChannelProperties @__m in @__store.Channels)
{
var @__id = @__m.Id;
UnusedSeriesProperties @__existing;
// Example: the list holds A and B, and the store holds B and C. B is reloaded in place, C is
// created and added, and A stays in the index for removal below.
if (@__existingSeries.TryGetValue(@__id, out @__existing))
{
((ManuscriptPropertiesBase)@__m).LoadRecord<UnusedSeriesProperties>(@__existing, @__converter, @__factory);
// Removing the match means a second store record with the same id is treated as new.
@__existingSeries.Remove(@__id);
}
else
{
var @__newItem = (UnusedSeriesProperties)@__factory.Create(typeof(UnusedSeriesProperties), @__id, @__m);
if (object.ReferenceEquals(@__newItem, null) == false)
{
((ManuscriptPropertiesBase)@__m).LoadRecord<UnusedSeriesProperties>(@__newItem, @__converter, @__factory);
// Setting the id after loading makes the new entry carry the store record's id whatever LoadRecord
// set.
@__newItem.AnalysisChannelId = @__id;
// A false ShouldAdd drops the entry even though it was already loaded.
if (@__factory.ShouldAdd == null || @__factory.ShouldAdd(@__id, @__newItem))
{
@__collection.Add(@__newItem);
}
}
}
}
foreach (var @__seriesToRemove in @__existingSeries.Values)
{
// Entries still in the index had no matching store record.
if ((@__factory.ShouldDelete == null || @__factory.ShouldDelete(@__seriesToRemove)))
{
@__collection.Remove(@__seriesToRemove);
}
}
}
if (this is IManuscriptPropertiesState @__state)
{
@__state.DoneSettingPropertiesFromSet();
}
}
}
}
