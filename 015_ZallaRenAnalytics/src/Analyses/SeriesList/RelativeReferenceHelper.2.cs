/*
 * Rewrites formula expressions stored in an analysis's "Lists" property, and collects the series
 * names that an analysis's channels refer to. The rewriting parses each list and child-list
 * channel expression, reformats it with a replacement map, and writes changed text back up through
 * child list, list and analysis. Name collection builds a throwaway calculation result, prepares
 * lists and parses channel expressions, and filters the entity references by source. It then loads
 * those entities and can add the series that currency conversion needs. Exchange-rate lookup reads
 * an entity's currency and frequency attributes before asking the rate provider.
 */
namespace ZallaRen.Analytics.Analyses.SeriesList;

using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Calculations;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

public partial class RelativeReferenceHelper : IResolveRelativeReferences
{
	/// <summary>
	/// Returns true once any expression has changed. A null channelIds means every channel is
	/// considered; otherwise only channels whose Id is in the collection are rewritten.
	/// </summary>
	private bool ReplaceSeriesInLists(AnalysisProperties analysisProperties, IReadOnlyCollection<string> channelIds, IReadOnlyDictionary<ItemIdentifier, string> replacements, bool replaceInAllLists, bool ignoreRevisions)
	{
		bool result = false;
		// Without a "Lists" property there is nothing to rewrite, so the result is false.
		if (!analysisProperties.TryGetProperty<ImmutableSearchTree<string, object>>("Lists", m_converter, out var listsTree))
		{
			return result;
		}
		// Parsing runs with no calculation context and fails fast. An expression that does not
		// parse raises ParseException, which the catch below swallows, so that expression is kept
		// as it is.
		ParseFormulaConfiguration parseFormulaConfiguration = new ParseFormulaConfiguration
		{
			Context = null,
			FailFast = true,
			RequireExactFunctionMatches = true
		};
		AnalysisProperties lists = new AnalysisProperties(Guid.Empty, listsTree);
		foreach (AnalysisChannelProperties list in lists.Channels)
		{
			// Unless replaceInAllLists is set, a list with a KeyType is skipped when no channel
			// filter is given. Child lists are not subject to this check.
			if (!replaceInAllLists)
			{
				string keyType = list.GetProperty<string>("KeyType", m_converter);
				if (keyType != null && channelIds == null)
				{
					continue;
				}
			}
			foreach (AnalysisChannelProperties listChannel in list.Channels)
			{
				if (channelIds != null && !channelIds.Contains(listChannel.Id))
				{
					continue;
				}
				if (listChannel.TryGetProperty("Expression", m_converter, out string expression))
				{
					try
					{
						IFormula formula = m_formulaProvider.Parse(parseFormulaConfiguration, expression);
						// Formatting with the replacement map yields new text; only a textual
						// difference counts as a change.
						string formatted = formula.Format(replacements, fullExpression: false, escapeEverything: false, ignoreRevisions);
						if (formatted != expression)
						{
							// The changed channel is stored into its list here, and the list is
							// later stored into the lists wrapper, which is written back to
							// "Lists", level by level.
							listChannel.StoreProperty("Expression", formatted);
							list.StoreChannelProperties(listChannel);
							result = true;
						}
					}
					catch (ParseException)
					{
					}
				}
			}
			// Child lists are handled the same way, and their wrapper is stored back into the
			// list's "ChildLists" property.
			ImmutableSearchTree<string, object> childListsTree = list.GetProperty<ImmutableSearchTree<string, object>>("ChildLists", m_converter);
			if (childListsTree != null)
			{
				AnalysisProperties childLists = new AnalysisProperties(Guid.Empty, childListsTree);
				foreach (AnalysisChannelProperties childList in childLists.Channels)
				{
					foreach (AnalysisChannelProperties childListChannel in childList.Channels)
					{
						if (channelIds != null && !channelIds.Contains(childListChannel.Id))
						{
							continue;
						}
						if (childListChannel.TryGetProperty("Expression", m_converter, out string childExpression))
						{
							try
							{
								IFormula childFormula = m_formulaProvider.Parse(parseFormulaConfiguration, childExpression);
								string childFormatted = childFormula.Format(replacements, fullExpression: false, escapeEverything: false, ignoreRevisions);
								if (childFormatted != childExpression)
								{
									childListChannel.StoreProperty("Expression", childFormatted);
									childList.StoreChannelProperties(childListChannel);
									result = true;
								}
							}
							catch (ParseException)
							{
							}
						}
					}
					// result is shared across the whole loop and never resets, so after the first
					// change every child list and list visited later is also stored back.
					if (result)
					{
						childLists.StoreChannelProperties(childList);
					}
				}
				if (result)
				{
					list.StoreProperty("ChildLists", childLists.ManuscriptPropertyStore);
				}
			}
			if (result)
			{
				lists.StoreChannelProperties(list);
			}
		}
		// The analysis is written to only if some expression changed.
		if (result)
		{
			analysisProperties.StoreProperty("Lists", lists.ManuscriptPropertyStore);
		}
		return result;
	}

