/*
 * Rewrites channel series expressions in an analysis by parsing each channel's formula and
 * formatting it back with some identifiers replaced by other names. Each public entry point builds
 * a throwaway writable CalculationResult and loads SeriesListProperties from the analysis. It then
 * prepares list lookups through PrepareLists, fetches a function provider and runs
 * ParseExpressions, so every InputChannel carries a parsed formula and its entity references. The
 * static ReplaceSeries writes the formatted text back into channel properties and reports whether
 * any property store actually changed. Relative references are resolved through the injected
 * resolver into quoted primary names, while duplicate mode writes the rewritten expressions into
 * newly created channels instead of the originals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Antlr4.Runtime.Tree;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Lists;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.SeriesList {
    public partial class RelativeReferenceHelper: IResolveRelativeReferences {

        private readonly ITitleGenerator m_titleGenerator;
        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;
        private readonly ILogger m_logger;
        private readonly IUsageCounter m_usageCounter;
        private readonly FormulaProvider m_formulaProvider;
        private readonly IFunctionProviderSource m_functionProviderSource;
        private readonly IDictionaryAttributeCollectionSource m_dictionaryAttributeCollectionSource;
        private readonly IMyListCatalog m_myListCatalog;
        private readonly IEntityCatalog m_entityCatalog;
        private readonly DefaultListExpressionProvider m_defaultListExpressionProvider;
        private readonly MyListTranslator m_myListTranslator;
        private readonly IErrorSink m_errorSink;
        private readonly IExchangeRateProvider m_exchangeRateProvider;
        private readonly ISeriesSourceIdCatalog m_sourceIdCatalog;
        private readonly ISeriesSerializer m_seriesSerializer;

        /// <summary>
        /// Only stores the dependencies. The resolver is kept in m_relativeReferenceResolver, which
        /// is declared next to ResolveRelativeReferences, the first method that uses it.
        /// </summary>
        public RelativeReferenceHelper(IRelativeReferenceResolver relativeReferenceResolver, ITitleGenerator titleGenerator,IConverter converter,IRecordFactory recordFactory,ILogger logger,IUsageCounter usageCounter,FormulaProvider formulaProvider,IFunctionProviderSource functionProviderSource,
                IDictionaryAttributeCollectionSource dictionaryAttributeCollectionSource, IMyListCatalog myListCatalog, IEntityCatalog entityCatalog,DefaultListExpressionProvider defaultListExpressionProvider,MyListTranslator myListTranslator,IErrorSink errorSink,
                IExchangeRateProvider exchangeRateProvider, ISeriesSourceIdCatalog sourceIdCatalog, ISeriesSerializer seriesSerializer)
        {
            m_relativeReferenceResolver = relativeReferenceResolver;
            m_titleGenerator = titleGenerator;
            m_converter = converter;
            m_recordFactory = recordFactory;
            m_logger = logger;
            m_usageCounter = usageCounter;
            m_formulaProvider = formulaProvider;
            m_functionProviderSource = functionProviderSource;
            m_dictionaryAttributeCollectionSource = dictionaryAttributeCollectionSource;
            m_myListCatalog = myListCatalog;
            m_entityCatalog = entityCatalog;
            m_defaultListExpressionProvider = defaultListExpressionProvider;
            m_myListTranslator = myListTranslator;
            m_errorSink = errorSink;
            m_exchangeRateProvider = exchangeRateProvider;
            m_sourceIdCatalog = sourceIdCatalog;
            m_seriesSerializer = seriesSerializer;
        }

        /// <summary>
        /// Parses every channel in list order against one shared ListExpressionContext and converts
        /// each channel's inner series. The value returned is the list download results from
        /// PrepareLists, not anything per channel. Callers then read the parsed formulas and entity
        /// references from the channels they passed in.
        /// </summary>
        public async Task<List<DownloadResult<IListProperties>>> ParseExpressions(CalculationResult result,SeriesListProperties properties,List<InputChannel> channels,Dictionary<string,ListPropertiesBase> listLookup,Dictionary<string,FormulaDocumentVariable> variableLookup,IFunctionProvider functionProvider,CalculationContext calculationContext,CancellationToken cancellationToken,IEnumerable<string> variableLists = null){
            // In Current mode the analysis date replaces the stored EntityInfoDate, so entities
            // are looked up as of the analysis date rather than a fixed date.
            DateTime date = properties.EntityInfoDate;
            if (properties.EntityInfoMode == EntityInfoMode.Current){
                date = result.AnalysisProperties.Date;
            }
            var context = new ListExpressionContext(){CancellationToken = cancellationToken,CalculationContext = calculationContext,Options = properties.Options,Result = result,ListLookup = listLookup,VariableLookup = variableLookup,Date = date };
            // Both the analysis-level lists and the lists deserialized from the channels are
            // prepared. Item2 of the returned tuple holds the download results that this method
            // returns at the end.
            var listTuples = await PrepareLists(result,properties.Lists,result.DeserializeAnalysisChannelLevelLists<IListProperties>(m_converter,m_recordFactory),calculationContext,cancellationToken);
            // The counter is shared across all channels, so inner series indexes keep counting up.
            // For example, a first channel with two converted inner series uses 0 and 1, and the
            // next channel's first one gets 2.
            var i = 0;
            var innerSeriesMap = new Dictionary<Identifier, DownloadResult<IDictionary<string, QDMS.TSDateValue>>>();
            foreach (InputChannel channel in channels)
            {
                // A channel id that has no entry in SeriesSources falls back to Unknown. This
                // avoids an indexer lookup on a missing key.
                var seriesSourceType = result.SeriesSources.ContainsKey(channel.AnalysisChannelProperties.Id) ? result.SeriesSources[channel.AnalysisChannelProperties.Id] : SeriesSourceType.Unknown;
                channel.Parse(context, functionProvider, properties.EntityInfoMode, m_myListCatalog, m_entityCatalog, m_defaultListExpressionProvider, m_myListTranslator, m_errorSink, properties.Options.DateTransformationPosition, calculationContext?.CalculateAsOf, properties.Options.UsePeriodicityFill, properties.Options.FixPriceSeries, properties.Options.RelativeReferenceSince, seriesSourceType);
                if (channel.ParsedFormula != null) {
                    
                    // Inner series are parsed only when the main formula parsed. The predicate
                    // picks vector enumeration tokens that have no vector formula of their own.
                    channel.ParseInnerSeries(context, functionProvider, properties.EntityInfoMode, resultToken => resultToken.IsOfType(QDMS.DataSeriesOperatorType.VectorEnumeration) && resultToken.VectorFormula == null, seriesSourceType);
                }

                foreach (InnerSeriesReference innerSeriesReference in channel.InnerSeriesReferences) {
                    var resultOfObjects = innerSeriesReference.SeriesResult.ToEnumerable().ToArray();
                    // Null elements are dropped before GetType, so an empty or all-null result
                    // gives an empty types array and still goes on to conversion.
                    var types = resultOfObjects.Where(o => o != null).Select(r => r.GetType()).Distinct().ToArray();
                    // An inner series whose results include a DataFrame, or a subtype of one, is
                    // skipped and gets no map entry or index.
                    if (!types.Any(t => t != null && typeof(Microsoft.Data.Analysis.DataFrame).IsAssignableFrom(t))) {
                        var result1 = DataSeriesCalculator.ConvertInnerSeries(innerSeriesReference, result, calculationContext, channel,m_sourceIdCatalog,m_seriesSerializer);
                        if (result1 != null) {
                            // The source type is only filled while it is still Unknown, so the
                            // first inner series that converts successfully decides it for the
                            // channel.
                            if (channel.Properties.SeriesSourceType == SeriesSourceType.Unknown) {
                                channel.Properties.SeriesSourceType = result1.Value.SeriesTypeResult.SeriesSourceType;
                            }
                            innerSeriesMap[new Identifier(channel.AnalysisChannelProperties.Id, i++)] = result1.Value.SeriesTypeResult;
                        }
                    }
                }
            }
            return listTuples.Item2.ToList();
        }
        
        private readonly IRelativeReferenceResolver m_relativeReferenceResolver;
        /// <summary>
        /// Replaces relative or parameter entity references in every channel formula with the
        /// quoted primary names of the entities they resolve to. It returns true at once when there
        /// is nothing to resolve. Otherwise it returns whether any channel property store changed.
        /// </summary>
        public async Task<bool> ResolveRelativeReferences(AnalysisProperties analysisProperties, CalculationContext calculationContext,CancellationToken cancellationToken) {
            var dummyResult = new CalculationResult(analysisProperties.Id, new GlobalCalculationState());
            // The result must be writable before InitiateForNewData fills it. An empty variable
            // set is used because no document variables take part here.
            dummyResult.MakeReadWrite();
            dummyResult.InitiateForNewData(analysisProperties, new Dictionary<string, DocumentVariable>());

            var properties = new SeriesListProperties();
            analysisProperties.LoadRecord(properties, m_converter,m_recordFactory);

            // Embedded lists are passed in directly here, and only the lookup half of the tuple is
            // kept for parsing.
            var (listLookup, _) = await PrepareLists(dummyResult, properties.Lists, properties.EmbeddedLists.Items, calculationContext, cancellationToken).ConfigureAwait(false);
            var functionProvider = await m_functionProviderSource.FunctionsAsync().ConfigureAwait(false);
            var allChannels = new List<InputChannel>(analysisProperties.Channels.Select(x => new InputChannel(x, m_converter)));

            await ParseExpressions(dummyResult, properties, allChannels, listLookup, new Dictionary<string, FormulaDocumentVariable>(), functionProvider, calculationContext,
                    cancellationToken).ConfigureAwait(false);
            // List references and list item references are excluded, so only single-entity
            // references that are relative or parameters are sent to the resolver.
            var relativeReferences = allChannels.SelectMany(c => c.EntityReferences)
                    .Where(r => !r.IsList && !r.IsListItem)
                    .Where(r => r.Identifier.IsRelativeReferenceOrParameter)
                    .ToList();
            if (relativeReferences.Count == 0) {
                return true;
            }
            var entityParameter = analysisProperties.GetProperty<string>("EntityParameter", m_converter);
            // A null or empty EntityParameter property yields a null parameter. Otherwise the same
            // one-entry dictionary is sent with every reference.
            IDictionary<string, string> parameter = string.IsNullOrEmpty(entityParameter) ? null : new Dictionary<string, string> {["EntityParameter"] = entityParameter};
            var downloadResult = await m_relativeReferenceResolver.ResolveRelativeReferences(relativeReferences.Select(r => (r.Identifier, parameter)), calculationContext, cancellationToken).ConfigureAwait(false);
            var contextPrimaryNameMap = new Dictionary<IParseTree, string>();
            // ZipSafe pairs each reference with its result by position. The map is keyed by
            // parse-tree context, so two occurrences of the same text get separate entries. A
            // reference whose entity has no data keeps its original text when formatted.
            foreach (var (r, entity) in relativeReferences.ZipSafe(downloadResult)) {
                if (entity?.Data == null) {
                    continue;
                }
                var primaryName = entity.Data.PrimaryName;
                contextPrimaryNameMap[r.Context] = Identifier.Quote(primaryName);
            }

            // Only channels in Expression description mode that name a description entity take
            // part in the second lookup.
            var withEntityDescription = allChannels.Where(channel => channel.Properties.ExpressionDescriptionMode == ExpressionDescriptionMode.Expression && !string.IsNullOrEmpty(channel.Properties.DescriptionEntity)).ToList();
            // This lookup uses CancellationToken.None, so cancelling the caller's token does not
            // stop it.
            var entityDownloadResult = await m_relativeReferenceResolver.ResolveRelativeReferences(withEntityDescription.Select(channel => channel.Properties.DescriptionEntity).Select(r => (new ItemIdentifier(r), parameter)), calculationContext, CancellationToken.None).ConfigureAwait(false);

            foreach (var (i, dr) in withEntityDescription.ZipSafe(entityDownloadResult)) {
                // Only lookups without an error set DescriptionEntity. ReplaceSeries later stores
                // that entity's PrimaryName for the channel.
                if (dr.DownloadError == null) {
                    i.DescriptionEntity = dr.Data;
                }
            }

            // The creator returns the channel's own properties, so expressions are rewritten in
            // place rather than in new channels.
            return ReplaceSeries(analysisProperties, allChannels, channel => channel.ParsedFormula.Format(contextPrimaryNameMap), channel => channel.AnalysisChannelProperties);
        }

        /// <summary>
        /// Writes a formatted expression for each channel whose formula parsed, plus the primary
        /// name of any resolved description entity. A change is detected when
        /// ManuscriptPropertyStore is a different instance after StoreProperty, and only then are
        /// the properties stored back. For example, if two of three channels end up with a new
        /// store instance, two channels are saved and the method returns true.
        /// </summary>
        public static bool ReplaceSeries(AnalysisProperties analysisProperties, List<InputChannel> allChannels,
                Func<InputChannel, string> format, Func<InputChannel, AnalysisChannelProperties> creator) {
            var replaced = false;
            foreach (InputChannel channel in allChannels) {
                // Channels whose formula failed to parse keep their existing expression untouched.
                if (channel.ParsedFormula != null) {
                    var replacement = format(channel);
                    // The creator is called once per parsed channel. In duplicate mode this
                    // creates one new channel per call.
                    var analysisChannelProperties = creator(channel);
                    var old = analysisChannelProperties.ManuscriptPropertyStore;
                    analysisChannelProperties.StoreProperty("SeriesExpression", replacement);
                    if (!ReferenceEquals(old, analysisChannelProperties.ManuscriptPropertyStore)) {
                        analysisProperties.StoreChannelProperties(analysisChannelProperties);
                        replaced = true;
                    }
                }

                // The description entity is always written to the channel's own properties, even
                // when the creator produced a new channel for the expression.
                if (channel.DescriptionEntity != null) {
                    var analysisChannelProperties = channel.AnalysisChannelProperties;
                    var old = analysisChannelProperties.ManuscriptPropertyStore;
                    analysisChannelProperties.StoreProperty("DescriptionEntity", channel.DescriptionEntity.PrimaryName);
                    if (!ReferenceEquals(old, analysisChannelProperties.ManuscriptPropertyStore)) {
                        analysisProperties.StoreChannelProperties(analysisChannelProperties);
                        replaced = true;
                    }
                }
            }

            return replaced;
        }

        /// <summary>
        /// Rewrites the selected channels with string-keyed name replacements and writes each
        /// result into a newly created channel. It returns whether anything changed, together with
        /// pairs of original and new channel ids.
        /// </summary>
        public async Task<ISeriesDuplicationResult> ReplaceSeriesAsDuplicates(AnalysisProperties analysisProperties,
                                                                              IReadOnlyDictionary<string, string> identifierPrimaryNameMap,
                                                                              IReadOnlyCollection<string>         channelIds,
                                                                              CancellationToken                   cancellationToken) {

            var dummyResult = new CalculationResult(analysisProperties.Id, new GlobalCalculationState());
            dummyResult.MakeReadWrite();
            dummyResult.InitiateForNewData(analysisProperties, new Dictionary<string, DocumentVariable>());

            var properties = new SeriesListProperties();
            analysisProperties.LoadRecord(properties, m_converter);

            // A null channelIds selects every channel. Otherwise only channels whose id is in the
            // collection are parsed and rewritten.
            var allChannels = channelIds == null ? analysisProperties.Channels.Select(x => new InputChannel(x, m_converter)).ToList() :
                                                   analysisProperties.Channels.Where(a => channelIds.Contains(a.Id)).Select(x => new InputChannel(x, m_converter)).ToList();

            // No calculation context is available in this path, so null is passed both to list
            // preparation and to parsing.
            var (listLookup, _) = await PrepareLists(dummyResult, properties.Lists, properties.EmbeddedLists.Items, null, cancellationToken)
                                                                        .ConfigureAwait(false);
            var functionProvider = await m_functionProviderSource.FunctionsAsync().ConfigureAwait(false);

            await ParseExpressions(dummyResult, properties, allChannels, listLookup, new Dictionary<string, FormulaDocumentVariable>(), functionProvider, null, cancellationToken).ConfigureAwait(false);


            var duplicates = new HashSet<(string originalChannelId, string newChannelId)>();
            // The string keys are turned into ItemIdentifier keys, and the dictionary is rebuilt
            // on each call to the format function, which means once per parsed channel.
            return new SeriesDuplicationResult(ReplaceSeries(analysisProperties, allChannels, channel => channel.ParsedFormula.Format(identifierPrimaryNameMap.ToDictionary(t => new ItemIdentifier(t.Key), t => t.Value)), 
                                                                                   channel => {
                                                                                       var r = new AnalysisChannelProperties(Manuscript.CreateChannelId());
                                                                                       // Each new id is recorded against its source
                                                                                       // channel, so callers can match every duplicate to
                                                                                       // the channel it came from.
                                                                                       duplicates.Add((channel.AnalysisChannelProperties.Id, r.Id));
                                                                                       return r;
                                                                                   }), duplicates);
        }

        /// <summary>
        /// Replaces identifiers both in list definitions and in the selected channels' formulas. It
        /// returns true if either the lists or any channel changed.
        /// </summary>
        public async Task<bool> ReplaceSeries(AnalysisProperties analysisProperties,
                                                        IReadOnlyDictionary<ItemIdentifier, string> identifierPrimaryNameMap,
                                                        IReadOnlyCollection<string> channelIds,
                                                        bool replaceInAllLists,
                                                        bool ignoreRevisions,
                                                        Revision? vintage,
                                                        CancellationToken cancellationToken) {
            var dummyResult = new CalculationResult(analysisProperties.Id, new GlobalCalculationState());
            dummyResult.MakeReadWrite();
            dummyResult.InitiateForNewData(analysisProperties, new Dictionary<string, DocumentVariable>());

            var properties = new SeriesListProperties();
            analysisProperties.LoadRecord(properties, m_converter);
            
            var allChannels = channelIds == null ? analysisProperties.Channels.Select(x => new InputChannel(x, m_converter)).ToList() :
                                                   analysisProperties.Channels.Where(a => channelIds.Contains(a.Id)).Select(x => new InputChannel(x, m_converter)).ToList();

            var (listLookup, _) = await PrepareLists(dummyResult, properties.Lists, properties.EmbeddedLists.Items, null, cancellationToken).ConfigureAwait(false);
            var functionProvider = await m_functionProviderSource.FunctionsAsync().ConfigureAwait(false);
            
            await ParseExpressions(dummyResult, properties, allChannels, listLookup, new Dictionary<string, FormulaDocumentVariable>(), functionProvider, null, cancellationToken).ConfigureAwait(false);
            // Lists are rewritten before the channel expressions. The call receives the same
            // channel selection, and replaceInAllLists widens its scope.
            var changedLists = ReplaceSeriesInLists(analysisProperties, channelIds, identifierPrimaryNameMap, replaceInAllLists, ignoreRevisions);
            
            // ignoreRevisions and vintage are passed to Format, so the rewritten identifiers
            // follow those revision settings. Because changedLists was already computed, a list
            // change alone makes the result true.
            return ReplaceSeries(analysisProperties, allChannels, channel => channel.ParsedFormula.Format(identifierPrimaryNameMap, ignoreRevisions:ignoreRevisions, vintage:vintage), 
                                                                          channel => channel.AnalysisChannelProperties) | changedLists;
        }
    }
}
