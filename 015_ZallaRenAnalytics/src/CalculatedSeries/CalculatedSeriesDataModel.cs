/*
 * Writes and reads an XML document of "calculated series", the published channels of
 * MyCalculatedSeries analyses in a ManuscriptDataModel, and serves their values from calculation
 * snapshots. SaveToXmlDocument recalculates the manuscript, writes one ExposedSeries element per
 * published channel followed by the manuscript's own XML, and records each series in m_info.
 * ManuscriptLoadData.LoadFromXml parses such a document into its Info map, which LoadFromData
 * copies into m_info. GetCalculatedSeries and GetEntity look a name up in m_info, find the channel
 * result in a snapshot and cache the built value until the result object changes. RemoveSeries
 * deletes the matching channels from the manuscript and the entry from m_info.
 */
namespace ZallaRen.Analytics.CalculatedSeries
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using ZallaRen.AccountSettings;
    using ZallaRen.Analytics.Analyses;
    using ZallaRen.Analytics.Document;
    using ZallaRen.AnalyticsProperties;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.MyCalculatedSeries;
    using ZallaRen.Common;
    using ZallaRen.Common.Collections;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Extensions;
    using ZallaRen.Common.Logging;
    using ZallaRen.Communication;
    using ZallaRen.Communication.Entity;
    using ZallaRen.DataSeries;

    using XNamespace = System.Xml.Linq.XNamespace;
    using XName = System.Xml.Linq.XName;

    public class CalculatedSeriesDataModel : ICalculatedSeriesDataModel
    {
        /// <summary>
        /// All element names below are built in this namespace; the root element binds it to the
        /// prefix cs, and the series namespace to s.
        /// </summary>
        public static readonly XNamespace CalculatedSeriesXmlNamespace = "http://schemas.example/2013/calculatedseries";
        /// <summary>
        /// XNamespace.Xmlns plus a local name gives the xmlns:cs declaration attribute added to the
        /// root in SaveToXmlDocument.
        /// </summary>
        private static readonly XName CsNamespace = XNamespace.Xmlns + "cs";
        private static readonly XName SNamespace = XNamespace.Xmlns + "s";
        /// <summary>
        /// The meta element is named in the series namespace, not the calculated-series one, and
        /// each ExposedSeries must contain it when loaded.
        /// </summary>
        private static readonly XName MetaName = SeriesSerializer.SeriesNamespace + "meta";
        private static readonly XName ExposedSeriesListName = CalculatedSeriesXmlNamespace + "ExposedSeriesList";
        private static readonly XName ExposedSeriesName = CalculatedSeriesXmlNamespace + "ExposedSeries";
        private static readonly XName AnalysisIdName = CalculatedSeriesXmlNamespace + "AnalysisId";
        private static readonly XName ChannelIdName = CalculatedSeriesXmlNamespace + "ChannelId";
        private static readonly XName PrimName = CalculatedSeriesXmlNamespace + "PrimName";
        private readonly ILogger m_logger;
        /// <summary>
        /// Keyed by the channel name without prefix when saving, and by the fifth name part when
        /// loading; holds the analysis id, channel id and stored entity behind each series.
        /// </summary>
        private readonly Dictionary<string, CalculatedSeriesInfo> m_info = new();
        private readonly IMetaAttributeSerializer m_metaAttributeSerializer;
        /// <summary>
        /// Both caches are keyed by the stored primary name and pair the channel result object that
        /// was used with the value built from it, so a hit needs that same object instance.
        /// </summary>
        private readonly Dictionary<string, (Series Series, Series Source)> m_seriesCache = new();
        private readonly Dictionary<string, (MetaAttributeCollection MetaAttributes, IEntity Entity)> m_entityCache = new();
        /// <summary>
        /// Remembered only so IsManuscriptLoadDataEqual can compare by reference.
        /// </summary>
        private ManuscriptLoadData? m_sourceData;
        public CalculatedSeriesDataModel(ManuscriptDataModel manuscriptDataModel, IMetaAttributeSerializer metaAttributeSerializer, ILogger logger)
        {
            ManuscriptDataModel = manuscriptDataModel;
            m_metaAttributeSerializer = metaAttributeSerializer;
            m_logger = logger;
        }

        /// <summary>
        /// A new GUID per instance, so two models never share an Id even for the same document.
        /// </summary>
        public string Id { get; } = Guid.NewGuid().ToString();

        public string? DocumentName { get; set; }

        /// <summary>
        /// Looks only at the first analysis with the ExposedSeries capability and does not check
        /// its name; true if any of its channels has IsPublished set, read with a default of false.
        /// </summary>
        public bool HasAnyCalculatedSeriesInManuscriptProperties()
        {
            var analysisId = ManuscriptDataModel.FindFirstCapableAnalysis(AnalysisDataCapabilities.ExposedSeries);
            if (analysisId == Guid.Empty)
            {
                return false;
            }

            var manuscriptProperties = ManuscriptDataModel.GetAnalysisProperties(analysisId);
            if (manuscriptProperties is null)
            {
                return false;
            }

            return manuscriptProperties.Channels.Any(p => p.GetProperty("IsPublished", false, ManuscriptDataModel.Converter));
        }

        /// <summary>
        /// Names of the series added when the data model was last saved (via <see cref="SaveToXmlDocument"/>).
        /// </summary>
        public IEnumerable<string>? SeriesAddedWhenLastSaved { get; private set; }

        /// <summary> Recalculate and serialize the calculated series data to an xml document. This will reset
        /// <see cref="SeriesAddedWhenLastSaved"/>.
        /// </summary>
        /// <param name="seriesPrefix">A prefix string added to calculated series names.
        /// Should be set to a string that identifies the data source.
        /// The <see cref="GetCalculatedSeries"/> function should use the same prefix when evaluating any externally requested series.
        /// </param>
        /// <returns>An xml document containing all the calculated series</returns>
        public async Task<System.Xml.Linq.XDocument> SaveToXmlDocument(string seriesPrefix)
        {
            // The same cache preference is used for both calculation passes.
            CachePreference cachePreference = CachePreference.DownloadIfExpired;
            await ManuscriptDataModel.CalculateUntilSettledAsync(new CalculationContext(cachePreference), CancellationToken.None).ConfigureAwait(false);

            // The first pass must settle before the frequency can be taken from its result; if no
            // frequency can be set the save fails before anything is written.
            if (!ManuscriptDataModel.SetFrequencyFromCalculationResult())
            {
                throw new InvalidOperationException("The document frequency must be known for calculated series");
            }

            // Recalculates so that the results read below reflect the frequency just set.
            await ManuscriptDataModel.CalculateUntilSettledAsync(new CalculationContext(cachePreference), CancellationToken.None).ConfigureAwait(false);

            var document = new System.Xml.Linq.XElement(CalculatedSeriesXmlNamespace + "CalculatedSeries");
            document.Add(new System.Xml.Linq.XAttribute(CsNamespace, CalculatedSeriesXmlNamespace));
            document.Add(new System.Xml.Linq.XAttribute(SNamespace, SeriesSerializer.SeriesNamespace));

            var seriesList = new System.Xml.Linq.XElement(ExposedSeriesListName);
            // One snapshot serves the whole loop, so every analysis is read from the same tree
            // state.
            var analysisTreeSnapshot = ManuscriptDataModel.GetAnalysisPropertiesTreeSnapshot();
            var analysisIds = ManuscriptDataModel.FindAllCapableAnalyses(AnalysisDataCapabilities.ExposedSeries);
            var seriesAdded = new List<string>();
            var hadSeries = false;
            var hadCalculatedSeriesAnalysis = false;
            foreach (var analysisProperties in analysisIds.Select(analysisTreeSnapshot.GetAnalysisProperties))
            {
                var analysisInformation = ManuscriptDataModel.GetAnalysisInformation(analysisProperties);
                // A null AnalysisInformation also fails this pattern, so such analyses are skipped
                // like any other non-MyCalculatedSeries analysis.
                if (analysisInformation is not { AnalysisName: "MyCalculatedSeries" })
                {
                    continue;
                }

                // The id written to the XML and kept in m_info is the parent branch id, which is
                // also the key GetValue uses in snapshot.Results.
                var analysisTreeBranch = analysisTreeSnapshot.FindParentAnalysisBranch(analysisProperties.Id);
                if (analysisTreeBranch == null)
                {
                    continue;
                }

                // A missing result for an exposed analysis aborts the whole save rather than
                // skipping it.
                var analysisResult = ManuscriptDataModel.GetCalculationResult(analysisTreeBranch.Value)
                    ?? throw new InvalidOperationException("Calculation result missing");

                foreach (var channel in analysisProperties.Channels)
                {
                    var xSeries = new System.Xml.Linq.XElement(ExposedSeriesName);
                    var channelProperties = new MyCalculatedSeriesChannelProperties();
                    channel.LoadRecord(channelProperties, ManuscriptDataModel.Converter);

                    var channelResult = analysisResult.TimeSeries.FindChannelCalculationResult(channel.Id);
                    // Unpublished channels and channels without a result are left out of the XML
                    // and m_info alike.
                    if (!channelProperties.IsPublished || channelResult == null)
                    {
                        continue;
                    }

                    xSeries.Add(new System.Xml.Linq.XElement(AnalysisIdName, analysisTreeBranch.Value));
                    xSeries.Add(new System.Xml.Linq.XElement(ChannelIdName, channel.Id));
                    // The prefix is prepended here, e.g. prefix "P" and channel "GDP" give "PGDP",
                    // while m_info below is keyed by "GDP" alone.
                    xSeries.Add(new System.Xml.Linq.XElement(PrimName, seriesPrefix + channelProperties.ChannelName));
                    // Frequency falls back to "Annual" when the channel result has no series or
                    // the series has no Frequency attribute.
                    var metaAttributes = new MetaAttributeCollection
                    {
                        { "EntityType", "TimeSeries" },
                        { "IHSeriesType", "calculated" },
                        { "Description", channelProperties.SeriesDescription },
                        { "Region", channelProperties.Region },
                        { "IHCategory", channelProperties.Category },
                        { "Frequency", channelResult.Series?.MetaAttributes.GetFirstValue<string>("Frequency") ?? "Annual" },
                    };

                    // Optional attributes are added only when non-empty.
                    if (!string.IsNullOrEmpty(channelProperties.Class))
                    {
                        metaAttributes.Add("Class", channelProperties.Class);
                    }

                    if (!string.IsNullOrEmpty(channelProperties.Unit))
                    {
                        metaAttributes.Add("Unit", channelProperties.Unit);
                    }

                    // The comment is trimmed first, so a comment of only whitespace is not
                    // written.
                    var comment = channelProperties.Comment.Trim();
                    if (!string.IsNullOrEmpty(comment))
                    {
                        metaAttributes.Add("IHInfo", comment);
                    }

                    if (!string.IsNullOrEmpty(channelProperties.Currency))
                    {
                        metaAttributes.Add("Currency", channelProperties.Currency);
                    }

                    m_metaAttributeSerializer.SaveToXml(metaAttributes, xSeries, SeriesSerializer.SeriesNamespace, false, false);
                    seriesList.Add(xSeries);
                    hadSeries = true;
                    // Only names not already in m_info count as added; m_info is never cleared
                    // during a save, so entries from an earlier load or save stay even if their
                    // channel is no longer published.
                    if (!m_info.ContainsKey(channelProperties.ChannelName))
                    {
                        seriesAdded.Add(seriesPrefix + channelProperties.ChannelName);
                    }

                    // An existing entry is overwritten, so a re-saved series gets the current
                    // branch id, channel id and attributes.
                    m_info[channelProperties.ChannelName] =
                        new CalculatedSeriesInfo(analysisTreeBranch.Value, channelResult.Id, new BasicEntity(seriesPrefix + channelProperties.ChannelName, "TimeSeries", metaAttributes.MakeImmutable()));
                }

                // Set even when the analysis had no published channel, which is what lets the
                // check below tell the two empty cases apart.
                hadCalculatedSeriesAnalysis = true;
            }

            // Fires only when MyCalculatedSeries analyses were examined and none of them exposed
            // a series. If there are no MyCalculatedSeries analyses at all, no
            // exception is thrown and an empty list is written.
            if (hadCalculatedSeriesAnalysis && !hadSeries)
            {
                throw new InvalidOperationException("There were no exposed series in the document");
            }

            // Updated only when the save gets this far; an exception above keeps the previous
            // value.
            SeriesAddedWhenLastSaved = seriesAdded;
            document.Add(seriesList);
            // The manuscript XML goes on the same root after the list; LoadFromXml passes that
            // whole root to the base loader.
            document.Add(ManuscriptDataModel.SaveToXmlElement());
            document.RemoveRedundantNamespaces();
            return new System.Xml.Linq.XDocument(document);
        }

        /// <summary>
        /// m_info is replaced wholesale by the loaded entries; the caches are not cleared but miss
        /// when result objects differ.
        /// </summary>
        public void LoadFromData(ManuscriptLoadData data, string documentName)
        {
            DocumentName = documentName;
            m_sourceData = data;
            ManuscriptDataModel.LoadFromData(data);
            m_info.Clear();
            m_info.AddRange(data.Info);
        }

        /// <summary>
        /// Reference equality only: a separately parsed copy of the same document counts as
        /// different, and false is returned before any load.
        /// </summary>
        public bool IsManuscriptLoadDataEqual(ManuscriptLoadData data)
        {
            if (m_sourceData is null)
            {
                return false;
            }
            return ReferenceEquals(m_sourceData, data);
        }
        /// <summary>
        /// Runs a single CalculateAsync pass, unlike the settle loop used when saving.
        /// </summary>
        public Task WaitForCalculations(CalculationContext calculationContext)
        {
            return ManuscriptDataModel.CalculateAsync(calculationContext, CancellationToken.None);
        }

        /// <summary>
        /// The series takes its observations and calendar from the channel result, and the stored
        /// primary name as both of its names; the cache entry stays valid while r.Series is the
        /// same object.
        /// </summary>
        public (Series? Series, string? UserFriendlyErrorMessage) GetCalculatedSeries(string name, CalculationResultSnapshot snapshot)
        {
            return GetValue(name, (ReadOnlyChannelCalculationResult r, string n, MetaAttributeCollection m) => new Series(n, n, r.Series!.Observations, r.Series.Calendar, m), m_seriesCache, (ReadOnlyChannelCalculationResult r) => r.Series, snapshot);
        }

        /// <summary>
        /// Cached against the channel result's MetaAttributes object, so a new attribute collection
        /// rebuilds the entity.
        /// </summary>
        public (IEntity? Entity, string? UserFriendlyErrorMessage) GetEntity(string name, CalculationResultSnapshot snapshot)
        {
            return GetValue(name, (ReadOnlyChannelCalculationResult r, string n, MetaAttributeCollection m) => (IEntity)new BasicEntity(n, "TimeSeries", m), m_entityCache, (ReadOnlyChannelCalculationResult r) => r.MetaAttributes, snapshot);
        }

        /// <summary>
        /// Gets the entity as stored in the data model. This entity is assumed to have been saved to a kdb, and thus have a look-up ID.
        /// </summary>
        /// <param name="name">Series name to get</param>
        /// <returns>The entity as stored if the series exists, otherwise null</returns>
        public IEntity? GetStoredEntity(string name)
        {
            // The lookup name is the m_info key, not the prefixed primary name.
            return m_info.TryGetValue(name, out var item) ? item.Entity : null;
        }

        /// <summary>
        /// Gets the id of the analysis from which the series came.
        /// </summary>
        /// <param name="name">Name of the series</param>
        /// <returns>The analysis id, or null if the series is not known</returns>
        public Guid? GetAnalysisId(string name)
        {
            return m_info.TryGetValue(name, out var item) ? item.AnalysisId : null;
        }

        /// <summary>
        /// Lookup order: m_info entry, analysis result in the snapshot, channel result; any gap, or
        /// a channel with neither attributes nor error, gives "Not found", and a channel error
        /// message is passed through as is.
        /// </summary>
        private (TValue? Value, string? UserFriendlyErrorMessage) GetValue<TValue, TResult>(string name, Func<ReadOnlyChannelCalculationResult, string, MetaAttributeCollection, TValue> func, IDictionary<string, (TResult Result, TValue Value)> cache, Func<ReadOnlyChannelCalculationResult, TResult?> resultFunc, CalculationResultSnapshot snapshot) where TValue : class
        {
            if (!m_info.TryGetValue(name, out var info))
            {
                return (null, "Not found");
            }

            var calculatedSeriesCalculationResult = snapshot.Results.GetValueOrDefault(info.AnalysisId);
            if (calculatedSeriesCalculationResult is null)
            {
                return (null, "Not found");
            }

            var channelCalculationResult = calculatedSeriesCalculationResult.TimeSeries.FindChannelCalculationResult(info.ChannelId);
            if (channelCalculationResult == null || (channelCalculationResult.MetaAttributes == null && channelCalculationResult.ErrorMessage == null))
            {
                return (null, "Not found");
            }

            if (channelCalculationResult.ErrorMessage is not null)
            {
                return (null, channelCalculationResult.ErrorMessage);
            }

            var seriesName = info.Entity.PrimaryName;
            // A null from resultFunc means the channel exists but has nothing to build from yet;
            // this is logged and reported rather than cached.
            var result = resultFunc(channelCalculationResult);
            if (result is null)
            {
                m_logger.LogWarning($"Calculation result not ready for series '{seriesName}' (analysis '{info.AnalysisId}', channel '{info.ChannelId}') in document '{DocumentName}'.");
                return (null, "Calculation result not ready");
            }

            TValue value;
            // The lock is on the cache dictionary itself, so series and entity lookups do not
            // block each other.
            lock (cache)
            {
                (TResult, TValue) pair;
                if (cache.TryGetValue(seriesName, out pair) && ReferenceEquals(pair.Item1, result))
                {
                    return (pair.Item2, null);
                }

                // Starts from the attributes stored at save or load time; only the three revision
                // attributes listed next are copied from the current channel result, and all its
                // other attributes are ignored.
                var metaAttributes = new MetaAttributeCollection(info.Entity.MetaAttributes, false);
                string[] allowedMetaAttributes = { "RevisionSeriesType", "RevisionTimeStamp", "RevisionSeriesNth" };
                foreach (var metaAttribute in allowedMetaAttributes)
                {
                    if (channelCalculationResult.MetaAttributes.TryGetValues(metaAttribute, out var values))
                    {
                        metaAttributes.SetValue(metaAttribute, values);
                    }
                }

                // Made read-only before the value is cached, since later callers receive the same
                // instance.
                metaAttributes.MakeReadOnly();
                value = func(channelCalculationResult, seriesName!, metaAttributes);
                cache[seriesName] = (result, value);
            }

            return (value, null);
        }

        /// <summary>
        /// Throws for unknown names; otherwise removes every MyCalculatedSeries channel whose
        /// ChannelName equals the name, in every analysis, not only the one recorded in m_info.
        /// </summary>
        public void RemoveSeries(string name)
        {
            if (!m_info.ContainsKey(name))
            {
                throw new InvalidOperationException("The series " + name + " does not exist in the document");
            }

            var analysisIds = ManuscriptDataModel.FindAllCapableAnalyses(AnalysisDataCapabilities.ExposedSeries).ToList();
            foreach (var analysisId in analysisIds)
            {
                var analysisProperties = ManuscriptDataModel.GetAnalysisProperties(analysisId);
                var analysisInformation = ManuscriptDataModel.GetAnalysisInformation(analysisProperties);
                if (analysisInformation is not { AnalysisName: "MyCalculatedSeries" })
                {
                    continue;
                }

                var updatePropertiesRequired = false;
                // Enumerates a copy because RemoveChannelSettings changes the Channels collection
                // during the loop.
                foreach (var analysisChannelProperties in analysisProperties.Channels.ToList())
                {
                    var myCalculatedSeriesChannelProperties = new MyCalculatedSeriesChannelProperties();
                    analysisChannelProperties.LoadRecord(myCalculatedSeriesChannelProperties, ManuscriptDataModel.Converter);
                    if (myCalculatedSeriesChannelProperties.ChannelName == name)
                    {
                        analysisProperties.RemoveChannelSettings(analysisChannelProperties);
                        updatePropertiesRequired = true;
                    }
                }

                // An analysis left with no channels is removed outright, including one that had
                // none before this call; otherwise its properties are written back only if a
                // channel was removed.
                if (!analysisProperties.Channels.Any())
                {
                    ManuscriptDataModel.RemoveAnalysis(analysisId);
                }
                else if (updatePropertiesRequired)
                {
                    ManuscriptDataModel.UpdateManuscriptProperties(analysisProperties);
                }
            }

            // The caches are not touched; their entries are unreachable once the m_info key is
            // gone.
            m_info.Remove(name);
        }

        /// <summary>
        /// Distinct analysis ids across all known series, duplicates collapsed by the set.
        /// </summary>
        internal HashSet<Guid> GetAnalysisIds()
        {
            var ids = new HashSet<Guid>();
            foreach (var id in m_info.Values.Select(info => info.AnalysisId))
            {
                ids.Add(id);
            }

            return ids;
        }

        public int NumberOfSeries => m_info.Count;

        public sealed record CalculatedSeriesInfo(Guid AnalysisId, string ChannelId, IEntity Entity);

        public ManuscriptDataModel ManuscriptDataModel { get; }

        public sealed class ManuscriptLoadData : ManuscriptDataModel.ManuscriptLoadData
        {
            private readonly ILogger m_logger;
            private readonly IMetaAttributeSerializer m_metaAttributeSerializer;

            /// <summary>
            /// Keyed by the fifth part of each primary name; filled by LoadFromXml and copied into
            /// the data model by LoadFromData.
            /// </summary>
            public Dictionary<string, CalculatedSeriesInfo> Info { get; } = new();

            public ManuscriptLoadData(IApplicationInformation applicationInformation, IAccountRoleSource accountRoleSource, IDocumentStringStore? documentStringStore, ILogger logger, IMetaAttributeSerializer metaAttributeSerializer)
                : base(applicationInformation, accountRoleSource, documentStringStore)
            {
                m_logger = logger;
                m_metaAttributeSerializer = metaAttributeSerializer;
            }

            /// <summary>
            /// The root must be the CalculatedSeries element; base loading runs on the same root
            /// before the ExposedSeries list is read.
            /// </summary>
            public override void LoadFromXml(System.Xml.Linq.XElement document)
            {
                var root = document;
                if (root.Name != CalculatedSeriesXmlNamespace + "CalculatedSeries")
                {
                    throw new ElementNotFoundException(string.Format(CultureInfo.InvariantCulture, "The element {0} could not be found. ", CalculatedSeriesXmlNamespace + "CalculatedSeries"));
                }

                base.LoadFromXml(root);
                foreach (var item in root.ElementOrThrow(ExposedSeriesListName).Elements(ExposedSeriesName))
                {
                    // AnalysisId, ChannelId and meta are required in each entry and ElementOrThrow
                    // throws when one is missing; the Guid cast throws if the text is not a GUID.
                    var analysisId = (Guid)item.ElementOrThrow(AnalysisIdName);
                    var channelId = (string)item.ElementOrThrow(ChannelIdName);
                    var metaElement = item.ElementOrThrow(MetaName);
                    // Database is seeded before the stored attributes are loaded into the same
                    // collection.
                    var metaAttributes = new MetaAttributeCollection { { "Database", "Calculated in-house" } };
                    m_metaAttributeSerializer.LoadFromXml(metaAttributes, metaElement, false, SeriesSerializer.SeriesNamespace);
                    // A PrimName in the meta attributes takes precedence; the PrimName element is
                    // only the fallback and is copied into the attributes.
                    if (!metaAttributes.TryGetFirstValue<string>("PrimName", out var primName))
                    {
                        primName = (string?)item.Element(PrimName);
                        metaAttributes.Add("PrimName", primName);
                    }

                    if (!metaAttributes.TryGetFirstValue<string>("EntityType", out _))
                    {
                        // These entities are calculated time series and we just generate load errors for them if we don't add EntityType to them here.
                        metaAttributes.Add("EntityType", "TimeSeries");
                    }

                    // Checked after EntityType is added, so a missing name still stops the whole
                    // load with an exception.
                    if (primName == null)
                    {
                        throw new InvalidOperationException("No primary name found for calculated series.");
                    }

                    metaAttributes.MakeReadOnly();
                    // Only names that split into exactly five parts are kept, keyed by the last
                    // part, e.g. parts p0 to p4 give the key p4; other names are logged and
                    // skipped without failing the load.
                    var primNameParts = primName.Split(StringConstants.ColonSeparator);
                    if (primNameParts.Length != 5)
                    {
                        m_logger.LogWarning($"Found calculated series ID that does not contain 4 parts: '{primName}' Ignored.");
                    }
                    else
                    {
                        Info[primNameParts[4]] = new CalculatedSeriesInfo(analysisId, channelId, new BasicEntity(primName, "TimeSeries", metaAttributes));
                    }
                }
            }
        }
    }
}
