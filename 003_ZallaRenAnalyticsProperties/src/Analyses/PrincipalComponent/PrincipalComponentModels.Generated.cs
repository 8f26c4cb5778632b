/*
 * Holds the list of principal-component models and reconciles it with the channels in the
 * manuscript store by channel id. Loading updates models whose id is stored, creates new ones
 * through the record factory, and removes those the store no longer lists, with ShouldAdd and
 * ShouldDelete able to veto each change. ApplyTo passes the whole list to
 * ManuscriptUtilities.ForEach. The registered variable hook applies variables to each stored
 * channel as a PrincipalComponentModel and stores it back.
 */
#pragma warning disable CS0108
namespace ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent
{
	public partial class PrincipalComponentModels : ZallaRen.AnalyticsProperties.PropertyChangedBase, ZallaRen.AnalyticsProperties.IGeneratedApplyProperties<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModels>, ZallaRen.AnalyticsProperties.IGeneratedApplyProperties, ZallaRen.AnalyticsProperties.IGeneratedLoadRecord
	{
		static PrincipalComponentModels()
		{
			ManuscriptUtilities.RegisterApplyVariables<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModels>(ApplyVariablesGenerated);
		}

		void ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, global::System.Func<object, string, bool> filter)
		{
			// Casting throws InvalidCastException for any other target type.
			this.ApplyTo((PrincipalComponentModels)target, recordFactory, filter);
		}

		public virtual void ApplyTo(ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModels target, ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, global::System.Func<object, string, bool> filter = null)
		{
			if (target == null)
			{
				throw new global::System.ArgumentNullException("target");
			}
			// Here the filter decides for the list as a whole under the name Models; both lists
			// must be present or ArgumentException is thrown.
			if (filter == null || filter(this, "Models"))
			{
				var source = this.Models;
				var sourceList = target.Models;
				if (source == null)
				{
					throw new global::System.ArgumentException("Channel source list 'Models' must not be null.");
				}
				if (sourceList == null)
				{
					throw new global::System.ArgumentException("Channel target list 'Models' must not be null.");
				}
				ZallaRen.AnalyticsProperties.ManuscriptUtilities.ForEach(source, sourceList, recordFactory, filter);
			}
		}

		static void ApplyVariablesGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
		{
			foreach (var __channelValue in __store.Channels)
			{
				__channelValue.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModel), __variables, __converter);
				__store.StoreChannelProperties(__channelValue);
			}
		}

		void ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		protected virtual void LoadRecordFromStoreGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
		{
			var __sourceChannel = this.Models;
			if (__sourceChannel != null)
			{
				// Keyed by ChannelId. A model with a null id is never updated or removed here, and
				// for duplicate ids only the last one is matched.
				var __channelRecordDictionary = new global::System.Collections.Generic.Dictionary<string, ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModel>();
				foreach (var __channelValue in __sourceChannel)
				{
					var __channelId = __channelValue.ChannelId;
					if (__channelId != null)
					{
						__channelRecordDictionary[__channelId] = __channelValue;
					}
				}
				foreach (var __channelValue in __store.Channels)
				{
					var __channelId = __channelValue.Id;
					// Example: models with ids X and Y, and store channels Y and Z. Y reloads in
					// place and leaves the dictionary, Z becomes a new model, and X remains to be
					// removed below. A null store Id throws ArgumentNullException.
					if (__channelRecordDictionary.TryGetValue(__channelId, out var __channel))
					{
						__channelValue.LoadRecord<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModel>(__channel, __converter, __factory);
						__channelRecordDictionary.Remove(__channelId);
					}
					else
					{
						var __newRecord = (ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModel)__factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModel), __channelId, __channelValue);
						if (__newRecord != null)
						{
							__channelValue.LoadRecord<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModel>(__newRecord, __converter, __factory);
							// The stored id is written after loading, so it replaces any id the
							// model got on creation or from the load.
							__newRecord.ChannelId = __channelId;
							// ShouldAdd can reject a loaded model, which is then dropped.
							if (__factory.ShouldAdd == null || __factory.ShouldAdd(__channelId, __newRecord))
							{
								__sourceChannel.Add(__newRecord);
							}
						}
					}
				}
				// These are models whose id was not in the store; each is removed unless
				// ShouldDelete returns false.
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
		/// Get-only, so every operation here mutates this one collection in place.
		/// </summary>
		[ZallaRen.AnalyticsProperties.ManuscriptChannelsProperty]
		public global::System.Collections.ObjectModel.ObservableCollection<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModel> Models { get; } = new global::System.Collections.ObjectModel.ObservableCollection<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModel>();
	}
}
#pragma warning restore CS0108
