using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	public partial class RangePaintCollectionProperties : IGeneratedApplyProperties<RangePaintCollectionProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
	{
		static RangePaintCollectionProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<RangePaintCollectionProperties>(ApplyVariablesGenerated);
		}

		void IGeneratedApplyProperties.ApplyPropertiesToTarget(Object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			this.ApplyTo((RangePaintCollectionProperties)target, recordFactory, filter);
		}

		public virtual void ApplyTo(RangePaintCollectionProperties target, IRecordFactory recordFactory, Func<Object, String, Boolean> filter = null)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			if (filter == null || filter(this, "Intervals"))
			{
				var sourceList = this.Intervals;
				var targetList = target.Intervals;
				if (sourceList == null)
				{
					throw new ArgumentException(@"Channel source list 'Intervals' must not be null.");
				}
				if (targetList == null)
				{
					throw new ArgumentException(@"Channel target list 'Intervals' must not be null.");
				}
				ManuscriptUtilities.ForEach(sourceList, targetList, recordFactory, filter);
			}

		}

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			foreach (var channel in __store.Channels)
			{
				channel.ApplyVariables(typeof(RangePaintIntervalProperties), __variables, __converter);
				__store.StoreChannelProperties(channel);
			}
		}

		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			var interval_List = this.Intervals;
			if (interval_List != null)
			{
				var __recordLookup = new Dictionary<String, RangePaintIntervalProperties>();
				foreach (var __record in interval_List)
				{
					var __channelId = __record.ChannelId;
					if (__channelId != null)
					{
						__recordLookup[__channelId] = __record;
					}
				}
				foreach (var channel in __store.Channels)
				{ 
					var __channelId = channel.Id;
					RangePaintIntervalProperties __record;
					if (__recordLookup.TryGetValue(__channelId, out __record))
					{
						channel.LoadRecord(__record, __converter, __factory);
						__recordLookup.Remove(__channelId);
					}
					else
					{
						__record = (RangePaintIntervalProperties)__factory.Create(typeof(RangePaintIntervalProperties), __channelId, channel);
						if (__record != null)
						{
							channel.LoadRecord(__record, __converter, __factory);
							__record.ChannelId = __channelId;
							if (__factory.ShouldAdd == null || __factory.ShouldAdd(__channelId, __record))
							{
								interval_List.Add(__record);
							}
						}
					}
				}
				foreach (var record in __recordLookup.Values)
				{
					if (__factory.ShouldDelete == null || __factory.ShouldDelete(record))
					{
						interval_List.Remove(record);
					}
				}
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}

		[ManuscriptChannelsProperty()]

		public ObservableCollection<RangePaintIntervalProperties> Intervals { get; } = new ObservableCollection<RangePaintIntervalProperties>();
	}

}
