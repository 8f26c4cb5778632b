/*
 * Holds the list of input-series definitions for a principal-component model and keeps it in step
 * with the manuscript store, matching entries by channel id. Loading updates entries whose id is
 * stored, creates and adds records for new ids through the record factory, and removes entries the
 * store no longer lists, with ShouldAdd and ShouldDelete able to veto each change. ApplyTo hands
 * the whole list to ManuscriptUtilities.ForEach. The variable hook rewrites each stored channel
 * after applying document variables to it, and the static constructor registers that hook once per
 * type.
 */
#pragma warning disable CS0108
namespace ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent
{
	public partial class PrincipalComponentInputSeriesDefinitions : ZallaRen.AnalyticsProperties.PropertyChangedBase, ZallaRen.AnalyticsProperties.IGeneratedApplyProperties<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinitions>, ZallaRen.AnalyticsProperties.IGeneratedApplyProperties, ZallaRen.AnalyticsProperties.IGeneratedLoadRecord
	{
		static PrincipalComponentInputSeriesDefinitions()
		{
			ManuscriptUtilities.RegisterApplyVariables<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinitions>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// Non-generic entry point; a target of any other type makes the cast throw
		/// InvalidCastException.
		/// </summary>
		void ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, global::System.Func<object, string, bool> filter)
		{
			this.ApplyTo((PrincipalComponentInputSeriesDefinitions)target, recordFactory, filter);
		}

		public virtual void ApplyTo(ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinitions target, ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, global::System.Func<object, string, bool> filter = null)
		{
			if (target == null)
			{
				throw new global::System.ArgumentNullException("target");
			}
			// Both lists must exist, or an ArgumentException is thrown before anything is copied.
			if (filter == null || filter(this, "InputSeries"))
			{
				var source = this.InputSeries;
				var sourceList = target.InputSeries;
				if (source == null)
				{
					throw new global::System.ArgumentException("Channel source list 'InputSeries' must not be null.");
				}
				if (sourceList == null)
				{
					throw new global::System.ArgumentException("Channel target list 'InputSeries' must not be null.");
				}
				ZallaRen.AnalyticsProperties.ManuscriptUtilities.ForEach(source, sourceList, recordFactory, filter);
			}
		}

		static void ApplyVariablesGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
		{
			foreach (var __channelValue in __store.Channels)
			{
				// Each channel is treated as a PrincipalComponentInputSeriesDefinition and then
				// written back to the store with StoreChannelProperties.
				__channelValue.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinition), __variables, __converter);
				__store.StoreChannelProperties(__channelValue);
			}
		}

		void ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		protected virtual void LoadRecordFromStoreGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
		{
			var __sourceChannel = this.InputSeries;
			if (__sourceChannel != null)
			{
				// Maps channel id to existing record. Records with a null id are left out, so
				// loading never updates or removes them. With duplicate ids, the later record
				// wins.
				var __channelRecordDictionary = new global::System.Collections.Generic.Dictionary<string, ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinition>();
				foreach (var __channelValue in __sourceChannel)
				{
					var __channelId = __channelValue.ChannelId;
					if (__channelId != null)
					{
						__channelRecordDictionary[__channelId] = __channelValue;
					}
				}
				// Example: the list holds A and B and the store lists B and C. B is loaded in
				// place, C is created and added, and A stays in the dictionary for the delete
				// pass.
				foreach (var __channelValue in __store.Channels)
				{
					var __channelId = __channelValue.Id;
					// A store channel with a null Id makes TryGetValue throw
					// ArgumentNullException. Removing a matched id means a second store channel
					// with the same id falls through to creating a new record.
					if (__channelRecordDictionary.TryGetValue(__channelId, out var __channel))
					{
						__channelValue.LoadRecord<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinition>(__channel, __converter, __factory);
						__channelRecordDictionary.Remove(__channelId);
					}
					else
					{
						// The factory receives the type, the id and the stored channel; a null
						// result skips this channel.
						var __newRecord = (ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinition)__factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinition), __channelId, __channelValue);
						if (__newRecord != null)
						{
							__channelValue.LoadRecord<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinition>(__newRecord, __converter, __factory);
							// Set after LoadRecord so the record ends up with the store's id,
							// whatever loading wrote.
							__newRecord.ChannelId = __channelId;
							if (__factory.ShouldAdd == null || __factory.ShouldAdd(__channelId, __newRecord))
							{
								__sourceChannel.Add(__newRecord);
							}
						}
					}
				}
				// Whatever is left was not listed in the store; ShouldDelete can veto each
				// removal.
				foreach (var __channelDeleteValue in __channelRecordDictionary.Values)
				{
					if (__factory.ShouldDelete == null || __factory.ShouldDelete(__channelDeleteValue))
					{
						__sourceChannel.Remove(__channelDeleteValue);
					}
				}
			}
			(this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}

		/// <summary>
		/// Get-only and created with the object, so loading and ApplyTo always work on this same
		/// collection instance.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptChannelsProperty]
		public global::System.Collections.ObjectModel.ObservableCollection<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinition> InputSeries { get; } = new global::System.Collections.ObjectModel.ObservableCollection<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinition>();
	}
}
#pragma warning restore CS0108
