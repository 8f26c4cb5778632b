#pragma warning restore IDE1006

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart {
/// <summary>
/// Holds the bar chart cells as channels, kept in step with the store's channel list on load.
/// </summary>
public class CellsProperties : global::ZallaRen.AnalyticsProperties.PropertyChangedBase, global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.CellsProperties>, global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties, global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord {
	[global::ZallaRen.AnalyticsProperties.ManuscriptChannelsPropertyAttribute]
	public global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.CellProperties> Channels { get; protected init; } = new global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.CellProperties>();

	static CellsProperties()
	{
		global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.CellsProperties>(ApplyVariablesGenerated);
	}

	/// <inheritdoc/>
	void global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, global::ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, global::System.Func<object, string, bool>? filter)
	{
		// The cast throws InvalidCastException for any target that is not a CellsProperties.
		ApplyTo((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.CellsProperties)target, recordFactory, filter);
	}

	/// <summary>
	/// Apply the properties from this <see cref="CellsProperties" /> to the
	/// provided <see cref="CellsProperties" />.
	/// </summary>
	/// <param name="target">The target as <see cref="CellsProperties" />.</param>
	/// <param name="recordFactory">A <see cref="IRecordFactory" />.</param>
	/// <param name="filter">
	/// Optional predicate deciding per property name whether the property is applied.
	/// </param>
	/// <exception cref="global::System.ArgumentException">
	/// A channel list is null in the source or target.
	/// </exception>
	public virtual void ApplyTo(
		global::ZallaRen.AnalyticsProperties.Analyses.BarChart.CellsProperties target,
		global::ZallaRen.AnalyticsProperties.IRecordFactory recordFactory,
		global::System.Func<object, string, bool>? filter = null)
	{
		if(target == null)
			throw new global::System.ArgumentNullException(nameof(target));
		if((filter == null || filter(this, "Channels")))
		{
			var src = this.Channels;
			var dst = target.Channels;
			if(src==null)
				throw new global::System.ArgumentException("Channel source list 'Channels' must not be null.");
			if(dst == null)
				throw new global::System.ArgumentException("Channel target list 'Channels' must not be null.");
			// Cells are copied pairwise by index between the two lists.
			global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ForEachIndex(src, dst, recordFactory, filter);
		}
	}

	static void ApplyVariablesGenerated(
		global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store,
		global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables,
		global::ZallaRen.Common.IConverter __converter)
	{
		foreach (var __channel in __store.Channels)
		{
			__channel.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.CellProperties), __variables, __converter);
			// Each channel is written back after its variables are applied, or the store would
			// keep the old values.
			__store.StoreChannelProperties(__channel);
		}
	}

	/// <summary>
	/// Loads the current properties from the provided persistence store.
	/// </summary>
	/// <param name="__store">A <see cref="ManuscriptPropertiesBase"/> instance containing the stored values of this object.</param>
	/// <param name="__converter">An <see cref="IConverter"/> to convert property values if necessary.</param>
	/// <param name="__factory">An <see cref="IRecordFactory"/> to create new instances.</param>
	void global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
	{
		LoadRecordFromStoreGenerated(__store, __converter, __factory);
	}

	/// <summary>
	/// Loads the current properties from the provided persistence store.
	/// </summary>
	/// <param name="__store">A <see cref="ManuscriptPropertiesBase"/> instance containing the stored values of this object.</param>
	/// <param name="__converter">An <see cref="IConverter"/> to convert property values if necessary.</param>
	/// <param name="__factory">An <see cref="IRecordFactory"/> to create new instances.</param>
	protected virtual void LoadRecordFromStoreGenerated(
		global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store,
		global::ZallaRen.Common.IConverter __converter,
		global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
	{
		// Existing cells are matched to stored channels by id, so surviving cells keep their
		// identity and bindings. Cells without an id never match and so are never removed.
		if(this.Channels is {} __prevChannels)
		{
			var __remainingChannels=new global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.BarChart.CellProperties>();
			foreach(var __re in __prevChannels)
			{
				var __rid=__re.AnalysisChannelId;
				if(__rid!=null)
					__remainingChannels[__rid]=__re;
			}
			foreach(var __store_ in __store.Channels)
			{
				var __id = __store_.Id;
				CellProperties __instChannels;
				if(__remainingChannels.TryGetValue(__id, out __instChannels))
				{
					((global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)__store_).LoadRecord(__instChannels, __converter, __factory);
					// Removing a match means whatever remains after the loop has no stored
					// channel.
					__remainingChannels.Remove(__id);
				}
				else
				{
					var __addedChannels=(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.CellProperties)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.CellProperties), __id, __store_);
					if(__addedChannels!=null)
					{
						((global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)__store_).LoadRecord(__addedChannels, __converter, __factory);
						// The id is set after LoadRecord so that loading can't overwrite it.
						__addedChannels.AnalysisChannelId=__id;
						// The factory's ShouldAdd and ShouldDelete hooks can veto changes; when
						// unset, every new channel is added and every unmatched cell is removed.
						if(__factory.ShouldAdd == null || __factory.ShouldAdd(__id, __addedChannels))
							__prevChannels.Add(__addedChannels);
					}
				}
			}
			foreach(var __del in __remainingChannels.Values)
			{
				if(__factory.ShouldDelete == null || __factory.ShouldDelete(__del))
					__prevChannels.Remove(__del);
			}
			// Sorting runs after adds and removes, so new cells end up in order, not appended at
			// the end.
			global::ZallaRen.AnalyticsProperties.OrderedChannelSorter.Sort(__prevChannels);
		}
		(this as global::ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
	}

}
}
