/*
 * Resolves the functions, formulas and list references that a series list calculation needs. It
 * first checks whether the functions the document depends on still resolve to the same
 * definitions. It then builds a function provider that adds the document's own functions and
 * parses each input channel's expression with it. In-house list names found in the parsed formulas
 * are merged with the variable lists and loaded from the list catalog. The loaded lists, their
 * parents and any differing embedded copies are recorded on the result. Each channel then gets its
 * entity references, with source update times and attributes filled in, and the list download
 * results are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public partial class RelativeReferenceHelper : IResolveRelativeReferences
    {
        /// <summary>
        /// Works mostly through side effects: it sets ParsedFormula, ErrorMessage and
        /// EntityReferences on the channels and fills GlobalState, used functions and used lists on
        /// the result. The returned list holds one download result per distinct list name, in the
        /// order the names were collected.
        /// </summary>
        public async Task<List<DownloadResult<IListProperties>>> ResolveRelativeReferences(SeriesListFunctionProperties properties, SeriesListResult result,
            List<InputChannel> channels, IFunctionProvider functionProvider, ILookup<string, Revision> listLookup, ISearchVariableLookup variableLookup,
            IEnumerable<string> variableLists, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            // Sorting by SortOrder fixes the order in which stored functions are registered later
            // if they have to be re-created.
            var sortedFunctions = properties.UsedFunctionProperties.Channels
                .OrderBy(f => f.SortOrder).ToList();

            var usedFunctionChanged = false;
            // Only directly used functions are checked. A function counts as changed when its
            // source id no longer finds an entry, or when looking it up by name and parameter
            // count alone yields a different entry. The first change found is enough, so the loop
            // breaks.
            foreach (var function in sortedFunctions.Where(f => f.IsDirectlyUsedInDocument))
            {
                var entry = functionProvider.Lookup(function.SourceId, function.Name, function.ParameterCount);
                if (entry == null)
                {
                    usedFunctionChanged = true;
                    break;
                }

                if (functionProvider.Lookup(function.Name, function.ParameterCount) != entry)
                {
                    usedFunctionChanged = true;
                    break;
                }
            }

            SeriesListFunctionProvider usedFunctionProvider = null;
            var missingFunctions = new List<(FunctionDefinition definition, string sourceId)>();
            // On a change, every stored used function, not only the directly used ones, is
            // re-registered with its source id. Otherwise missingFunctions stays empty, and that
            // empty list is what GlobalState receives.
            if (usedFunctionChanged)
            {
                sortedFunctions.ForEach(c => missingFunctions.Add(new (new FunctionDefinition(c.Description, c.Expression, c.Group), c.SourceId)));

                usedFunctionProvider = new SeriesListFunctionProvider(functionProvider, m_formulaProvider);
                usedFunctionProvider.Initialize(missingFunctions, null, variableLookup);
            }

            result.GlobalState.MissingFunctions = missingFunctions;

            IFunctionProvider stateFunctionProvider = usedFunctionProvider;

            // Wraps the re-created provider when there is one and the live provider otherwise. The
            // document's own functions are added under the "Document" source with a null source
            // id.
            var resolverFunctionProvider = new SeriesListFunctionProvider(stateFunctionProvider ?? functionProvider, m_formulaProvider);
            resolverFunctionProvider.Initialize(
                properties.FunctionProperties.Channels
                    .OrderBy(f => f.SortOrder)
                    .Select(c => (new FunctionDefinition(c.Description, c.Expression, c.Group), (string)null)),
                "Document",
                variableLookup);
            result.GlobalState.Functions = resolverFunctionProvider;

            var parseContext = new FormulaParseContext(resolverFunctionProvider, variableLookup);
            var parseConfiguration = new ParseFormulaConfiguration
            {
                Context = parseContext,
                FailFast = true,
                RequireExactFunctionMatches = true,
            };

            foreach (var channel in channels)
            {
                var expression = channel.Properties.SeriesExpression;
                // Trimming first makes a whitespace-only expression count as empty, and the
                // null-conditional keeps a null expression null so that IsNullOrEmpty catches it.
                expression = expression?.Trim();

                if (string.IsNullOrEmpty(expression))
                {
                    channel.ErrorMessage = "Empty expression.";
                    continue;
                }

                m_logger.LogDebug($"Parsing expression '{expression}'");
                try
                {
                    var parsedFormula = m_formulaProvider.Parse(parseConfiguration, expression);

                    result.AddUsedFunctions(parsedFormula.Functions);

                    channel.ParsedFormula = parsedFormula;

                    // Once parsing has succeeded, ReleaseNoDisposeSlim is called on each
                    // identifier revision that is not null.
                    parsedFormula.Identifiers.Select(p => p.identifier.Revision).WhereNotNull().ForEach(r => r.ReleaseNoDisposeSlim());
                }
                catch (ParseException e)
                {
                    // Only ParseException and ArgumentException are turned into a per-channel
                    // message; any other exception leaves the method.
                    channel.ErrorMessage = e.Message;
                }
                catch (ArgumentException e)
                {
                    channel.ErrorMessage = e.Message;
                }
            }

            // Lazy query over channels without errors; it keeps only in-house list references and
            // yields their names, duplicates included.
            var relatedEntityReferences =
                channels.Where(c => c.ParsedFormula != null && c.ErrorMessage == null)
                .SelectMany(c => c.ParsedFormula.Identifiers.Select(p => new EntityReference(p.node, p.identifier, false, false, Array.Empty<EntityReference>())))
                .Where(e => e.IsList && e.Kind == ReferenceKind.InHouse)
                .Select(e => e.Identifier.Name);

            // A null variableLists is treated as empty, and document lists are left out because
            // they are not loaded from the catalog.
            var relatedListIentifiers = variableLists?.Where(n => !Identifier.IsDocumentList(n)) ?? Array.Empty<string>();

            var allListIdentifiers = relatedEntityReferences.Concat(relatedListIentifiers).Distinct().ToList();

            // Source ids are read with the cache preference of the calculation context; only names
            // whose provider was found go into listSourceIds, keyed by name.
            var entityIdResults = await m_myListCatalog.LoadSourceIds(allListIdentifiers, calculationContext.CachePreferenceOrDownloadIfExpired(), cancellationToken).ConfigureAwait(false);

            var listSourceIds = entityIdResults.Where(v => v.ProviderFound).ToDictionary(v => v.Name);

            var listResults = new List<DownloadResult<IListProperties>>();

            var inHouseListErrorLookup = new Dictionary<string, DownloadException>();
            var inHouseListLookup = new Dictionary<string, IListProperties>();
            var inhouseResults = await m_myListCatalog.LoadLists(allListIdentifiers, calculationContext, cancellationToken).ConfigureAwait(false);

            // Zip pairs names and results by position, so LoadLists must return its results in the
            // order of allListIdentifiers; any name past the end of the results is silently
            // dropped.
            foreach (var (name, listResult) in allListIdentifiers.Zip(inhouseResults, (n, r) => (n, r)))
            {
                listResults?.Add(listResult);

                if (listResult.Result(out var list, out var resultException))
                {
                    inHouseListLookup.Add(name, list);
                }
                else
                {
                    inHouseListErrorLookup.Add(name, resultException);
                }
            }

            var usedEmbeddedLists = properties.EmbeddedLists.Items;

            var idToEmbeddedList = (await Task.WhenAll(properties.EmbeddedLists.Items.Select(async e => (await e.EncodePrimaryKeyType(m_catalog), e))).ConfigureAwait(false))
                .Where(t => t.Item1 != null).ToDictionary(v => v.Item1, v => v.e);

            foreach (var (key, value) in inHouseListLookup)
            {
                // added list to make sure it has a corresponding embedded list
                var list = (MyListPropertiesBase)value;
                result.UsedInHouseLists.Add(list);
                // The embedded list is matched by Source and recorded only when its SourceId
                // differs from the loaded list's SourceId.
                var embeddedList = usedEmbeddedLists.FirstOrDefault(e => e.Source == list.Source);
                if (embeddedList != null && embeddedList.SourceId != list.SourceId)
                {
                    result.UsedEmbeddedLists.Add(embeddedList);
                }

                // adding the parent lists
                if (list.ParentList is { } parentList)
                {
                    result.UsedInHouseLists.Add(parentList);
                    var parentEmbeddedList = usedEmbeddedLists.FirstOrDefault(e => e.Source == parentList.Source);
                    if (parentEmbeddedList != null && parentEmbeddedList.SourceId != parentList.SourceId)
                    {
                        result.UsedEmbeddedLists.Add(parentEmbeddedList);
                    }
                }

                // The second colon-separated segment of the key decides ownership. For example, a
                // key whose second segment is "priv" and whose list has a null KeyType increments
                // "Framework.Analysis.SeriesList.UsedSharedLists.Private.Plain".
                var ownership = key.Split(StringConstants.ColonSeparator)[1] == "priv" ? "Private." : "Shared.";
                m_usageCounter.Increment($"Framework.Analysis.SeriesList.UsedSharedLists.{ownership}{list.KeyType ?? "Plain"}");
            }

            // Each identifier becomes an EntityReference whose markers become macro-argument
            // references. Prepend places each reference ahead of its own arguments, and grouping
            // by Context means the source id lookup runs once for every reference sharing that
            // context.
            channels.Where(p => p.ParsedFormula != null && p.ErrorMessage == null)
                .SelectMany(c => c.ParsedFormula.Identifiers.Select(i => (c: c, i: i)))
                .Select(c =>
                {
                    var (node, itemIdentifier, isMacro, markers) = c.i;
                    return (reference: new EntityReference(node, itemIdentifier, isMacro, false, markers.Select(m => new EntityReference(m.Item1, m.Item2, isMacro, true, Array.Empty<EntityReference>())).ToArray()), channel: c.c);
                })
                .SelectMany(p => p.reference.MacroArguments.Select(m => (reference: m, channel: p.channel)).Prepend(p))
                .GroupBy(p => p.reference, new DelegatedEqualityComparer<EntityReference>((x, y) => Equals(x.Context, y.Context), null))
                .SelectMany(g =>
                {
                    // The lookup uses the group key's name, so every member of the group shares
                    // the same found and match values.
                    var found = listSourceIds.TryGetValue(g.Key.Identifier.Name, out var match);

                    return g.Select(p =>
                    {
                        var (r, channel) = p;
                        if (found)
                        {
                            // List references take their time from the loaded list:
                            // SourceUpdateTime, then LastEditUpdateTime, then DateTime.MinValue.
                            // Other references ask the catalog using the matched identifier.
                            // References whose name was not found keep their update time
                            // unchanged.
                            if (r.IsList)
                            {
                                if (inHouseListLookup.TryGetValue(r.Identifier.Name, out var list))
                                {
                                    r.SourceUpdateTime = list.SourceUpdateTime ?? list.LastEditUpdateTime ?? DateTime.MinValue;
                                }
                            }
                            else
                            {
                                r.SourceUpdateTime = m_catalog.GetSourceUpdateTime(match.Identifier.EncodeProviderAndId());
                            }
                        }

                        // Attributes are keyed by the encoded provider and id; a channel without
                        // an entry contributes nothing, and matching keys are overwritten.
                        foreach (var kvp in channel.ReferenceAttributes.GetValueOrDefault(r.Identifier.EncodeProviderAndId()) ?? EmptyDictionaryCache<string, Identifier>.Empty)
                        {
                            r.Attributes[kvp.Key] = kvp.Value;
                        }

                        // The pairs are then regrouped by channel, so each channel receives all of
                        // its references as a read-only collection.
                        return (channel: channel, reference: r);
                    });
                })
                .GroupBy(p => p.channel, p => p.reference)
                .ForEach(g => g.Key.EntityReferences = g.AsReadOnlyCollection());

            // Channels that failed to parse, or whose formula had no identifiers, were absent from
            // that grouping and get an empty array instead of null.
            foreach (var channel in channels.Where(c => c.EntityReferences == null))
            {
                channel.EntityReferences = Array.Empty<EntityReference>();
            }

            // Returns one result per loaded list name, failed downloads included.
            return listResults;
        }
    }
}