	/// <summary>
	/// Same as GetAllEntityNames without adding exchange-rate series.
	/// </summary>
	public Task<IEnumerable<string>> GetAllResolvedEntityNames(AnalysisProperties analysisProperties, string entityType, CalculationContext calculationContext, EntitySourceFilter filter, CancellationToken cancellationToken)
	{
		return GetAllEntityNames(analysisProperties, includeExchangeRates: false, entityType, calculationContext, filter, cancellationToken);
	}

	/// <summary>
	/// Returns series names, compared without case, from the channels' entity references that load
	/// without an announce error, optionally adding the series used to convert entity currencies to
	/// the analysis currency.
	/// </summary>
	private async Task<IEnumerable<string>> GetAllEntityNames(AnalysisProperties analysisProperties, bool includeExchangeRates, [AllowNull] string entityType, CalculationContext calculationContext, EntitySourceFilter filter, CancellationToken cancellationToken)
	{
		SeriesListProperties calculationProperties = new SeriesListProperties();
		analysisProperties.LoadRecord(calculationProperties, m_converter);
		List<InputChannel> allChannels = analysisProperties.Channels.Select((AnalysisChannelProperties x) => new InputChannel(x, m_converter)).ToList();
		// A fresh read-write result is set up only to run list preparation and expression parsing,
		// which fill each InputChannel's EntityReferences.
		CalculationResult dummyResult = new CalculationResult(analysisProperties.Id, new GlobalCalculationState());
		dummyResult.MakeReadWrite();
		dummyResult.InitiateForNewData(analysisProperties, new Dictionary<string, DocumentVariable>());
		// This preference is used only for exchange-rate lookups; entity loading below always uses
		// DownloadIfExpired.
		CachePreference cachePreference = calculationContext?.CachePreference ?? CachePreference.DownloadIfExpired;
		(Dictionary<string, ListPropertiesBase> listLookup, IEnumerable<DownloadResult<IListProperties>> _) = await PrepareLists(dummyResult, calculationProperties.Lists, calculationProperties.EmbeddedLists.Items, calculationContext, cancellationToken).ConfigureAwait(false);
		IFunctionProvider functions = await m_functionProviderSource.FunctionsAsync().ConfigureAwait(false);
		await ParseExpressions(dummyResult, calculationProperties, allChannels, listLookup, new Dictionary<string, FormulaDocumentVariable>(), functions, calculationContext, cancellationToken).ConfigureAwait(false);
		// Keys of lists without a KeyType and of their child lists, in the form of List.FullName.
		// Example: list "Peers" with child "Banks" gives "list:doc:Banks" and "list:doc:Peers",
		// compared without case, as a full name holds the list's name in lower case.
		HashSet<string> customLists = calculationProperties.Lists.Lists.Where((ListProperties l) => l.KeyType == null).SelectMany((ListProperties l) => l.ChildLists.Items.Select((ChildListProperties cl) => cl.Name).Append(l.Name)).Select((string n) => "list:doc:" + n)
			.ToHashSet(StringComparer.OrdinalIgnoreCase);
		// Only channels that parsed without error contribute, and duplicate references are
		// dropped. For example, with filter SeriesList | FromFormulas, a non-list reference
		// passes, a list item from a formula passes, and a list item not from a formula is
		// dropped.
		List<EntityReference> references = (from r in (from c in allChannels
				where c.ErrorMessage == null
				select c).SelectMany((InputChannel c) => c.EntityReferences).Distinct()
			where filter == EntitySourceFilter.All || (filter.HasFlag(EntitySourceFilter.SeriesList) && !r.IsListItem) || (filter.HasFlag(EntitySourceFilter.CustomList) && r.IsListItem && r.List != null && customLists.Contains(r.List.FullName)) || (filter.HasFlag(EntitySourceFilter.FromFormulas) && r.FromFormula)
			select r).ToList();
		cancellationToken.ThrowIfCancellationRequested();
		// Loading sets each reference's Entity or its AnnounceError; failed references are logged
		// as warnings and left out of the names.
		await LoadReferencedEntities(references, null, entityType, calculationProperties, CachePreference.DownloadIfExpired, calculationContext, cancellationToken).ConfigureAwait(false);
		foreach (EntityReference item in from r in references
			where r.AnnounceError != null
			select r)
		{
			m_logger.LogWarning(item.AnnounceError);
		}
		// References from formulas are kept only when the filter includes FromFormulas. Each
		// reference adds its macro argument names plus its own name, so reference Foo with
		// argument Bar gives Bar and Foo.
		HashSet<string> timeSeriesNames = (from r in references
			where r.AnnounceError == null && ((filter & EntitySourceFilter.FromFormulas) == EntitySourceFilter.FromFormulas || !r.FromFormula)
			select r).SelectMany((EntityReference r) => (from m in r.MacroArguments
			select m.Identifier.Name).Append(r.Identifier.Name)).ToHashSet(StringComparer.OrdinalIgnoreCase);
		if (includeExchangeRates)
		{
			List<IEntity> entities = (from r in references
				where r.AnnounceError == null && !r.IsList
				select r.Entity).ToList();
			CurrencyConversionMethod conversion = CurrencyConversionMethod.DivisionWithBbgConvention;
			// Lookups for all loaded non-list entities run concurrently; entities yielding null,
			// such as those without a Currency attribute, add nothing.
			foreach (IExchangeRateInformation item2 in (await Task.WhenAll(entities.Select((IEntity e) => GetExchangeRateInformation(e, calculationProperties.Currency, cachePreference, cancellationToken, conversion))).ConfigureAwait(false)).Where((IExchangeRateInformation r) => r != null))
			{
				foreach (string seriesName in item2.UsedSeries)
				{
					// Series named usd, in any case, are never added.
					if (!string.Equals(seriesName, "usd", StringComparison.OrdinalIgnoreCase))
					{
						timeSeriesNames.Add(seriesName);
					}
				}
			}
		}
		return timeSeriesNames;
	}

