/*
 * Parses the formula text of a series-list analysis, resolves the series and lists it names, and
 * can rewrite those formulas in place. ParseExpressions is the core step. It builds the function
 * set, parses each channel's SeriesExpression, loads in-house lists named in formulas, and expands
 * each list reference into one reference per list item on each channel. Every public entry point
 * first builds a throwaway CalculationResult and loads SeriesListProperties from the analysis
 * record. It then calls PrepareLists, which validates lists and builds the document-list lookup,
 * before ParseExpressions. Finally it either rewrites expressions through the static ReplaceSeries
 * or loads entities through LoadReferencedEntities. Results flow between steps through the mutable
 * InputChannel, EntityReference and list property objects rather than return values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Lists;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using DocumentVariable = ZallaRen.AnalyticsProperties.Analyses.DocumentVariable;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    /// <summary>
    /// Keeps no state of its own between calls beyond the injected services. Each public method
    /// rebuilds its lists, functions and parsed formulas from the AnalysisProperties it is given.
    /// </summary>
    public class RelativeReferenceHelper : IResolveRelativeReferences
    {
        /// <summary>
        /// Downloads entities for identifiers. ResolveRelativeReferences uses it for relative
        /// references and channel description entities, and LoadReferencedEntities uses it for
        /// every reference not served from embedded data.
        /// </summary>
        private readonly IRelativeReferenceResolver m_relativeReferenceResolver;
        /// <summary>
        /// Used only by LoadReferencedEntities to fetch current source ids, which are compared with
        /// those stored on embedded series.
        /// </summary>
        private readonly ISeriesSourceIdCatalog m_sourceIdCatalog;
        /// <summary>
        /// Turns the XML stored on embedded series channels back into Series objects (see
        /// ParseSeries).
        /// </summary>
        private readonly ISeriesSerializer m_seriesSerializer;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;
        private readonly ILogger m_logger;
        private readonly IUsageCounter m_usageCounter;
        private readonly FormulaProvider m_formulaProvider;
        private readonly IFunctionProviderSource m_functionProviderSource;
        private readonly IDictionaryAttributeCollectionSource m_dictionaryAttributeCollectionSource;
        /// <summary>
        /// Loads source ids and list contents for in-house lists, both in ParseExpressions and in
        /// PrepareLists.
        /// </summary>
        private readonly IMyListCatalog m_myListCatalog;
        private readonly IEntityCatalog m_entityCatalog;
        private readonly DefaultListExpressionProvider m_defaultListExpressionProvider;
        /// <summary>
        /// Derives a list identifier from a list's source path when the list carries no identifier
        /// or full name of its own.
        /// </summary>
        private readonly MyListTranslator m_myListTranslator;
        /// <summary>
        /// Only receives the warning for an entity that has a Currency attribute but no Frequency
        /// attribute.
        /// </summary>
        private readonly IErrorSink m_errorSink;
        private readonly IExchangeRateProvider m_exchangeRateProvider;

        /// <summary>
        /// Only stores the services. Nothing is loaded or validated until a method is called.
        /// </summary>
        public RelativeReferenceHelper(
            IRelativeReferenceResolver relativeReferenceResolver,
            ITitleGenerator titleGenerator,
            IConverter converter,
            IRecordFactory recordFactory,
            ILogger logger,
            IUsageCounter usageCounter,
            FormulaProvider formulaProvider, 
            IFunctionProviderSource functionProviderSource, 
            IDictionaryAttributeCollectionSource dictionaryAttributeCollectionSource, 
            IMyListCatalog myListCatalog, 
            IEntityCatalog entityCatalog, 
            DefaultListExpressionProvider defaultListExpressionProvider,
            MyListTranslator myListTranslator,
            IErrorSink errorSink, 
            IExchangeRateProvider exchangeRateProvider,
            ISeriesSourceIdCatalog sourceIdCatalog,
            ISeriesSerializer seriesSerializer)
        {
            this.m_relativeReferenceResolver = relativeReferenceResolver;
            this.m_titleGenerator = titleGenerator;
            this.m_converter = converter;
            this.m_recordFactory = recordFactory;
            this.m_logger = logger;
            this.m_usageCounter = usageCounter;
            this.m_formulaProvider = formulaProvider;
            this.m_functionProviderSource = functionProviderSource;
            this.m_dictionaryAttributeCollectionSource = dictionaryAttributeCollectionSource;
            this.m_myListCatalog = myListCatalog;
            this.m_entityCatalog = entityCatalog;
            this.m_defaultListExpressionProvider = defaultListExpressionProvider;
            this.m_myListTranslator = myListTranslator;
            this.m_errorSink = errorSink;
            this.m_exchangeRateProvider = exchangeRateProvider;
            this.m_sourceIdCatalog = sourceIdCatalog;
            this.m_seriesSerializer = seriesSerializer;
        }

        /// <summary>
        /// Parses every channel and attaches its entity references, writing results onto the
        /// arguments rather than returning them. It sets ParsedFormula or ErrorMessage and
        /// EntityReferences on each channel, InUse on named document lists, the function sets on
        /// result.GlobalState, and the used in-house and embedded lists on result. The return value
        /// holds one download result per distinct in-house list name found in valid formulas or in
        /// variableLists, successes and failures alike. listLookup must come from PrepareLists so
        /// that document lists can be found by full name.
        /// </summary>
        public async Task<List<DownloadResult<IListProperties>>> ParseExpressions(
            CalculationResult result,
            SeriesListProperties properties,
            List<InputChannel> channels,
            Dictionary<string, ListPropertiesBase> listLookup,
            Dictionary<string, FormulaDocumentVariable> variableLookup,
            IFunctionProvider functionProvider,
            CachePreference cachePreference,
            CancellationToken cancellationToken,
            IEnumerable<string>? variableLists = null)
        {
            // Sorted once by SortOrder so that both the missing-function set and the check below
            // follow document order.
            List<SeriesListFunctionChannelProperties> orderedUsedFunctionProperties = properties.UsedFunctionProperties.Channels.OrderBy(f => f.SortOrder).ToList();
            var hasMissingFunctions = false;
            // Checks only functions the document uses directly. The scan stops at the first one
            // that either cannot be found by source id, name and parameter count, or whose lookup
            // by name and count alone returns a different object.
            foreach (SeriesListFunctionChannelProperties seriesListFunctionChannelProperties in orderedUsedFunctionProperties.Where(f => f.IsDirectlyUsedInDocument))
            {
                ParsedFunction? parsedFunction = functionProvider.Lookup(seriesListFunctionChannelProperties.SourceId, seriesListFunctionChannelProperties.Name, seriesListFunctionChannelProperties.ParameterCount);
                if (parsedFunction == null)
                {
                    hasMissingFunctions = true;
                    break;
                }
                // An expression calls a function by name only. If the name-and-arity lookup yields
                // another object than the source-qualified one, the call would bind to a different
                // definition, so this counts as missing too.
                if (!ReferenceEquals(functionProvider.Lookup(seriesListFunctionChannelProperties.Name, seriesListFunctionChannelProperties.ParameterCount), parsedFunction))
                {
                    hasMissingFunctions = true;
                    break;
                }
            }
            
            SeriesListFunctionProvider? functionLookup = null;
            List<(FunctionDefinition Function, string SourceId)> missingFunctions = new List<(FunctionDefinition Function, string SourceId)>();
            // When any check failed, every used function is rebuilt from its stored description,
            // expression and group, not only the failing one. All of them are registered with
            // their source ids in a provider built over the system functions.
            if (hasMissingFunctions)
            {
                orderedUsedFunctionProperties.ForEach(c => missingFunctions.Add((new FunctionDefinition(c.Description, c.Expression, c.Group, -1, -1, null), c.SourceId)));
                functionLookup = new SeriesListFunctionProvider(functionProvider, m_formulaProvider);
                functionLookup.Initialize(missingFunctions, null, variableLookup);
            }

            // Assigned even when nothing is missing, in which case the list is empty.
            result.GlobalState.MissingFunctions = missingFunctions;

            // The document's own functions are registered under the "Document" label in a second
            // provider. That provider is built over the missing-function provider when one exists
            // and over functionProvider otherwise, and the result becomes the global function set.
            functionLookup = new SeriesListFunctionProvider(functionLookup ?? functionProvider, m_formulaProvider);
            functionLookup.Initialize(
                properties.FunctionProperties.Channels.OrderBy(f => f.SortOrder).Select(c => (new FunctionDefinition(c.Description, c.Expression, c.Group, -1, -1, null), (string?)null)),
                "Document", variableLookup);
            result.GlobalState.Functions = functionLookup;

            // One configuration object is shared by every channel's parse, so FailFast and exact
            // function matching apply to all of them.
            var context = new FormulaParseContext(functionLookup, variableLookup);
            var configuration = new ParseFormulaConfiguration
            {
                Context = context,
                FailFast = true,
                RequireExactFunctionMatches = true
            };

            foreach (InputChannel channel in channels)
            {
                // Trimming makes a whitespace-only expression count as empty. Such a channel, like
                // one with a null expression, gets an error message and is never parsed.
                string? expression = channel.Properties.SeriesExpression?.Trim();
                if (string.IsNullOrEmpty(expression))
                {
                    channel.ErrorMessage = "Empty expression.";
                    continue;
                }
                m_logger.LogDebug($"Parsing expression '{expression}'");
                try
                {
                    // Only ParseException and ArgumentException are caught and turned into the
                    // channel's error message. Any other exception leaves this method.
                    ParsedFormula? parsedFormula = m_formulaProvider.Parse(configuration, expression);
                    // Functions are recorded on the result before the formula is stored on the
                    // channel.
                    result.AddUsedFunctions(parsedFormula.Functions);
                    channel.ParsedFormula = parsedFormula;
                    // Counts one usage event per identifier carrying a revision. For example, a
                    // revision based on Doc with adjustment 0 counts "...RelativeRevision.Doc",
                    // and with adjustment -2 it counts "...Doc.WithOffset". In the default branch,
                    // a revision is counted only when it has a Vintage and a non-zero adjustment;
                    // otherwise nothing is counted.
                    parsedFormula.Identifiers.Select(p => p.Item2.Revision).WhereNotNull().ForEach(rev =>
                    {
                        switch (rev.RelativeVintageBase)
                        {
                            case RelativeRevisionStartPoint.Doc when rev.RelativeVintageAdjustment == 0:
                                m_usageCounter.Increment("Framework.Analysis.SeriesList.RelativeRevision.Doc");
                                break;
                            
                            case RelativeRevisionStartPoint.Doc:
                                m_usageCounter.Increment("Framework.Analysis.SeriesList.RelativeRevision.Doc.WithOffset");
                                break;
                            
                            case RelativeRevisionStartPoint.Now when rev.RelativeVintageAdjustment == 0:
                                m_usageCounter.Increment("Framework.Analysis.SeriesList.RelativeRevision.Now");
                                break;
                            
                            case RelativeRevisionStartPoint.Now:
                                m_usageCounter.Increment("Framework.Analysis.SeriesList.RelativeRevision.Now.WithOffset");
                                break;
                            
                            default:
                                if (rev.Vintage != null && rev.RelativeVintageAdjustment != 0)
                                {
                                    m_usageCounter.Increment("Framework.Analysis.SeriesList.RelativeRevision.Timestamp.WithOffset");
                                }
                                break;
                        }
                    });
                }
                catch (ParseException exc)
                {
                    // A channel with an error message is skipped by every later step here, since
                    // list collection and reference expansion both require ErrorMessage to be
                    // null.
                    channel.ErrorMessage = exc.Message;
                }
                catch (ArgumentException exc)
                {
                    channel.ErrorMessage = exc.Message;
                }
            }

            // Only lists of kind InHouse named in valid formulas are collected, plus any
            // variableLists names that are not document lists. Distinct ensures each list is
            // requested from the catalog once.
            List<string> inHouseLists = channels
                .Where(c => c.ParsedFormula != null && c.ErrorMessage == null)
                .SelectMany(c => c.ParsedFormula.Identifiers.Select(p => new EntityReference(p.Item1, p.Item2, false, false, Array.Empty<EntityReference>())))
                .Where(e => e.IsList && e.Kind == ReferenceKind.InHouse)
                .Select(e => e.Identifier.Name)
                .Concat(variableLists?.Where(n => !Identifier.IsDocumentList(n)) ?? Array.Empty<string>())
                .Distinct()
                .ToList();
            // Names whose provider was not found get no entry, so the embedded-copy comparison
            // further down never applies to them.
            IEnumerable<ProviderSourceIdResult> inHouseListLookup = await m_myListCatalog.LoadSourceIds(inHouseLists, cachePreference, cancellationToken).ConfigureAwait(false);
            Dictionary<string, ProviderSourceIdResult> listSourceIds = inHouseListLookup.Where(v => v.ProviderFound).ToDictionary(v => v.Name);

            var loadedInHouseLists = new List<DownloadResult<IListProperties>>();
            var inHouseListErrorLookup = new Dictionary<string, DownloadException>();
            var inHouseListsById = new Dictionary<string, IListProperties>();
            // Load results are paired with names by position. The catalog must return one result
            // per requested name in request order, and Zip drops anything beyond the shorter
            // sequence.
            foreach ((string id, DownloadResult<IListProperties> loadResult) in inHouseLists.Zip(await m_myListCatalog.LoadLists(inHouseLists, cachePreference, cancellationToken).ConfigureAwait(false), (listId, loaded) => (listId, loaded)))
            {
                // Every load result, failed or not, becomes part of the returned list.
                loadedInHouseLists?.Add(loadResult);
                // Successful loads are indexed by list id for expansion, and failures keep their
                // exception so the reference can report it or fall back to an embedded copy.
                if (loadResult.Result(out IListProperties listProperties, out var exc))
                {
                    inHouseListsById.Add(id, listProperties);
                }
                else
                {
                    inHouseListErrorLookup.Add(id, exc);
                }
            }

            ObservableCollection<MyListProperties> embeddedLists = properties.EmbeddedLists.Items;
            // Maps each embedded list to an identifier, all lookups running concurrently. Lists
            // with the ".mbsf" extension yield a null id and are dropped. A stored Identifier is
            // used as is, and otherwise one is derived from the source path. Task.WhenAll keeps
            // the input order.
            var kv = await Task.WhenAll(properties.EmbeddedLists.Items.Select(async list =>
            {
                if (list.Source.FileExtension == ".mbsf")
                {
                    return ((string?)null, (MyListProperties?)null);
                }
                if (!string.IsNullOrEmpty(list.Identifier))
                {
                    return (list.Identifier, list);
                }
                string s = await m_myListTranslator.GetIdentifierFromPath(list.Source).ConfigureAwait(false);
                return (s, list);
            })).ConfigureAwait(false);
            // ToDictionary throws if two embedded lists end up with the same identifier.
            Dictionary<string, MyListProperties> idToEmbeddedList = kv.Where(t => t.Item1 != null).ToDictionary(v => v.Item1!, v => v.Item2!);

            // Records each successfully loaded in-house list, and its parent list if it has one,
            // as used. A stored embedded copy with the same Source is recorded as used as well,
            // but only when its SourceId differs from the loaded list's.
            foreach (var pair in inHouseListsById)
            {
                (string id, IListProperties inHouseListProperties) = pair;
                var list = (MyListPropertiesBase)inHouseListProperties;
                result.UsedInHouseLists.Add(list);

                MyListProperties? embeds = embeddedLists.FirstOrDefault(e => e.Source == list.Source);
                if (embeds != null && embeds.SourceId != list.SourceId)
                {
                    result.UsedEmbeddedLists.Add(embeds);
                }

                MyListPropertiesBase? parentList = list.ParentList;
                if (parentList != null)
                {
                    result.UsedInHouseLists.Add(parentList);

                    MyListProperties? parentEmbeds = embeddedLists.FirstOrDefault(e => e.Source == parentList.Source);
                    if (parentEmbeds != null && parentEmbeds.SourceId != parentList.SourceId)
                    {
                        result.UsedEmbeddedLists.Add(parentEmbeds);
                    }
                }

                // The second colon-separated segment of the id picks the counter name, so ids must
                // contain at least one separator. For example, "list:priv:abc" with no KeyType
                // counts "...UsedSharedLists.Private.Plain", while any other second segment gives
                // "Shared.".
                string privOrShared = id.Split(StringConstants.ColonSeparator)[1] == "priv" ? "Private." : "Shared.";
                m_usageCounter.Increment($"Framework.Analysis.SeriesList.UsedSharedLists.{privOrShared}{list.KeyType ?? "Plain"}");
            }

            // Receives all (reference, channel) pairs whose references were judged equal by parse
            // context. It returns one pair per channel for the group's key reference and, for a
            // resolvable list, one more pair per channel per list item. Only the key object is
            // mutated, so every channel in the group shares its List, ListReferences and
            // AnnounceError.
            IEnumerable<(InputChannel Channel, EntityReference Reference)> ExpandListReferences(IGrouping<EntityReference, (EntityReference Reference, InputChannel Channel)> g)
            {
                EntityReference entityReference = g.Key;

                // An item that already carries an error becomes a reference with an empty
                // identifier and that error, and never reaches a download. Any other item's
                // identifier is evaluated against the outer reference's revision, its macro
                // arguments become macro-argument references, and List points at the list the item
                // came from.
                EntityReference CreateListItemReference(IListProperties itemList, IListChannelProperties item)
                {
                    if (item.ErrorMessage != null)
                    {
                        return new EntityReference(g.Key.Context, new ItemIdentifier(string.Empty, null), item, false, null)
                        {
                            AnnounceError = item.ErrorMessage
                        };
                    }
                    return new EntityReference(g.Key.Context, item.ActualIdentifier!.FromContext(entityReference.Identifier.Revision, null), item, false,
                        item.MacroArguments.Select(m => new EntityReference(g.Key.Context, m, false, true, null)).ToArray())
                    {
                        List = itemList
                    };
                }

                // Starts with the plain reference for each channel. List items are appended lazily
                // with Concat and are only enumerated when the caller flattens the groups.
                IEnumerable<(InputChannel Channel, EntityReference Reference)> references = g.Select(p => (Channel: p.Channel, Reference: entityReference));
                if (entityReference.IsList)
                {
                    string name = entityReference.Identifier.Name;
                    inHouseListsById.TryGetValue(name, out IListProperties? inHouseList);
                    listLookup.TryGetValue(name, out ListPropertiesBase? documentList);
                    // A document list that an expression names is in use: the lists panel puts the
                    // new identifier in its place when it moves the list to My lists.
                    if (documentList != null)
                        documentList.InUse = true;
                    // An in-house list takes precedence over a document list with the same name.
                    IListProperties? list = inHouseList ?? documentList;
                    if (list != null)
                    {
                        // The embedded copy replaces the loaded list only when three things hold:
                        // an embedded list has this name, the catalog returned a source id for it,
                        // and that id differs from the embedded copy's SourceId. The embedded list
                        // is then recorded as used.
                        if (idToEmbeddedList.TryGetValue(name, out MyListProperties? embeddedList)
                            && listSourceIds.TryGetValue(name, out ProviderSourceIdResult? sourceIdResult)
                            && sourceIdResult.SourceId != embeddedList.SourceId)
                        {
                            entityReference.List = embeddedList;
                            entityReference.ListReferences = embeddedList.ListItems.Select(c => CreateListItemReference(embeddedList, c)).ToList();
                            references = references.Concat(g.SelectMany(p => entityReference.ListReferences.Select(item => (Channel: p.Channel, Reference: item))));
                            result.UsedEmbeddedLists.Add(embeddedList);
                        }
                        else
                        {
                            entityReference.List = list;
                            // A naming error on the document list is attached to the reference,
                            // and the list's items are then not expanded.
                            string? nameError = documentList?.NameError;
                            if (nameError != null)
                            {
                                entityReference.AnnounceError = $"{entityReference.Identifier} : Error in document list: {nameError}";
                            }

                            // Checked after the name error, so for these lists this message
                            // replaces any name-error message and the reference gets no items.
                            if (list is ListProperties listProperties && listProperties.Source?.FileExtension == ".mbsf")
                            {
                                entityReference.AnnounceError = "Cannot use lists of regions in Series list";
                                entityReference.ListReferences = Array.Empty<EntityReference>();
                            }
                            else if (entityReference.AnnounceError == null)
                            {
                                // In Exclude mode, items without an actual identifier are left
                                // out. In every other mode they are kept and become references of
                                // their own.
                                entityReference.ListReferences = list.ListItems
                                    .Where(x => properties.SelectedMissingInputMode != MissingInputMode.Exclude || x.ActualIdentifier != null)
                                    .Select(c => CreateListItemReference(list, c))
                                    .ToList();
                                references = references.Concat(g.SelectMany(p => entityReference.ListReferences.Select(item => (Channel: p.Channel, Reference: item))));
                            }
                            else
                            {
                                entityReference.ListReferences = Array.Empty<EntityReference>();
                            }
                        }
                    }
                    else if (inHouseListErrorLookup.TryGetValue(name, out DownloadException? error))
                    {
                        if (idToEmbeddedList.TryGetValue(name, out MyListProperties? fallbackList))
                        {
                            entityReference.List = fallbackList;
                            entityReference.ListReferences = fallbackList.ListItems.Select(c => CreateListItemReference(fallbackList, c)).ToList();
                            references = references.Concat(g.SelectMany(p => entityReference.ListReferences.Select(item => (Channel: p.Channel, Reference: item))));
                            result.UsedEmbeddedLists.Add(fallbackList);
                        }
                        else
                        {
                            entityReference.AnnounceError = $"{entityReference.Identifier} : {error.Message}";
                            entityReference.ListReferences = Array.Empty<EntityReference>();
                        }
                    }
                    else
                    {
                        // The name matched no loaded in-house list, no document list and no failed
                        // load.
                        entityReference.AnnounceError = $"{entityReference.Identifier} : Not found";
                        entityReference.ListReferences = Array.Empty<EntityReference>();
                    }
                }

                // Returned unevaluated; ListReferences is already set, so later enumeration reads
                // the final items.
                return references;
            }

            (from channel in channels
             where channel.ParsedFormula != null && channel.ErrorMessage == null
             from item in channel.ParsedFormula.Identifiers
             select (channel, item))
                .Select(c =>
                {
                    // Item1 is the parse context, Item2 the identifier and Item4 the macro
                    // arguments of each parsed identifier. Each macro argument becomes its own
                    // reference flagged as a macro argument and shares the parent's Item3 value.
                    ItemIdentifier all = c.item.Item2;
                    return (Reference: new EntityReference(c.item.Item1, all, c.item.Item3, false,
                            c.item.Item4.Select(m => new EntityReference(m.Item1, m.Item2, c.item.Item3, true, Array.Empty<EntityReference>())).ToArray()),
                        Channel: c.channel);
                })
                .SelectMany(p => p.Reference.MacroArguments.Select(m => (Reference: m, Channel: p.Channel)).Prepend(p))
                .GroupBy(p => p.Reference, new DelegatedEqualityComparer<EntityReference>((x, y) => Equals(x.Context, y.Context), null))
                .SelectMany(g => ExpandListReferences(g))
                .GroupBy(p => p.Channel, p => p.Reference)
                .ForEach(g =>
                {
                    g.Key.EntityReferences = g.AsReadOnlyCollection();
                });

            // Channels that produced no references, such as failed parses or formulas without
            // identifiers, get an empty array. Callers can then flatten EntityReferences without
            // null checks.
            foreach (var channel in channels.Where(c => c.EntityReferences == null)) channel.EntityReferences = Array.Empty<EntityReference>();

            return loadedInHouseLists;
        }
        
        /// <summary>
        /// Rewrites relative references and parameters in every series expression as the quoted
        /// primary names of the entities they resolve to. It also resolves the description entity
        /// of channels in Entity description mode. Returns true at once, with nothing written, when
        /// no relative reference exists. Otherwise it returns whether any channel's stored
        /// properties changed.
        /// </summary>
        public async Task<bool> ResolveRelativeReferences(AnalysisProperties analysisProperties, CalculationContext? calculationContext, CancellationToken cancellationToken)
        {
            // The result exists only so that PrepareLists and ParseExpressions have somewhere to
            // record used lists and functions. It is discarded when the method returns.
            var dummyResult = new CalculationResult(analysisProperties.Id, new GlobalCalculationState());
            dummyResult.MakeReadWrite();
            dummyResult.InitiateForNewData(analysisProperties, new Dictionary<string, DocumentVariable>());

            // Only this entry point passes the record factory when loading the properties record.
            var properties = new SeriesListProperties();
            ((ManuscriptPropertiesBase)analysisProperties).LoadRecord(properties, m_converter, m_recordFactory);

            // Without a calculation context, cached data is used unless expired.
            CachePreference cachePreference = calculationContext?.CachePreference ?? CachePreference.DownloadIfExpired;

            (Dictionary<string, ListPropertiesBase>? listLookup, IEnumerable<DownloadResult<IListProperties>>? inHouseLists) = await PrepareLists(dummyResult, properties.Lists, properties.EmbeddedLists.Items, cachePreference, cancellationToken).ConfigureAwait(false);

            var fnp = await m_functionProviderSource.FunctionsAsync().ConfigureAwait(false);

            var allChannels = new List<InputChannel>(((ManuscriptPropertiesBase)analysisProperties).Channels.Select(x => new InputChannel(x, m_converter)));

            // No document variables are supplied, and the in-house list results returned by
            // ParseExpressions are not used here.
            await ParseExpressions(dummyResult, properties, allChannels, listLookup, new(), fnp, cachePreference, cancellationToken).ConfigureAwait(false);

            // Only plain series references count, not lists, list items, or references whose
            // identifier is neither relative nor a parameter.
            List<EntityReference> relativeReferences = allChannels.SelectMany(c => c.EntityReferences).Where(r => !r.IsList && !r.IsListItem).Where(r => r.Identifier.IsRelativeReferenceOrParameter).ToList();

            if (relativeReferences.Count == 0) return true;
            
            string? entityParameter = ((ManuscriptPropertiesBase)analysisProperties).GetProperty<string>("EntityParameter", m_converter);
            // Built only when the analysis has a non-empty EntityParameter, and the same
            // dictionary goes with every reference.
            IDictionary<string,string>? parameter = string.IsNullOrEmpty(entityParameter) ? null : new Dictionary<string, string>
            {
                { "EntityParameter", entityParameter }
            };

            // Results are matched back to references by position through ZipSafe.
            IEnumerable<DownloadResult<IEntity>?> entities = await m_relativeReferenceResolver.ResolveRelativeReferences(relativeReferences.Select(r => (r.Identifier, parameter)), calculationContext, cancellationToken).ConfigureAwait(false);
            
            // Keyed by parse-tree node, so each occurrence is replaced individually. A reference
            // that did not resolve gets no entry.
            var contextPrimaryNameMap = new Dictionary<IParseTree, string>();
            foreach ((EntityReference reference, DownloadResult<IEntity>? result) in relativeReferences.ZipSafe(entities))
            {
                IEntity? entity = result?.Data;
                if (entity != null)
                {
                    var primaryName = entity.PrimaryName;
                    contextPrimaryNameMap[reference.Context] = Identifier.Quote(primaryName);
                }
            }

            // This second lookup runs with CancellationToken.None, so cancellation does not stop
            // it once the first lookup has finished.
            List<InputChannel> withEntityDescription = allChannels.Where(channel => channel.Properties.ExpressionDescriptionMode == ExpressionDescriptionMode.Entity && !string.IsNullOrEmpty(channel.Properties.DescriptionEntity))
                .ToList();
            IEnumerable<DownloadResult<IEntity>?> entities2 = await m_relativeReferenceResolver.
                ResolveRelativeReferences(withEntityDescription.Select(channel => channel.Properties.DescriptionEntity).Select(r => (new ItemIdentifier(r, null), parameter)), calculationContext, CancellationToken.None).ConfigureAwait(false);
            foreach ((InputChannel channel, DownloadResult<IEntity>? result) in withEntityDescription.ZipSafe(entities2))
            {
                // result comes from ZipSafe and can be null. A null entry leaves the channel's
                // description entity unset.
                if (result != null && result.DownloadError == null)
                {
                    channel.DescriptionEntity = result.Data;
                }
            }

            // Channels are edited in place: the creator returns each channel's own properties.
            return ReplaceSeries(analysisProperties, allChannels,
                channel => channel.ParsedFormula!.Format(contextPrimaryNameMap)
                , channel => channel.AnalysisChannelProperties);
        }

        /// <summary>
        /// Writes back each channel that has a parsed formula, using format for the expression text
        /// and creator for the properties object to write into. It also writes the primary name of
        /// a resolved description entity. A change is detected when StoreProperty leaves a
        /// different property-store instance behind, and only then is the channel stored in the
        /// analysis. Returns true when at least one store happened.
        /// </summary>
        public static bool ReplaceSeries(AnalysisProperties analysisProperties, List<InputChannel> allChannels, Func<InputChannel, string> format, Func<InputChannel, AnalysisChannelProperties> creator)
        {
            var hasModifications = false;
            
            foreach (InputChannel channel in allChannels)
            {
                if (channel.ParsedFormula != null)
                {
                    string replaced = format(channel);
                    AnalysisChannelProperties analysisChannelProperties = creator(channel);
                    ImmutableSearchTree<string, object>? prevStore = analysisChannelProperties.ManuscriptPropertyStore;
                    analysisChannelProperties.StoreProperty("SeriesExpression", replaced);
                    if (!ReferenceEquals(prevStore, analysisChannelProperties.ManuscriptPropertyStore))
                    {
                        analysisProperties.StoreChannelProperties(analysisChannelProperties);
                        hasModifications = true;
                    }
                }

                // The description is always written to the channel's own properties, whichever
                // object creator returned for the expression.
                if (channel.DescriptionEntity != null)
                {
                    AnalysisChannelProperties analysisChannelProperties = channel.AnalysisChannelProperties;
                    ImmutableSearchTree<string, object>? prevStore = analysisChannelProperties.ManuscriptPropertyStore;
                    analysisChannelProperties.StoreProperty("DescriptionEntity", channel.DescriptionEntity.PrimaryName);
                    if (!ReferenceEquals(prevStore, analysisChannelProperties.ManuscriptPropertyStore))
                    {
                        analysisProperties.StoreChannelProperties(analysisChannelProperties);
                        hasModifications = true;
                    }
                }
            }

            return hasModifications;
        }

        /// <summary>
        /// Instead of editing channels, writes each selected channel's reformatted expression into
        /// a new channel with a fresh id. Each (original id, new id) pair is recorded. A null
        /// channelIds selects every channel. Successful reports whether any new channel was stored.
        /// </summary>
        public async Task<ISeriesDuplicationResult> ReplaceSeriesAsDuplicates(AnalysisProperties analysisProperties, IReadOnlyDictionary<string, string> identifierPrimaryNameMap, IReadOnlyCollection<string>? channelIds, CancellationToken cancellationToken)
        {
            var dummyResult = new CalculationResult(analysisProperties.Id, new GlobalCalculationState());
            dummyResult.MakeReadWrite();
            dummyResult.InitiateForNewData(analysisProperties, new Dictionary<string, DocumentVariable>());

            // Loaded without the record factory, unlike in ResolveRelativeReferences.
            var properties = new SeriesListProperties();
            ((ManuscriptPropertiesBase)analysisProperties).LoadRecord(properties, m_converter);

            List<InputChannel> allChannels = channelIds == null
                ? ((ManuscriptPropertiesBase)analysisProperties).Channels.Select(x => new InputChannel(x, m_converter)).ToList()
                : ((ManuscriptPropertiesBase)analysisProperties).Channels.Where(a => channelIds.Contains(a.Id)).Select(x => new InputChannel(x, m_converter)).ToList();

            (Dictionary<string, ListPropertiesBase>? listLookup, IEnumerable<DownloadResult<IListProperties>>? inHouseLists) = await PrepareLists(dummyResult, properties.Lists, properties.EmbeddedLists.Items, CachePreference.DownloadIfExpired, cancellationToken).ConfigureAwait(false);

            var fnp = await m_functionProviderSource.FunctionsAsync().ConfigureAwait(false);

            await ParseExpressions(dummyResult, properties, allChannels, listLookup, new(), fnp, CachePreference.DownloadIfExpired, cancellationToken).ConfigureAwait(false);

            // Filled by the creator lambda while ReplaceSeries runs. Successful is evaluated
            // first, so the set is complete when it is handed to the result.
            HashSet<(string originalId, string duplicateId)> duplicates = new HashSet<(string originalId, string duplicateId)>();
            
            return new SeriesDuplicationResult
            (Successful: ReplaceSeries(analysisProperties, allChannels,
                channel => channel.ParsedFormula!.Format(identifierPrimaryNameMap.ToDictionary(t => new ItemIdentifier(t.Key, null), t => t.Value))
                , channel =>
                {
                    var newChannel = new AnalysisChannelProperties(Manuscript.CreateChannelId());
                    duplicates.Add((channel.AnalysisChannelProperties.Id, newChannel.Id));
                    return newChannel;
                }), DuplicatedIds: duplicates
            );
        }

        /// <summary>
        /// Replaces identifiers in list item expressions and then in the selected channels' series
        /// expressions. Returns true if either step changed anything. The revision and
        /// ignoreRevisions settings are passed to the channel formatting; only ignoreRevisions
        /// reaches the list expressions.
        /// </summary>
        public async Task<bool> ReplaceSeries(AnalysisProperties analysisProperties, IReadOnlyDictionary<ItemIdentifier, string> identifierPrimaryNameMap, IReadOnlyCollection<string>? channelIds, bool replaceInAllLists, bool ignoreRevisions, Revision? vintage, CancellationToken cancellationToken)
        {
            var dummyResult = new CalculationResult(analysisProperties.Id, new GlobalCalculationState());
            dummyResult.MakeReadWrite();
            dummyResult.InitiateForNewData(analysisProperties, new Dictionary<string, DocumentVariable>());

            var properties = new SeriesListProperties();
            ((ManuscriptPropertiesBase)analysisProperties).LoadRecord(properties, m_converter);

            List<InputChannel> allChannels = channelIds == null
                ? ((ManuscriptPropertiesBase)analysisProperties).Channels.Select(x => new InputChannel(x, m_converter)).ToList()
                : ((ManuscriptPropertiesBase)analysisProperties).Channels.Where(a => channelIds.Contains(a.Id)).Select(x => new InputChannel(x, m_converter)).ToList();

            (Dictionary<string, ListPropertiesBase>? listLookup, IEnumerable<DownloadResult<IListProperties>>? inHouseLists) = await PrepareLists(dummyResult, properties.Lists, properties.EmbeddedLists.Items, CachePreference.DownloadIfExpired, cancellationToken).ConfigureAwait(false);

            var fnp = await m_functionProviderSource.FunctionsAsync().ConfigureAwait(false);

            await ParseExpressions(dummyResult, properties, allChannels, listLookup, new(), fnp, CachePreference.DownloadIfExpired, cancellationToken).ConfigureAwait(false);

            // Runs before the channels are rewritten. The || below places the channel call first,
            // so channel replacement happens even when lists changed.
            var replaced = ReplaceSeriesInLists(analysisProperties, channelIds, identifierPrimaryNameMap, replaceInAllLists, ignoreRevisions);

            return ReplaceSeries(analysisProperties, allChannels,
                channel => channel.ParsedFormula!.Format(identifierPrimaryNameMap, revision: vintage, ignoreRevisions: ignoreRevisions)
                , channel => channel.AnalysisChannelProperties) || replaced;
        }

        /// <summary>
        /// Walks the raw "Lists" property tree: each list, the items of each list, and the items of
        /// each child list. Every "Expression" is reparsed and reformatted. Changes are written
        /// back up the tree (item, list, ChildLists, lists tree, then the analysis's "Lists"
        /// property). Returns whether any expression text changed.
        /// </summary>
        private bool ReplaceSeriesInLists(AnalysisProperties analysisProperties, IReadOnlyCollection<string>? channelIds, IReadOnlyDictionary<ItemIdentifier, string> replacements, bool replaceInAllLists, bool ignoreRevisions)
        {
            bool replaced = false;

            if (((ManuscriptPropertiesBase)analysisProperties)
                .TryGetProperty<ImmutableSearchTree<string, object>>("Lists", m_converter, out ImmutableSearchTree<string, object>? list))
            {
                // No parse context is given here, unlike the channel parsing in ParseExpressions.
                var parseConfig = new ParseFormulaConfiguration
                {
                    Context = null,
                    FailFast = true,
                    RequireExactFunctionMatches = true
                };

                // Wrapping the stored tree in an AnalysisProperties lets its entries be read and
                // stored through the same Channels and StoreChannelProperties calls as a real
                // analysis.
                var tmpAnalysis = new AnalysisProperties(Guid.Empty, list); // To allow for a common API

                foreach (AnalysisChannelProperties listChannel in ((ManuscriptPropertiesBase)tmpAnalysis).Channels)
                {
                    // A list with a KeyType is skipped only when replaceInAllLists is false and no
                    // channel ids were given. With KeyType set and channelIds non-null, the list
                    // is still processed.
                    if(!replaceInAllLists && ((ManuscriptPropertiesBase)listChannel).GetProperty<string>("KeyType", m_converter) != null && channelIds == null) continue;
                    
                    foreach (AnalysisChannelProperties channel in ((ManuscriptPropertiesBase)listChannel).Channels)
                    {
                        if (channelIds == null || channelIds.Contains(channel.Id))
                        {
                            if (((ManuscriptPropertiesBase)channel).TryGetProperty("Expression", m_converter, out string? exp))
                            {
                                // Only ParseException is caught. Any other exception from parsing
                                // or formatting leaves the method.
                                try
                                {
                                    string newExp = m_formulaProvider.Parse(parseConfig, exp)
                                        .Format(replacements, ignoreRevisions: ignoreRevisions);
                                    // Compared as text, so reformatting that yields the same
                                    // string stores nothing.
                                    if (newExp != exp)
                                    {
                                        ((ManuscriptPropertiesBase)channel).StoreProperty("Expression", newExp);
                                        ((ManuscriptPropertiesBase)listChannel).StoreChannelProperties(channel);
                                        replaced = true;
                                    }
                                }
                                catch (ParseException)
                                {
                                    // We'll just ignore this one
                                }
                            }
                        }
                    }

                    // Child lists of a list that passed the KeyType check are processed with the
                    // same channel-id filter.
                    ImmutableSearchTree<string, object>? childList = ((ManuscriptPropertiesBase)listChannel).GetProperty<ImmutableSearchTree<string, object>>("ChildLists", m_converter);
                    if (childList != null)
                    {
                        var tmpList = new AnalysisProperties(Guid.Empty, childList);
                        foreach (AnalysisChannelProperties childListChannel in ((ManuscriptPropertiesBase)tmpList).Channels)
                        {
                            foreach (AnalysisChannelProperties channel in ((ManuscriptPropertiesBase)childListChannel).Channels)
                            {
                                if (channelIds == null || channelIds.Contains(channel.Id))
                                {
                                    if (((ManuscriptPropertiesBase)channel).TryGetProperty("Expression", m_converter, out string? exp))
                                    {
                                        try
                                        {
                                            string newExp = m_formulaProvider.Parse(parseConfig, exp).Format(replacements, ignoreRevisions: ignoreRevisions);
                                            if (newExp != exp)
                                            {
                                                ((ManuscriptPropertiesBase)channel).StoreProperty("Expression", newExp);
                                                ((ManuscriptPropertiesBase)childListChannel).StoreChannelProperties(channel);
                                                replaced = true;
                                            }
                                        }
                                        catch (ParseException)
                                        {
                                            // We'll just ignore this one
                                        }
                                    }
                                }
                            }

                            // replaced accumulates over the whole walk. Once any expression has
                            // changed, every later child list, ChildLists tree and list is stored
                            // back, including ones whose own expressions did not change.
                            if (replaced)
                            {
                                tmpList.StoreChannelProperties(childListChannel);
                            }
                        }

                        if (replaced)
                        {
                            ((ManuscriptPropertiesBase)listChannel).StoreProperty("ChildLists", tmpList.ManuscriptPropertyStore);
                        }
                    }

                    if (replaced)
                    {
                        tmpAnalysis.StoreChannelProperties(listChannel);
                    }
                }

                // Written to the analysis only if some expression anywhere in the tree changed.
                if (replaced)
                {
                    ((ManuscriptPropertiesBase)analysisProperties).StoreProperty("Lists", tmpAnalysis.ManuscriptPropertyStore);
                }
            }
            return replaced;
        }

        /// <summary>
        /// Same as GetAllEntityNames with exchange-rate series excluded.
        /// </summary>
        public Task<IEnumerable<string>> GetAllResolvedEntityNames(AnalysisProperties analysisProperties, string? entityType, CalculationContext? calculationContext, EntitySourceFilter filter, CancellationToken cancellationToken)
        {
            return GetAllEntityNames(analysisProperties, false, entityType, calculationContext, filter, cancellationToken);
        }

        /// <summary>
        /// Runs the full preparation, parsing and entity loading, then returns the distinct names
        /// of references that passed the filter and loaded without error. When includeExchangeRates
        /// is true, it adds the series used to convert each entity's currency into the analysis
        /// currency.
        /// </summary>
        private async Task<IEnumerable<string>> GetAllEntityNames(AnalysisProperties analysisProperties, bool includeExchangeRates, string? entityType, CalculationContext? calculationContext, EntitySourceFilter filter, CancellationToken cancellationToken)
        {
            var properties = new SeriesListProperties();
            ((ManuscriptPropertiesBase)analysisProperties).LoadRecord(properties, m_converter);
            var allChannels = new List<InputChannel>(((ManuscriptPropertiesBase)analysisProperties).Channels.Select(x => new InputChannel(x, m_converter)));

            var dummyResult = new CalculationResult(analysisProperties.Id, new GlobalCalculationState());
            dummyResult.MakeReadWrite();
            dummyResult.InitiateForNewData(analysisProperties, new Dictionary<string, DocumentVariable>());

            // Used for list preparation, parsing and exchange rates. Entity loading below always
            // uses DownloadIfExpired instead.
            CachePreference cachePreference = calculationContext?.CachePreference ?? CachePreference.DownloadIfExpired;

            var (listLookup, inHouseLists) = await PrepareLists(dummyResult, properties.Lists, properties.EmbeddedLists.Items, cachePreference, cancellationToken).ConfigureAwait(false);
            
            var fnp = await m_functionProviderSource.FunctionsAsync().ConfigureAwait(false);

            await ParseExpressions(dummyResult, properties, allChannels, listLookup, new(), fnp, cachePreference, cancellationToken).ConfigureAwait(false);

            // These are document lists without a key type, together with their child lists. They
            // are named in the same "list:doc:" form that full names use, and compared without
            // case, as a full name holds the list's name in lower case.
            var customLists = properties.Lists.Lists.Where(l => l.KeyType == null).SelectMany(l => l.ChildLists.Items.Select(cl => cl.Name).Append(l.Name)).Select(n => "list:doc:" + n).ToHashSet(StringComparer.OrdinalIgnoreCase);
            // Only channels that parsed cleanly contribute. With EntitySourceFilter.All every
            // reference passes. Otherwise each set flag admits its own kind: non-list-item
            // references, items of key-less document lists, or formula-derived references. A
            // reference passes if any flag admits it.
            var references = allChannels.Where(c => c.ErrorMessage == null).SelectMany(c => c.EntityReferences).Distinct().Where(r => filter == EntitySourceFilter.All || (filter.HasFlag(EntitySourceFilter.SeriesList) && !r.IsListItem) || (filter.HasFlag(EntitySourceFilter.CustomList) && r.IsListItem && r.List != null && customLists.Contains(r.List.FullName))
                                                          || (filter.HasFlag(EntitySourceFilter.FromFormulas) && r.FromFormula)).ToList();

            // Checked once before any entity download starts.
            cancellationToken.ThrowIfCancellationRequested();

            // No embedded-list set is passed, and entity type checks apply only when entityType is
            // non-null.
            await LoadReferencedEntities(references, null, entityType, properties, CachePreference.DownloadIfExpired, calculationContext, cancellationToken).ConfigureAwait(false);

            // Failures are logged as warnings instead of being thrown, so one bad reference does
            // not stop the others.
            foreach (EntityReference r in references.Where(r => r.AnnounceError != null))
            {
                m_logger.LogWarning(r.AnnounceError);
            }

            // A reference with an error contributes no names. Formula-derived references give
            // their names only when FromFormulas is selected.
            // The macro arguments' names are included along with the reference's own name.
            HashSet<string> timeSeriesNames = references.Where(r => r.AnnounceError == null && ((filter & EntitySourceFilter.FromFormulas) == EntitySourceFilter.FromFormulas || !r.FromFormula)).SelectMany(r => r.MacroArguments.Select(m => m.Identifier.Name).Append(r.Identifier.Name)).ToHashSet();
            
            if (includeExchangeRates)
            {
                // Might fail which is fine
                IExchangeRateInformation?[] exchangeRateInformations = await Task.WhenAll(references.Where(r => r.AnnounceError == null && !r.IsList)
                                                                                            .Select(r => r.Entity).ToList()
                                                                                            .Select(e => GetExchangeRateInformation(e, properties.Currency, cachePreference, cancellationToken))).ConfigureAwait(false);
                // Null results mean an entity had no currency information. "usd" is left out
                // without regard to case.
                foreach (IExchangeRateInformation exchangeRateInformation in exchangeRateInformations.Where(r => r != null))
                {
                    foreach (string name in exchangeRateInformation
                                 .UsedSeries.Where(name => !string.Equals(name, "usd", StringComparison.OrdinalIgnoreCase)))
                    {
                        timeSeriesNames.Add(name);
                    }
                }
            }

            return timeSeriesNames;
        }

        /// <summary>
        /// Returns null without any lookup when the entity has no Currency attribute. When it has a
        /// currency but no Frequency, it reports a warning and returns null. Otherwise the provider
        /// looks up rates from the entity's currency to the given one.
        /// </summary>
        public Task<IExchangeRateInformation?> GetExchangeRateInformation(IEntity entity,
            string currency, CachePreference cachePreference, CancellationToken cancellationToken,
            CurrencyConversionMethod method = CurrencyConversionMethod.Legacy)
        {
            if (!entity.MetaAttributes.TryGetFirstValue("Currency", out string? fromCurrency)) return Task.FromResult<IExchangeRateInformation?>(null);
            if (!entity.MetaAttributes.TryGetFirstValue("Frequency", out string? frequencyString))
            {
                m_errorSink.ReportWarning("Missing attribute '{0}' on '{1}'", "Frequency", entity.PrimaryName);
                return Task.FromResult<IExchangeRateInformation?>(null);
            }
            
            // Only the legacy conversion uses the series frequency. Every other method uses daily
            // rates.
            return m_exchangeRateProvider.FindExchangeRateInformation(fromCurrency, currency, method == CurrencyConversionMethod.Legacy ? WellKnownAttributeNames.ParseFrequency(frequencyString) : SeriesCalendarFrequency.Daily, cachePreference, cancellationToken);
        }

        /// <summary>
        /// Fills Entity, Series, SourceId or AnnounceError on each reference. Document references
        /// are served from embedded series, in-house references from embedded data when source ids
        /// still match, and the rest are downloaded. For in-house lists it then fills in
        /// descriptions, titles and metadata. Returns the embedded-series lookup, minus entries
        /// removed for macros.
        /// </summary>
        public async Task<Dictionary<ItemIdentifier, SeriesListEmbeddedSeriesChannelProperties>> LoadReferencedEntities(IReadOnlyCollection<EntityReference> references, HashSet<string>? usedEmbeddedLists, string? entityType,
            SeriesListProperties seriesListProperties, CachePreference cachePreference, CalculationContext? calculationContext,
            CancellationToken cancellationToken)
        {
            // Every reference is first re-evaluated against the context's revision and current
            // time. The embedded lookup for in-house references uses the result.
            foreach (EntityReference reference in references)
            {
                reference.ContextIdentifier = reference.Identifier.FromContext(calculationContext?.Revision, calculationContext?.Now);
            }
            
            // Document series come before embedded series, and each channel's stored XML is parsed
            // into a Series before any lookup.
            var embeddedSeries = (seriesListProperties.DocumentSeriesProperties?.Channels ?? Enumerable.Empty<SeriesListEmbeddedSeriesChannelProperties>())
                .Concat(seriesListProperties.EmbeddedSeriesProperties?.Channels ?? Enumerable.Empty<SeriesListEmbeddedSeriesChannelProperties>());
            foreach (SeriesListEmbeddedSeriesChannelProperties channel in embeddedSeries)
            {
                ParseSeries(channel);
            }
            
            // DistinctBy keeps the first channel for each identifier, so a document series wins
            // over an embedded one with the same identifier.
            Dictionary<ItemIdentifier, SeriesListEmbeddedSeriesChannelProperties> embeddedSeriesLookup =
                embeddedSeries.DistinctBy(p => p.Identifier).ToDictionary(p => p.Identifier);

            // ## Document
            ILookup<ReferenceKind, EntityReference> referencesByKind = references.ToLookup(r => r.Kind);
            if (referencesByKind.Contains(ReferenceKind.Document))
            {
                foreach (EntityReference reference in referencesByKind[ReferenceKind.Document])
                {
                    // Document series have no revision history, so a reference asking for a
                    // revision gets an error. A document list reference not found here is not an
                    // error, because lists are handled elsewhere.
                    if (embeddedSeriesLookup.TryGetValue((ItemIdentifier)reference.Identifier.Name, out SeriesListEmbeddedSeriesChannelProperties? found))
                    {
                        if (reference.Identifier.HasRevision)
                            reference.AnnounceError = $"{reference.Identifier} : No revision history";
                        else reference.Entity = (reference.Series = found.Series).ToEntity();
                    }
                    else if(!reference.IsList)
                    {
                        reference.AnnounceError = $"{reference.Identifier} : Not found";
                    }
                }
            }
            
            // ## inhouse
            var inHouseNotUsingEmbeddedData = new List<EntityReference>();
            if (referencesByKind.Contains(ReferenceKind.InHouse))
            {
                // One source-id request per in-house reference. The results are matched back to
                // references by position.
                DownloadResult<ProviderSourceIdResult>[] sourceIds = await Task.WhenAll(m_sourceIdCatalog.LoadSeriesSourceIds(referencesByKind[ReferenceKind.InHouse].Select(r => new ItemRequest(r.Identifier, null)), calculationContext, cancellationToken)).ConfigureAwait(false);
                // Keyed by name with the first occurrence winning. Used only to check that macro
                // arguments still point at the source ids recorded with an embedded series.
                Dictionary<string, DownloadResult<ProviderSourceIdResult>> sourceIdLookup = referencesByKind[ReferenceKind.InHouse].Zip(sourceIds, (reference, sourceIdResult) => (reference, sourceIdResult)).DistinctBy(v => v.reference.Identifier.Name).ToDictionary(v => v.reference.Identifier.Name, v => v.sourceIdResult);
                
                foreach ((EntityReference entityReference, DownloadResult<ProviderSourceIdResult>? r) in referencesByKind[ReferenceKind.InHouse].Zip(sourceIds, (reference, sourceIdResult) => (reference, sourceIdResult)))
                {
                    // A missing result counts as not found, so it never matches embedded data.
                    ProviderSourceIdResult sourceId = r.Data ?? ProviderSourceIdResult.NotFound;

                    // Such a macro's embedded entry is removed from the returned lookup, and the
                    // reference goes to the download set.
                    if (entityReference.Identifier.IsMacro && sourceId.ProviderFound && sourceId.SourceId == null)
                    {
                        // If macro using file based data source we must load it explicitly as a file name cannot be passed in a macro argument in SL
                        embeddedSeriesLookup.Remove((ItemIdentifier)entityReference.Identifier.Name);
                        inHouseNotUsingEmbeddedData.Add(entityReference);
                        continue;
                    }
                    
                    // Embedded data is used only when three things hold: the provider was found,
                    // the current source id equals the embedded SourceId, and every macro
                    // argument's current source id equals the one recorded with it. An argument
                    // whose name was not looked up fails the check. A series without macro
                    // arguments passes that last part trivially.
                    if (embeddedSeriesLookup.TryGetValue(entityReference.ContextIdentifier, out SeriesListEmbeddedSeriesChannelProperties? embeddedSeries2))
                    {
                        if (sourceId.ProviderFound && embeddedSeries2.SourceId == sourceId.SourceId && embeddedSeries2.MacroArguments.Items.All(m =>
                            {
                                if (sourceIdLookup.TryGetValue(m.Identifier, out var o))
                                {
                                    if (o.Data is { } data)
                                    {
                                        return data.SourceId == m.SourceId;
                                    }
                                }
                                return false;
                            }))
                        {
                            entityReference.Entity = (entityReference.Series = embeddedSeries2.Series).ToEntity();
                            entityReference.SourceId = embeddedSeries2.SourceId;
                            entityReference.IsUsingEmbeddedSeries = true;
                            continue;
                        }
                    }

                    // Not using embedded series
                    
                    if (entityReference.IsMacroArgument)
                    {
                        // A macro argument that could not use embedded data is not downloaded on
                        // its own.
                        continue;
                    }

                    // SourceId is taken from the catalog and may be null when the provider was not
                    // found.
                    inHouseNotUsingEmbeddedData.Add(entityReference);
                    entityReference.SourceId = sourceId.SourceId;
                }
            }

            // Relative references are always downloaded and never matched against embedded series.
            IEnumerable<EntityReference> embedded = inHouseNotUsingEmbeddedData;
            if (referencesByKind.Contains(ReferenceKind.Relative))
            {
                embedded = embedded.Concat(referencesByKind[ReferenceKind.Relative]);
            }

            // List references and references that already carry an error are not sent to the
            // resolver.
            List<EntityReference> withoutLists = embedded.Where(x => !x.IsList && string.IsNullOrEmpty(x.AnnounceError)).ToList();

            string? entityParameter = seriesListProperties.EntityParameter;
            IDictionary<string,string>? parameter = string.IsNullOrEmpty(entityParameter) ? null : new Dictionary<string, string>
            {
                { "EntityParameter", entityParameter }
            };
            IEnumerable<DownloadResult<IEntity>?> downloaded = await m_relativeReferenceResolver.ResolveRelativeReferences(
                withoutLists.Select(er => (er.Identifier, parameter)),
                calculationContext, cancellationToken).ConfigureAwait(false);

            // Results are paired with references by position. A null result means not found, and
            // download errors are logged and announced. An entity of the wrong type is rejected
            // unless the reference is a macro argument. Only the remaining case sets Entity.
            foreach ((EntityReference er, DownloadResult<IEntity>? result) in withoutLists.Zip(downloaded, (reference, download) => (reference, download)))
            {
                if (result == null)
                {
                    er.AnnounceError = $"Reference '{er.Identifier}' not found.";
                }
                else if (result.DownloadError != null)
                {
                    string e = $"{er.Identifier} : {result.DownloadError.Message}";
                    m_logger.LogWarning(result.DownloadError, e);
                    er.AnnounceError = e;
                }
                else if (!er.IsMacroArgument && entityType != null && result.Data.EntityType != entityType)
                {
                    er.AnnounceError = $"{er.Identifier} : The entity is not a '{entityType}' but a '{result.Data.EntityType}'";
                }
                else
                {
                    er.Entity = result.Data;
                }
            }

            // Processes each distinct List object once, even if several references point at it.
            foreach (EntityReference listReference in references.Where(r => r.IsList && r.Kind == ReferenceKind.InHouse).DistinctBy(r => r.List))
            {
                IListProperties list = listReference.List!;

                // Copies each item reference's error onto its list item; a null error clears the
                // stored one.
                foreach (EntityReference item in listReference.ListReferences)
                {
                    item.ListItem!.ExpressionError = item.AnnounceError;
                }

                // A list already marked in error keeps its tooltip. Otherwise the first item error
                // becomes the tooltip and sets HasError.
                if (list is ListPropertiesBase { HasError: false } l)
                {
                    l.ToolTipError = l.ListItems
                        .Select(item => item.ErrorMessage).WhereNotNull().FirstOrDefault();
                    l.HasError = !string.IsNullOrEmpty(l.ToolTipError);
                }
                // Only items that loaded an entity feed the title generator, using entityType or
                // "TimeSeries" when none was given.
                var titleAttributes = await m_titleGenerator.GetCommonAndUniqueTitleAttributesForEntities(entityType ?? "TimeSeries", listReference.ListReferences.Where(r => r.Entity != null).Select(r => r.Entity.MetaAttributes), null, EmptyTitleTreatment.Avoid, cancellationToken).ConfigureAwait(false);
                
                list.DefaultDescription = await m_titleGenerator.AssembleTitle(titleAttributes.CommonAttributes, default, CultureInfo.CurrentCulture, null, cancellationToken).ConfigureAwait(false);
                // The list's own Description takes precedence for the description attributes.
                // Without one, the generated default is used, and when that is empty the list's
                // Name becomes both the default description and its attribute.
                if (!list.Description.IsNullOrEmpty())
                {
                    list.DefaultDescriptionAttributes = new(new[] { new TitleValue("FullDescription", list.Description) }, list.Description);
                }
                else if (string.IsNullOrEmpty(list.DefaultDescription))
                {
                    list.DefaultDescription = list.Name;
                    list.DefaultDescriptionAttributes = new(new[] { new TitleValue("FullDescription", list.Name) }, list.Name);
                }
                else
                {
                    list.DefaultDescriptionAttributes = new(titleAttributes.CommonAttributes.AsReadOnlyList(), list.DefaultDescription);
                }
                
                // Unique attribute sets are matched to items with entities by position, so they
                // must come back in the order they were requested.
                foreach ((EntityReference reference, List<TitleValue> titleValues) in listReference.ListReferences.Where(r => r.Entity != null).Zip(titleAttributes.UniqueAttributeSets, (entityReference, attributeSet) => (entityReference, attributeSet)))
                {
                    IReadOnlyCollection<TitleValue> titleAttrs = titleValues.AsReadOnlyList();
                    var defaultTitle = await m_titleGenerator.AssembleTitle(titleValues, default, CultureInfo.CurrentCulture, null, cancellationToken).ConfigureAwait(false);
                    var titleWithAttributes = new TitleWithMetadata(titleAttrs, defaultTitle);

                    reference.ListItem.Description = titleWithAttributes.DefaultTitle;
                    // The EntityState attribute is read as an integer, and only the value 4 marks
                    // the item as discontinued.
                    if (reference.Entity.MetaAttributes.TryGetFirstValue("EntityState", out int state) && state == 4)
                    {
                        reference.ListItem.IsDiscontinued = true;
                    }
                    
                    // Only items of a list without an attribute key, and only
                    // ListChannelProperties items, get the generated title as their key
                    // description.
                    if(list.AttributeKey == null && reference.ListItem is ListChannelProperties channelProperties) channelProperties.DefaultKeyDescription = titleWithAttributes;
                }

                // Metadata shared by every loaded item. When the list has a Description, it is
                // added as FullDescription and the collection is made immutable.
                var commonMeta = MetaAttributeCollectionUtilities.Intersect(listReference.ListReferences.Where(r => r.Entity != null).Select(r => r.Entity.MetaAttributes).ToList());
                if (!string.IsNullOrEmpty(list.Description))
                {
                    list.Meta = new MetaAttributeCollection(commonMeta, false)
                    {
                        { "FullDescription", list.Description }
                    }.MakeImmutable();
                }
                else
                {
                    list.Meta = commonMeta;
                }
            }

            return embeddedSeriesLookup;
        }

        /// <summary>
        /// Replaces the channel's Series with one freshly deserialized from its stored XML.
        /// XElement.Parse throws on malformed data.
        /// </summary>
        private void ParseSeries(SeriesListEmbeddedSeriesChannelProperties properties)
        {
            var xElement = XElement.Parse(properties.SeriesData);
            Series series = m_seriesSerializer.LoadFromXml(xElement, false);
            properties.Series = series;
        }

        /// <summary>
        /// Validates every list before formulas are parsed and syncs document lists that point at
        /// in-house sources with the loaded or embedded copy. Returns a case-insensitive lookup of
        /// document lists by full name, plus the raw in-house load results. ParseExpressions takes
        /// the lookup as its listLookup.
        /// </summary>
        public async Task<(Dictionary<string, ListPropertiesBase>, IEnumerable<DownloadResult<IListProperties>>)> PrepareLists(CalculationResult result, ListsProperties lists, ObservableCollection<MyListProperties> embeddedLists, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // Gives a list without a full name the form "list:doc:" plus its lower-case name, then
            // validates the name against a 24-character limit, overwriting any earlier NameError.
            // For example, "Banks" and "banks" both map to "list:doc:banks", so both get
            // "Duplicate name is not allowed". The last list seen stays in the lookup.
            static void ReportDuplicates(Dictionary<string, ListPropertiesBase> seenNames, ListPropertiesBase list)
            {
                string name = list.FullName ??= "list:doc:" + list.Name.ToLowerInvariant();

                list.NameError = PrimaryNameValidator.IsPrimaryNameValid(list.Name, 24).ErrorMessage;
                list.HasError = list.NameError != null;
                list.ToolTipError = list.NameError;

                if (seenNames.TryGetValue(name, out ListPropertiesBase? found))
                {
                    found.NameError = list.NameError = "Duplicate name is not allowed";
                    list.HasError = found.HasError = true;
                    list.ToolTipError = found.ToolTipError = list.NameError;
                }

                seenNames[name] = list;
            }

            IDictionaryAttributeCollection attributes = await m_dictionaryAttributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);

            var lookup = new Dictionary<string, ListPropertiesBase>(StringComparer.OrdinalIgnoreCase);

            // Only lists with a Source are loaded from the catalog, and results are matched back
            // to them by position.
            var inHouse = lists.Lists.Where(l => l.Source != default(Mri)).ToList();
            IEnumerable<DownloadResult<IListProperties>> inHouseLists = await m_myListCatalog.LoadLists(inHouse.Select(l => l.Source), cachePreference, cancellationToken).ConfigureAwait(false);
            
            // Embedded lists have their keys and expressions validated before any of them stands
            // in for a missing in-house list.
            foreach (MyListProperties el in embeddedLists)
            {
                string errorMessage = await ZallaRen.Analytics.Lists.ListValidation.ValidateChannelKeys(el.KeyType, el.Channels, attributes, m_entityCatalog, m_titleGenerator, new CalculationContext(cachePreference), cancellationToken).ConfigureAwait(false);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    el.HasError = true;
                    el.ToolTipError = errorMessage;
                }
                
                ZallaRen.Analytics.Lists.ListValidation.ValidateChannelExpressions(el.Channels, m_formulaProvider);
            }
            
            foreach ((ListProperties list, DownloadResult<IListProperties> loadResult) in inHouse.Zip(inHouseLists, (source, loaded) => (source, loaded)))
            {
                MyListProperties? embedded = (MyListProperties?)loadResult.Data;
                // If the catalog returned no list, or one whose SourceId differs from the stored
                // one, the embedded copy with the same Source is used and recorded. Without such a
                // copy the list is marked in error and keeps its own contents.
                if (embedded == null || embedded.SourceId != list.SourceId)
                {
                    MyListProperties? found = embeddedLists.FirstOrDefault(el => ((MyListPropertiesBase)el).Source == list.Source);
                    if (found == null)
                    {
                        list.NameError = list.ToolTipError = loadResult.DownloadError?.Message ?? "Not found";
                        list.HasError = true;
                        continue;
                    }

                    result.UsedEmbeddedLists.Add(found);

                    embedded = found;
                }

                result.UsedInHouseLists.Add(embedded!);

                // Lists with this extension take their name from the file name and are not added
                // to the lookup, so formulas cannot resolve them through it.
                if (list.Source.FileExtension == ".mbsf")
                {
                    list.Name = embedded.Name = list.Source.FileNameWithoutExtension;
                    list.FullName = embedded.FullName ?? await m_myListTranslator.GetIdentifierFromPath(embedded.Source).ConfigureAwait(false);
                }
                else
                {
                    list.FullName = embedded.FullName ?? await m_myListTranslator.GetIdentifierFromPath(embedded.Source).ConfigureAwait(false);
                    list.Name = embedded.Name;
                    lookup[list.FullName!] = list;
                }

                // The document list is overwritten with the resolved list's properties, and its
                // channels are replaced by the resolved items.
                list.ListType = embedded.ListType;
                list.KeyType = embedded.AttributeKey;
                list.Description = embedded.Description;
                list.DefaultDescription = embedded.DefaultDescription;
                list.Family = embedded.FullName;
                list.InUse = true;
                list.Channels.Clear();
                list.Channels.AddRange(embedded.ListItems.Cast<ListChannelProperties>());
            }

            foreach (ListProperties list in lists.Lists)
            {
                // Only lists defined in the document go through duplicate-name checks, key
                // validation, region migration and expression validation. Child lists of every
                // list are checked below.
                if (list.Source == null)
                {
                    ReportDuplicates(lookup, list);

                    string errorMessage = await ZallaRen.Analytics.Lists.ListValidation.ValidateChannelKeys(list.KeyType, list.Channels, attributes, m_entityCatalog, m_titleGenerator, new CalculationContext(cachePreference), cancellationToken).ConfigureAwait(false);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        list.HasError = true;
                        list.ToolTipError = errorMessage;
                    }

                    if (list.RegionKey != null)
                    {
                        IEnumerable<string> migrated = await m_defaultListExpressionProvider
                            .GetEntities(
                                list.Channels.Select(c => c.Key),
                                list.RegionKey, cancellationToken).ConfigureAwait(false);
                        // Default expressions are assigned to channels by position from the
                        // migrated entities.
                        list.Channels.ZipSafeAction(migrated, (c, e) => c.DefaultExpression = e);
                    }
                    
                    ZallaRen.Analytics.Lists.ListValidation.ValidateChannelExpressions(list.Channels, m_formulaProvider);
                }

                foreach (ChildListProperties child in list.ChildLists.Items)
                {
                    // Child lists share the lookup with document lists, so a child name equal to
                    // another list's name is reported as a duplicate.
                    ReportDuplicates(lookup, child);
                    
                    child.Parent = list;
                    
                    if (list.HasError)
                    {
                        // A parent error marks the child as in error, but ??= keeps a name error
                        // the child already had.
                        child.NameError ??= "Parent list error: " + list.NameError;
                        child.HasError = true;
                    }
                    
                    ZallaRen.Analytics.Lists.ListValidation.ValidateChildChannels(list.Channels, child.Channels, (parent, child) => child.Parent = parent);

                    if (child.RegionKey != null)
                    {
                        // Migration uses the parent list's channel keys with the child's own
                        // region key.
                        IEnumerable<string> migrated = await m_defaultListExpressionProvider
                            .GetEntities(
                                list.Channels.Select(c => c.Key),
                                child.RegionKey, cancellationToken).ConfigureAwait(false);
                        child.Channels.ZipSafeAction(migrated, (c, e) => c.DefaultExpression = e);
                    }

                    ZallaRen.Analytics.Lists.ListValidation.ValidateChannelExpressions(child.Channels, m_formulaProvider);
                }
            }

            return (lookup, inHouseLists);
        }

        /// <summary>
        /// DuplicatedIds holds (original channel id, new channel id) pairs in the order
        /// ReplaceSeriesAsDuplicates created them.
        /// </summary>
        private sealed record SeriesDuplicationResult(bool Successful, IEnumerable<(string, string)> DuplicatedIds) : ISeriesDuplicationResult;
    }
}
