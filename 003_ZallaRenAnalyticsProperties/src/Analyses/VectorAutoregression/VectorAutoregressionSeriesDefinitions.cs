using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression
{
	/// <summary>
	/// This class holds a collection <see cref="InputSeries"/>  of properties <see cref="VectorAutoregressionSeriesDefinition"/>.
	/// </summary>
	public class VectorAutoregressionSeriesDefinitions
		: PropertyChangedBase
		  , IGeneratedApplyProperties<global::ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression.VectorAutoregressionSeriesDefinitions>
		  , IGeneratedLoadRecord
	{
		/// <summary>
		/// The static constructor registers the variable-application hook once per type, before any
		/// instance or static member is first used.
		/// </summary>
		static VectorAutoregressionSeriesDefinitions()
		{
			ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression.VectorAutoregressionSeriesDefinitions>(ApplyVariablesGenerated);
		}
		#region Generated code

		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			ApplyTo((global::ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression.VectorAutoregressionSeriesDefinitions)target, recordFactory, filter);
		}

		/// <summary>
		/// Applies all generated and non-generated property values from this instance to other instance of the same type.
		/// </summary>
		/// <param name="target">The instance of target types.</param>
		/// <param name="recordFactory">Factory used to create and manage channel items.</param>
		/// <param name="filter">A filter function to control which properties are applied. If not defined all properties are applied.</param>
		public virtual void ApplyTo(global::ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression.VectorAutoregressionSeriesDefinitions target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null) { throw new ArgumentNullException(nameof(target)); }

			// Apply channel assigned lists.
			if (filter == null || filter(this, "InputSeries"))
			{

				var source = InputSeries;
				var destination = target.InputSeries;

				if (source == null)
				{
					throw new ArgumentException("Channel source list 'InputSeries' must not be null.");
				}
				if (destination == null)
				{
					throw new ArgumentException("Channel target list 'InputSeries' must not be null.");
				}

				// Items are matched and copied by the shared helper; the destination list keeps
				// its own instance because the property has no setter.
				ManuscriptUtilities.ForEach(source, destination, recordFactory, filter);
			}

		}

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			foreach (AnalysisChannelProperties channel in __store.Channels)
			{
				// Each channel is treated as holding series definitions, and its updated state is
				// written back, since the store keeps channel properties by value.
				channel.ApplyVariables(typeof(VectorAutoregressionSeriesDefinition), __variables, __converter);
				__store.StoreChannelProperties(channel);
			}
		}

		#endregion

		#region Load State

		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		/// <summary>
		/// This generated method loads the analysis record from the storage emtpy slate.
		/// </summary>
		/// <param name="__store"></param>
		/// <param name="__converter"></param>
		/// <param name="__factory"></param>
		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{


			// Nested collection of analysis records
			var collectionOfAnalysisObjects = InputSeries;
			// Reconciles the collection with the stored channels. Items are matched by channel id,
			// so existing instances keep their identity and subscribers.
			if (collectionOfAnalysisObjects != null)
			{
				// First create an index from the existing collection that uses unique channel identities as key
				var analysisObjectsById = new Dictionary<string, VectorAutoregressionSeriesDefinition>();
				foreach (var item in collectionOfAnalysisObjects)
				{
					var id = item.ChannelId;
					// Items without a channel id are never indexed, so they are neither updated
					// nor removed here.
					if (id != null)
					{
						// On duplicate ids the last item wins; earlier duplicates are left
						// untouched and stay in the collection.
						analysisObjectsById[id] = item;
					}
				}
				// Then create loop through content in use
				foreach (var channel in __store.Channels)
				{
					var key = channel.Id;
					if (analysisObjectsById.TryGetValue(key, out var existing))
					{
						channel.LoadRecord(existing, __converter, __factory);
						// Removing a matched item leaves only items with no stored channel in the
						// index for the deletion pass.
						analysisObjectsById.Remove(key);
						continue;
					}
					// The factory may return null, in which case the channel is skipped.
					var addition = (VectorAutoregressionSeriesDefinition)__factory.Create(typeof(VectorAutoregressionSeriesDefinition), key, channel);
					if (addition != null)
					{
						channel.LoadRecord(addition, __converter, __factory);
						// Force channel.Id to this key.
						addition.ChannelId = key;
						// A null ShouldAdd callback means every created item is added.
						if (__factory.ShouldAdd == null || __factory.ShouldAdd(key, addition))
						{
							collectionOfAnalysisObjects.Add(addition);
						}
					}
				}
				// Finally remove analyses that did not have a counter part in the channels.
				foreach (var obsolete in analysisObjectsById.Values)
				{
					// A null ShouldDelete callback means every unmatched item is removed.
					if (__factory.ShouldDelete == null || __factory.ShouldDelete(obsolete))
					{
						collectionOfAnalysisObjects.Remove(obsolete);
					}
				}
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}

		#endregion


        [ManuscriptChannelsProperty]
        public ObservableCollection<VectorAutoregressionSeriesDefinition> InputSeries { get; } = new ObservableCollection<VectorAutoregressionSeriesDefinition>();
    }
}
