/*
 * Holds a pie series' input channel id and its slices, each slice being one channel in the
 * property store. ApplyTo copies both onto another series. ApplyVariablesGenerated resolves
 * variables in the store, first inside every slice channel and then for the channel id.
 * LoadRecordFromStoreGenerated matches the Slices collection to the store's channels by id. It
 * updates matching slices, creates slices for new channels through the factory, removes slices
 * with no channel, and then sorts the collection.
 */
using System;
using System.Collections.ObjectModel;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.PieChart {
	/// <summary><b>PieSeriesProperties</b> stores the properties of a pie chart series and its slices.</summary>
	[CLSCompliant(false)]
	[ManuscriptGenerator]
	public class PieSeriesProperties : ChannelPropertiesBase, IGeneratedApplyProperties<PieSeriesProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord {

		[ManuscriptProperty("Series")]
		public string InputChannelId {
			get { return m_inputChannelId; }
			set { UpdateProperty(ref m_inputChannelId, value, nameof(InputChannelId)); }
		}
		private string m_inputChannelId = null;

		/// <summary>
		/// Get-only and never replaced, so loading and applying change this collection in place,
		/// and its observers see every add and remove.
		/// </summary>
		[ManuscriptChannelsProperty]
		public ObservableCollection<SliceProperties> Slices { get; } = new ();

		static PieSeriesProperties() {
			ManuscriptUtilities.RegisterApplyVariables<PieSeriesProperties>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// A target of any other type fails the cast. A null target passes the cast and then hits
		/// the null check.
		/// </summary>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, System.Func<object, string, bool> filter) => ApplyTo((PieSeriesProperties)target, recordFactory, filter);
		public virtual void ApplyTo(PieSeriesProperties target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null) {
			if (target == null) throw new System.ArgumentNullException(nameof(target));
			if (filter == null || filter(this, nameof(InputChannelId))) {
				target.InputChannelId = this.InputChannelId;
			}
			if (filter == null || filter(this, nameof(InputChannelIdSource))) {
				target.InputChannelIdSource = this.InputChannelIdSource;
			}
			if (filter == null || filter(this, nameof(Slices))) {
				var sourceList = this.Slices ?? throw new System.ArgumentException("Channel source list 'Slices' must not be null.");
				// Both lists are only checked for null. The target's list object is kept and
				// filled by ForEachIndex.
				var targetList = target.Slices ?? throw new System.ArgumentException("Channel target list 'Slices' must not be null.");
				ManuscriptUtilities.ForEachIndex(sourceList, targetList, recordFactory, filter);
			}
		}

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter) {
			// Each slice channel is resolved as SliceProperties and stored back before the
			// channel-id source is handled.
			foreach (AnalysisChannelProperties Slices in __store.Channels) {
				Slices.ApplyVariables(typeof(SliceProperties), __variables, __converter);
				__store.StoreChannelProperties(Slices);
			}
			string sourceInputChannelId = __store.GetProperty<string>("InputChannelIdSource", null);
			// Same rule as for every source: only strings with the "Variable\\" prefix are
			// resolved, and an unknown variable clears the source.
			if ((sourceInputChannelId != null) && sourceInputChannelId.StartsWith("Variable\\", System.StringComparison.Ordinal)) {
				if (!__variables.TryGetValue(sourceInputChannelId, out DocumentVariable sourceVarInputChannelId)) {
					__store.StoreProperty("InputChannelIdSource", null);
				} else {
					var value = sourceVarInputChannelId.ValueFromField(typeof(string), null);
					if (value != null) {
						if (!(value is string)) value = __converter.ChangeType(typeof(string), value);
						__store.StoreProperty("InputChannelId", value);
					}
				}
			}
		}

		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory) => LoadRecordFromStoreGenerated(__store, __converter, __factory);
		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory) {
			{
				var storedValue = __store.GetPropertyObject("InputChannelId");
				if (storedValue != null) {
					if (storedValue is string string__) InputChannelId = string__; else InputChannelId = __converter.ChangeType<string>(storedValue);
				} else if (this is IPropertyDefault __hasDefaults && __hasDefaults.HasDefaultValue("InputChannelId")) {
					var defaultValue = __hasDefaults.GetDefaultValue("InputChannelId");
					// Here a null default sets the id to null rather than leaving it unchanged.
					if (defaultValue is string string__) InputChannelId = string__; else if (defaultValue != null) InputChannelId = __converter.ChangeType<string>(defaultValue); else InputChannelId = null;
				} else InputChannelId = null;
			}
			{
				var nestedProperty = this.Slices;
				if (nestedProperty != null) {
					// Slices without an id never enter the lookup, so they are neither matched nor
					// removed. When two slices share an id, only the last is kept in the lookup,
					// and the earlier one is left untouched.
					System.Collections.Generic.Dictionary<string, SliceProperties> nestedLookup = new ();
					foreach (var nested in nestedProperty) {
						string? channelId = nested.AnalysisChannelId;
						if (channelId != null) nestedLookup[channelId] = nested;
					}
					foreach (var channel in __store.Channels) {
						string channelId = channel.Id;
						// A matched slice leaves the lookup, so whatever remains afterwards has no
						// channel in the store. A second channel with the same id finds no match
						// and gets a new slice.
						if (nestedLookup.TryGetValue(channelId, out var nested)) {
							channel.LoadRecord(nested, __converter, __factory);
							nestedLookup.Remove(channelId);
						} else {
							// A null result from the factory skips the channel. The id is set
							// after loading, and ShouldAdd may still keep the slice out of the
							// collection.
							var newNested = (SliceProperties)__factory.Create(typeof(SliceProperties), channelId, channel);
							if (newNested != null) {
								channel.LoadRecord(newNested, __converter, __factory);
								newNested.AnalysisChannelId = channelId;
								if ((__factory.ShouldAdd == null) || __factory.ShouldAdd(channelId, newNested)) nestedProperty.Add(newNested);
							}
						}
					}
					foreach (var nonexistentNested in nestedLookup.Values) {
						// With no ShouldDelete callback, every unmatched slice is removed.
						if ((__factory.ShouldDelete == null) || __factory.ShouldDelete(nonexistentNested)) nestedProperty.Remove(nonexistentNested);
					}
					// Sorting runs after all adds and removes, so it also places newly created
					// slices.
					OrderedChannelSorter.Sort(nestedProperty);
				}
			}
			{
				// The source has no default lookup: a missing key sets it to null.
				var storedValue = __store.GetPropertyObject("InputChannelIdSource");
				if (storedValue != null) {
					if (storedValue is string string__) InputChannelIdSource = string__; else InputChannelIdSource = __converter.ChangeType<string>(storedValue);
				} else InputChannelIdSource = null;
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "InputChannelId" })]
		public string InputChannelIdSource {
			get { return m_inputChannelIdSource; }
			set { SetProperty(ref m_inputChannelIdSource, value, nameof(InputChannelIdSource)); }
		}
		private string m_inputChannelIdSource = null;
	}

}