	/// <summary>
	/// Yields null when the entity has no Currency attribute, or when it has no Frequency
	/// attribute, the latter also reported as a warning.
	/// </summary>
	public Task<IExchangeRateInformation?> GetExchangeRateInformation(IEntity entity, string currency, CachePreference cachePreference, CancellationToken cancellationToken, CurrencyConversionMethod method = CurrencyConversionMethod.DivisionWithBbgConvention)
	{
		if (!entity.MetaAttributes.TryGetFirstValue("Currency", out string entityCurrency))
		{
			return Task.FromResult<IExchangeRateInformation>(null);
		}
		if (!entity.MetaAttributes.TryGetFirstValue("Frequency", out string frequency))
		{
			m_errorSink.ReportWarning("Missing attribute '{0}' on '{1}'", "Frequency", entity.PrimaryName);
			return Task.FromResult<IExchangeRateInformation>(null);
		}
		// The entity's own frequency is parsed only for DivisionWithBbgConvention; any other
		// method asks for daily rates.
		return m_exchangeRateProvider.FindExchangeRateInformation(entityCurrency, currency, (method == CurrencyConversionMethod.DivisionWithBbgConvention) ? WellKnownAttributeNames.ParseFrequency(frequency) : SeriesCalendarFrequency.Daily, cachePreference, cancellationToken);
	}
}
