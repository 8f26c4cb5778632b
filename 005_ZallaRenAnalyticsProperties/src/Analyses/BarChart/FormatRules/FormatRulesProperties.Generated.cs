/*
 * Copies and reloads a collection of format-rule channel settings. ApplyTo checks the filter and
 * that both Rules lists exist, then hands them, the record factory and the filter to
 * ManuscriptUtilities.ForEachIndex. The static constructor registers ApplyVariablesGenerated,
 * which applies document variables to each channel in a store and writes the channel back.
 * LoadRecordFromStoreGenerated matches Rules to the store's channels by id: it reloads matches,
 * creates rules for new store channels, drops leftovers the factory allows, and sorts the result.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules
{
	public partial class FormatRulesProperties : IGeneratedApplyProperties<FormatRulesProperties>, IGeneratedLoadRecord
	{
		/// <inheritdoc/>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			this.ApplyTo((FormatRulesProperties)target, recordFactory, filter);
		}

		/// <inheritdoc/>
		public virtual void ApplyTo(FormatRulesProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null)
			{
				throw new ArgumentNullException(nameof(target));
			}
			// A null filter applies everything; otherwise the filter is asked with this object and
			// the property name "Rules".
			if (filter == null || filter(this, "Rules"))
			{
				var source = this.Rules;
				var targetValue = target.Rules;
				if (source == null)
				{
					throw new ArgumentException("Channel source list 'Rules' must not be null.");
				}
				if (targetValue == null)
				{
					throw new ArgumentException("Channel target list 'Rules' must not be null.");
				}
				ManuscriptUtilities.ForEachIndex<FormatRuleProperties>(source, targetValue, recordFactory, filter);
			}
		}

		/// <summary>
		/// Runs once for the type before first use, so the variable hook is registered before any
		/// instance is touched.
		/// </summary>
		static FormatRulesProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<FormatRulesProperties>(ApplyVariablesGenerated);
		}

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, Analyses.DocumentVariable> __variables, IConverter __converter)
		{
			foreach (var __channel in __store.Channels)
			{
				// Variables are applied before StoreChannelProperties, so the stored channel holds
				// the updated values.
				__channel.ApplyVariables(typeof(FormatRuleProperties), __variables, __converter);
				__store.StoreChannelProperties(__channel);
			}
		}

		/// <inheritdoc/>
		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		/// <summary>Load record from store</summary>
		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			var Rules = this.Rules;
			if (Rules != null)
			{
				// Rules with a null AnalysisChannelId stay out of the lookup and so are neither
				// reloaded nor removed; with duplicate ids the later rule overwrites the earlier
				// entry, leaving the earlier one untouched.
				var FormatRulesChannelsById = new Dictionary<string, FormatRuleProperties>();
				foreach (var __channel in Rules)
				{
					var __id = __channel.AnalysisChannelId;
					if (__id != null)
					{
						FormatRulesChannelsById[__id] = __channel;
					}
				}
				foreach (var __channelFromDataStore in __store.Channels)
				{
					var __id = __channelFromDataStore.Id;
					if (FormatRulesChannelsById.TryGetValue(__id, out var __channel))
					{
						__channelFromDataStore.LoadRecord(__channel, __converter, __factory);
						// Removing matched ids leaves the lookup holding only rules with no store
						// channel, which the loop below deletes.
						FormatRulesChannelsById.Remove(__id);
					}
					else
					{
						// A null result from the factory skips this store channel; a null
						// ShouldAdd means every created rule is added.
						var __new = (FormatRuleProperties)__factory.Create(typeof(FormatRuleProperties), __id, __channelFromDataStore);
						if (__new != null)
						{
							__channelFromDataStore.LoadRecord(__new, __converter, __factory);
							__new.AnalysisChannelId = __id;
							if (__factory.ShouldAdd == null || __factory.ShouldAdd(__id, __new))
							{
								Rules.Add(__new);
							}
						}
					}
				}
				
				foreach (var __remainingChannel in FormatRulesChannelsById.Values) // Remaining channels are not present in the data store and will be deleted
				{
					// A null ShouldDelete removes every leftover rule.
					if (__factory.ShouldDelete == null || __factory.ShouldDelete(__remainingChannel))
					{
						Rules.Remove(__remainingChannel);
					}
				}
				// Sorting runs after all adds and removes, so new rules appended at the end are
				// put in order.
				OrderedChannelSorter.Sort<FormatRuleProperties>(Rules);
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}
}
