/*
 * Holds an observable list of AxisAnnotationProperties items, each tied to a store channel by
 * ChannelId. ApplyTo hands both lists to ManuscriptUtilities.ForEach for item-wise copying. The
 * registered resolver applies variables to every channel of a store and writes each channel back.
 * The loader reconciles the list with the store's channels: it updates matched items, creates
 * missing ones through the record factory and removes leftovers.
 */
using System;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	public class AxisAnnotationCollectionProperties : global::ZallaRen.AnalyticsProperties.PropertyChangedBase, global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties<TimeChart.AxisAnnotationCollectionProperties>, ZallaRen.AnalyticsProperties.IGeneratedApplyProperties, global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord
	{
		/// <summary>
		/// Getter-only, so callers can change the items in the list but cannot replace the list
		/// itself; ApplyTo and the loader both work on its contents.
		/// </summary>
		[global::ZallaRen.AnalyticsProperties.ManuscriptChannelsPropertyAttribute]
	public global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties> Annotations { get; } = new global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties>(false);
	
	static AxisAnnotationCollectionProperties()
	{
		global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationCollectionProperties>(ApplyVariablesGenerated);
	}
	
	void global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, global::ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter)
	{
		this.ApplyTo((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationCollectionProperties)target, recordFactory, filter);
	}
	
	public virtual void ApplyTo(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationCollectionProperties target, global::ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter = null)
	{
		if (target == null)
		{
			throw new global::System.ArgumentNullException("target");
		}
	
		// Both lists must exist; a null on either side raises ArgumentException before any item is
		// copied, and the same factory and filter are passed on to ForEach.
		if (filter == null || filter(this, "Annotations"))
		{
			var __from = this.Annotations;
			var __to = target.Annotations;
			if (__from == null)
				throw new global::System.ArgumentException("Channel source list 'Annotations' must not be null.");
			if (__to == null)
				throw new global::System.ArgumentException("Channel target list 'Annotations' must not be null.");
			global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ForEach(__from, __to, recordFactory, filter);
		}
	}
	private static void ApplyVariablesGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter)
	{
		// Each channel resolves its own variables using the mapping registered for
		// AxisAnnotationProperties and is then stored back, so the resolved values are in the
		// store when the loader reads it.
		foreach (var __channel in __store.Channels) {
			__channel.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties), __variables, __converter);
			__store.StoreChannelProperties(__channel);
		}
	}
	
	void global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
	{
		this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
	}
	
	protected virtual void LoadRecordFromStoreGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
	{
		{
			var __collection = this.Annotations;
			if (__collection != null)
			{
				// Indexes the current items by ChannelId. An item without an id is never matched
				// or removed, and with duplicate ids the later item replaces the earlier one in
				// the index, so only the last one is matched.
				var __itemsByChannelId = new global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties>();
				foreach (var __item in __collection)
				{
					var __channelId = __item.ChannelId;
					if (__channelId != null)
						__itemsByChannelId[__channelId] = __item;
				}
				foreach (var __channel in __store.Channels)
				{
					var __channelId = __channel.Id;
					global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties __channelItem;
					// Example: with items A and B and channels B and C, B is reloaded in place and
					// leaves the index, C is created and added, and A remains for the deletion
					// pass. A null channel Id would make this Dictionary lookup throw
					// ArgumentNullException.
					if (__itemsByChannelId.TryGetValue(__channelId, out __channelItem))
					{
						__channel.LoadRecord(__channelItem, __converter, __factory);
						__itemsByChannelId.Remove(__channelId);
					}
					else
					{
						// The factory may return null, in which case the channel gets no item.
						// ChannelId is set after LoadRecord, and ShouldAdd, when present, can
						// still keep the loaded item out of the list.
						var __newItem = (global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationProperties), __channelId, __channel);
						if (__newItem != null)
						{
							__channel.LoadRecord(__newItem, __converter, __factory);
							__newItem.ChannelId = __channelId;
							if (__factory.ShouldAdd == null || __factory.ShouldAdd(__channelId, __newItem))
								__collection.Add(__newItem);
						}
					}
				}
				// Whatever is left had no matching channel; it is removed unless ShouldDelete
				// exists and returns false for it.
				foreach (var __item in __itemsByChannelId.Values)
				{
					if (__factory.ShouldDelete == null || __factory.ShouldDelete(__item))
						__collection.Remove(__item);
				}
			}
		}
		(this as global::ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
	}
	}
}
