/*
 * Keeps a list of axis annotation settings in step with the channels of a property store, matching
 * list items to channels by channel id. ApplyVariablesGenerated resolves variables inside each
 * stored channel and writes the channel back. LoadRecordFromStoreGenerated updates, creates or
 * removes list items so the list mirrors the store's channels, with the record factory deciding on
 * creation, addition and deletion. ApplyTo hands both lists to ManuscriptUtilities.ForEach to copy
 * into another instance.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	public class AxisAnnotationCollectionProperties : PropertyChangedBase, IGeneratedApplyProperties<AxisAnnotationCollectionProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
	{
		/// <summary>
		/// The property is getter-only and initialized here, so the list object is not replaced;
		/// syncing only adds, removes and reloads items in it.
		/// </summary>
		[ManuscriptChannelsPropertyAttribute]
		public ObservableItemCollection<AxisAnnotationProperties> Annotations { get; } = new ObservableItemCollection<AxisAnnotationProperties>(false);


		static AxisAnnotationCollectionProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<AxisAnnotationCollectionProperties>(ApplyVariablesGenerated);
		}

		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			this.ApplyTo((AxisAnnotationCollectionProperties)target, recordFactory, filter);
		}

		/// <summary>Apply the properties to the target object.</summary>
		public virtual void ApplyTo(AxisAnnotationCollectionProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			// A null list on either side raises ArgumentException rather than being skipped, and
			// the filter is passed on to ForEach.
			if (filter == null || filter(this, "Annotations")) { var __source = this.Annotations; var __target = target.Annotations; if (__source == null) { throw new ArgumentException("Channel source list 'Annotations' must not be null."); } if (__target == null) { throw new ArgumentException("Channel target list 'Annotations' must not be null."); } ManuscriptUtilities.ForEach(__source, __target, recordFactory, filter); }
		}

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			// Each channel is resolved as an AxisAnnotationProperties and then stored back, so the
			// resolved values persist in the store.
			foreach (var __analysisChannel in __store.Channels)
			{
				__analysisChannel.ApplyVariables(typeof(AxisAnnotationProperties), __variables, __converter);
				__store.StoreChannelProperties(__analysisChannel);
			}
		}

		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			ObservableItemCollection<AxisAnnotationProperties> __targetList;
			__targetList = this.Annotations;
			if (__targetList != null)
			{
				// Maps existing items by channel id. Items with a null id are left out, so they
				// are neither reloaded nor deleted. When ids repeat, the last item wins.
				var __targetListChannelIdMap = new Dictionary<string, AxisAnnotationProperties>();
				foreach (var __propertyInTargetList in __targetList)
				{
					string __propertyTargetListChannelId = __propertyInTargetList.ChannelId;
					if (__propertyTargetListChannelId != null)
					{
						__targetListChannelIdMap[__propertyTargetListChannelId] = __propertyInTargetList;
					}
				}
				foreach (var __analysisChannel in __store.Channels)
				{
					var __channelId = __analysisChannel.Id;
					AxisAnnotationProperties __property;
					// Each match is removed from the map, so the entries left afterwards are items
					// whose channel is gone. For example, with items A and B and channels B and C,
					// B is reloaded, C is created and added, and A is left for deletion.
					if (__targetListChannelIdMap.TryGetValue(__channelId, out __property))
					{
						__analysisChannel.LoadRecord<AxisAnnotationProperties>(__property, __converter, __factory);
						__targetListChannelIdMap.Remove(__channelId);
					}
					else
					{
						// The factory may return null, in which case no item is made for that
						// channel. The id is set on the new item after its record is loaded.
						var __newProperty = (AxisAnnotationProperties)__factory.Create(typeof(AxisAnnotationProperties), __channelId, __analysisChannel);
						if (__newProperty != null)
						{
							__analysisChannel.LoadRecord<AxisAnnotationProperties>(__newProperty, __converter, __factory);
							__newProperty.ChannelId = __channelId;
							if (__factory.ShouldAdd == null || __factory.ShouldAdd(__channelId, __newProperty))
							{
								__targetList.Add(__newProperty);
							}
						}
					}
				}
				foreach (var __propertyInTargetMap in __targetListChannelIdMap.Values)
				{
					// A null ShouldDelete removes every unmatched item; otherwise the callback can
					// keep some.
					if (__factory.ShouldDelete == null || __factory.ShouldDelete(__propertyInTargetMap))
					{
						__targetList.Remove(__propertyInTargetMap);
					}
				}
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}

	}
}
