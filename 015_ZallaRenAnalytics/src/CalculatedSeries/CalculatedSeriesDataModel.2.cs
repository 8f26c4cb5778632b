/*
 * Builds and reads the calculated-series layer on top of a manuscript data model. Saving
 * recalculates the manuscript and turns each published channel with a result, in each qualifying
 * analysis, into an ExposedSeries XML entry, recording it in m_info under its channel name.
 * Loading hands the parsed data to the manuscript model and replaces m_info with the loaded name
 * map. Lookups go from a series name through m_info to an analysis id and channel id, then to the
 * current calculation result, and build series or entities that are cached per primary name until
 * the underlying result object changes. Removal edits the manuscript's analysis properties and
 * drops the name from m_info.
 */
using System.Xml.Linq;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.MyCalculatedSeries;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.CalculatedSeries
{
    public partial class CalculatedSeriesDataModel : ICalculatedSeriesDataModel
    {
        /// <summary>
        /// Gets the XML namespace for calculated series.
        /// </summary>
        public static readonly XNamespace CalculatedSeriesXmlNamespace = (XNamespace)"http://schemas.vendor.example/2013/calculatedseries";
        /// <summary>
        /// Attribute names in the xmlns namespace, used to declare the cs and s prefixes on the
        /// saved root element.
        /// </summary>
        private static readonly XName CsNamespace = XNamespace.Xmlns + "cs";
        private static readonly XName SNamespace = XNamespace.Xmlns + "s";
        /// <summary>
        /// Element names inside each ExposedSeries entry; MetaName lives in the series namespace
        /// and the rest in the calculated-series namespace, and the loader reads the same names.
        /// </summary>
        private static readonly XName MetaName = SeriesSerializer.SeriesNamespace + "meta";
        private static readonly XName ExposedSeriesListName = CalculatedSeriesXmlNamespace + "ExposedSeriesList";
        private static readonly XName ExposedSeriesName = CalculatedSeriesXmlNamespace + "ExposedSeries";
        private static readonly XName AnalysisIdName = CalculatedSeriesXmlNamespace + "AnalysisId";
        private static readonly XName ChannelIdName = CalculatedSeriesXmlNamespace + "ChannelId";
        private static readonly XName PrimName = CalculatedSeriesXmlNamespace + "PrimName";

        private readonly IMetaAttributeSerializer m_metaAttributeSerializer;

        /// <summary>
        /// Maps a series name to where its result lives and its stored entity; filled by
        /// LoadFromData and SaveToXmlDocument and shrunk by RemoveSeries.
        /// </summary>
        private readonly Dictionary<string, CalculatedSeriesInfo> m_info = [];
        /// <summary>
        /// Per primary name: the result's Series object a value was built from, plus the built
        /// Series, so GetValue can reuse it while that object is unchanged.
        /// </summary>
        private readonly Dictionary<string, (Series, Series)> m_seriesCache = [];
        /// <summary>
        /// Per primary name: the result's MetaAttributes object an entity was built from, plus the
        /// built entity.
        /// </summary>
        private readonly Dictionary<string, (MetaAttributeCollection, IEntity)> m_entityCache = [];
        /// <summary>
        /// Last data passed to LoadFromData, compared by reference in IsManuscriptLoadDataEqual.
        /// </summary>
        private ManuscriptLoadData? m_sourceData;

        /// <summary>
        /// A fresh GUID string per instance, not derived from the document contents.
        /// </summary>
        public string Id { get; } = Guid.NewGuid().ToString();

        public DateTime LastAnnouncedCutOff { get; set; } = DateTime.MinValue;

        public CalculatedSeriesDataModel(ManuscriptDataModel manuscriptDataModel, IMetaAttributeSerializer metaAttributeSerializer)
        {
            ManuscriptDataModel = manuscriptDataModel;
            m_metaAttributeSerializer = metaAttributeSerializer;
        }

        public string? DocumentName { get; private set; }

        public bool HasAnyCalculatedSeriesInManuscriptProperties()
        {
            // Only the first analysis with the row calculated-series capability is inspected;
            // Guid.Empty means there is none.
            var analysisId = ManuscriptDataModel.FindFirstCapableAnalysis(AnalysisDataCapabilities.RowCalculatedSeries);
            if (analysisId == Guid.Empty)
            {
                return false;
            }
            var info = ManuscriptDataModel.GetAnalysisProperties(analysisId);
            if (info == null)
            {
                return false;
            }
            // True when any channel of that analysis has IsPublished set; a channel without the
            // property counts as false.
            return info.Channels.Any(p => p.GetProperty("IsPublished", false, ManuscriptDataModel.Converter));
        }

        /// <summary>
        /// Prefixed names of series first seen by the latest successful SaveToXmlDocument; null
        /// until one completes.
        /// </summary>
        public IEnumerable<string> SeriesAddedWhenLastSaved { get; private set; }

        public async Task<XDocument> SaveToXmlDocument(string seriesPrefix)
        {
            // The first calculation supplies the result from which the document frequency is set,
            // and saving fails if the frequency cannot be determined.
            await ManuscriptDataModel.CalculateAsync(new(CachePreference.DownloadIfOlder)).ConfigureAwait(false);
            if (!ManuscriptDataModel.SetFrequencyFromCalculationResult())
            {
                throw new InvalidOperationException("The document frequency must be known for calculated series");
            }

            // We have to recalculate here again, since afterwards the series renaming might discard the calculation results if it changed.
            await ManuscriptDataModel.CalculateAsync(new(CachePreference.DownloadIfOlder)).ConfigureAwait(false);
            var xml = new XElement(CalculatedSeriesXmlNamespace + "CalculatedSeries");
            xml.Add(new XAttribute(CsNamespace, CalculatedSeriesXmlNamespace));
            xml.Add(new XAttribute(SNamespace, SeriesSerializer.SeriesNamespace));
            var exposedList = new XElement(ExposedSeriesListName);

            // Get the currently valid manuscript properties tree to be able to map analyses
            // to their parent analyses, which carries the calculation result
            var tree = ManuscriptDataModel.GetAnalysisPropertiesTreeSnapshot();
            // All capable analyses are resolved against the same snapshot, so parent branches and
            // properties stay consistent during the loop.
            var analysisIds = ManuscriptDataModel.FindAllCapableAnalyses(AnalysisDataCapabilities.RowCalculatedSeries);
            var calculatedSeriesProperties = analysisIds.Select(tree.GetAnalysisProperties);
            List<string> addedSeries = [];
            bool anySeriesPublished = false;
            bool anyAnalysisEligible = false;
            foreach (var analysis in calculatedSeriesProperties)
            {
                var info = ManuscriptDataModel.GetAnalysisInformation(analysis);
                // Only analyses named MyCalculatedSeries are exported; others with the same
                // capability are skipped.
                if (info == null || info.AnalysisName != "MyCalculatedSeries")
                {
                    continue;
                }

                // Get results from parent analysis branch
                var parent = tree.FindParentAnalysisBranch(analysis.Id);
                // Channel results are read from the parent branch; an analysis without one is not
                // eligible and cannot trigger the no-exposed-series error.
                if (parent == null)
                {
                    continue;
                }
                anyAnalysisEligible = true;
                // An eligible analysis whose parent has no result aborts the whole save.
                var resultFromParent = ManuscriptDataModel.GetCalculationResult(parent.Value) ?? throw new InvalidOperationException("Calculation result missing");
                foreach (var channel in analysis.Channels)
                {
                    var exposedSeries = new XElement(ExposedSeriesName);
                    var settings = new MyCalculatedSeriesChannelProperties();
                    channel.LoadRecord(settings, ManuscriptDataModel.Converter);
                    var result = resultFromParent.TimeSeries.FindChannelCalculationResult(channel.Id);
                    // Unpublished channels and channels without a result are left out of both the
                    // XML and m_info.
                    if (!settings.IsPublished)
                    {
                        continue;
                    }

                    if (result is null)
                    {
                        continue;
                    }
                    // The parent branch id is written, since that is where GetValue later looks up
                    // the result.
                    exposedSeries.Add(new XElement(AnalysisIdName, parent.Value));
                    exposedSeries.Add(new XElement(ChannelIdName, channel.Id));
                    // PrimName is prefix plus channel name; for example a prefix "a:b:c:d:" and
                    // channel "GDP" give "a:b:c:d:GDP", which the loader splits into five parts
                    // and keys as "GDP".
                    exposedSeries.Add(new XElement(PrimName, seriesPrefix + settings.ChannelName));
                    // Frequency comes from the result series; when the series or its Frequency
                    // attribute is missing it falls back to Annual.
                    var metaAttributes = new MetaAttributeCollection
                    {
                        { "EntityType", "TimeSeries" },
                        { "IHSeriesType", "calculated" },
                        { "Description", settings.SeriesDescription },
                        { "Region", settings.Region },
                        { "IHCategory", settings.Category },
                        { "Frequency", result.Series?.MetaAttributes.GetFirstValue<string>("Frequency") ?? "Annual" },
                    };

                    // Optional attributes are added only when non-empty, so blanks never reach the
                    // saved meta block.
                    if (!string.IsNullOrEmpty(settings.Class))
                    {
                        metaAttributes.Add("Class", settings.Class);
                    }
                    if (!string.IsNullOrEmpty(settings.Unit))
                    {
                        metaAttributes.Add("Unit", settings.Unit);
                    }
                    // The comment is trimmed first, so a whitespace-only comment is omitted.
                    var comment = settings.Comment.Trim();
                    if (!string.IsNullOrEmpty(comment))
                    {
                        metaAttributes.Add("IHInfo", comment);
                    }
                    if (!string.IsNullOrEmpty(settings.Currency))
                    {
                        metaAttributes.Add("Currency", settings.Currency);
                    }

                    m_metaAttributeSerializer.SaveToXml(metaAttributes, exposedSeries, SeriesSerializer.SeriesNamespace);
                    exposedList.Add(exposedSeries);
                    anySeriesPublished = true;
                    // Checked before m_info is updated below, so a name is listed only if it was
                    // not already known; a second channel with the same name in the same save is
                    // not listed twice.
                    if (!m_info.ContainsKey(settings.ChannelName))
                    {
                        addedSeries.Add(seriesPrefix + settings.ChannelName);
                    }

                    // Overwrites any entry with this channel name; the stored entity carries an
                    // immutable form of the meta attributes just written.
                    m_info[settings.ChannelName] = new CalculatedSeriesInfo(parent.Value, result.Id, new BasicEntity(seriesPrefix + settings.ChannelName, "TimeSeries", metaAttributes.MakeImmutable()));
                }
            }

            // This check runs after all analyses, so it throws only when eligible analyses
            // exist and none of them published a channel.
            if (anyAnalysisEligible && !anySeriesPublished)
            {
                throw new InvalidOperationException("There were no exposed series in the document");
            }

            // Assigned only after the check above passes, so a save that throws leaves the
            // previous list in place, while m_info already holds this attempt's entries.
            SeriesAddedWhenLastSaved = addedSeries;

            xml.Add(exposedList);
            // The manuscript's own XML follows the exposed list inside the same root.
            xml.Add(ManuscriptDataModel.SaveToXmlElement());
            xml.RemoveRedundantNamespaces();
            return new XDocument(xml);
        }

        public void LoadFromData(ManuscriptLoadData data, string documentName)
        {
            // The manuscript model loads first, then m_info is replaced wholesale by the loaded
            // map, discarding entries recorded by earlier saves.
            DocumentName = documentName;
            m_sourceData = data;
            ManuscriptDataModel.LoadFromData(data);
            m_info.Clear();
            m_info.AddRange(data.Info);
        }

        public bool IsManuscriptLoadDataEqual(ManuscriptLoadData data)
        {
            if (m_sourceData == null)
            {
                return false;
            }

            // Reference comparison: a separate load data object with equal contents gives false,
            // as does calling this before anything was loaded.
            return ReferenceEquals(m_sourceData, data);
        }

        public Task WaitForCalculations(CalculationContext calculationContext)
        {
            // Forwards the context to the manuscript calculation, whose results GetValue reads.
            return ManuscriptDataModel.CalculateAsync(calculationContext);
        }

        public (Series? Series, string? Error) GetCalculatedSeries(string name)
        {
            // Cache validity is tied to the result's Series object, so a new Series after
            // recalculation rebuilds the value; the built series uses the stored name for both
            // names, the result's observations and calendar, and the merged meta attributes.
            return GetValue(name, (r, n, m) => new Series(n, n, r.Series.Observations, r.Series.Calendar, m), m_seriesCache, r => r.Series);
        }

        public (IEntity? Entity, string? Error) GetEntity(string name)
        {
            // Cache validity is tied to the result's MetaAttributes object; the entity gets the
            // stored name, type TimeSeries and the merged meta attributes.
            return GetValue(name, (r, n, m) => new BasicEntity(n, "TimeSeries", m), m_entityCache, r => r.MetaAttributes);
        }

        /// <summary>
        /// Returns the entity recorded at save or load time without consulting the calculation,
        /// unlike GetEntity.
        /// </summary>
        public IEntity? GetStoredEntity(string name)
        {
            if (!m_info.TryGetValue(name, out var info))
            {
                return null;
            }
            return info.Entity;
        }

        public Guid? GetAnalysisId(string name)
        {
            if (!m_info.TryGetValue(name, out var info))
            {
                return null;
            }
            return info.AnalysisId;
        }

        /// <summary>
        /// Resolves a name to its channel result and returns either a value or an error text, never
        /// both. An unknown name, a missing analysis result, a missing channel result, or a result
        /// with neither meta attributes nor error all give "Not found"; a channel error message is
        /// passed through unchanged.
        /// </summary>
        private (TValue? Value, string? Error) GetValue<TValue, TResult>(string name, Func<ReadOnlyChannelCalculationResult, string, MetaAttributeCollection, TValue> func, IDictionary<string, (TResult metaAttributes, TValue)> cache, Func<ReadOnlyChannelCalculationResult, TResult> resultFunc)
            where TValue : class
        {
            if (!m_info.TryGetValue(name, out var info))
            {
                return (null, "Not found");
            }
            var calculationResult = ManuscriptDataModel.GetCalculationResult(info.AnalysisId);
            if (calculationResult == null)
            {
                return (null, "Not found");
            }
            var lightCalculationResult = calculationResult.TimeSeries.FindChannelCalculationResult(info.ChannelId);
            if (lightCalculationResult == null || (lightCalculationResult.MetaAttributes == null && lightCalculationResult.ErrorMessage == null))
            {
                return (null, "Not found");
            }
            if (lightCalculationResult.ErrorMessage != null)
            {
                return (null, lightCalculationResult.ErrorMessage);
            }
            // The key is the stored primary name, so repeated lookups of one series share a single
            // entry in each cache.
            var nameForCache = info.Entity.PrimaryName;
            var cached = resultFunc(lightCalculationResult);
            TValue value;
            // Locking the dictionary makes check, build and store one step per cache for
            // concurrent callers.
            lock (cache)
            {
                // A hit needs the same object reference, not equal contents; after a recalculation
                // a fresh Series object misses even if its data match.
                if (cache.TryGetValue(nameForCache, out var cachedData) && ReferenceEquals(cachedData.metaAttributes, cached))
                {
                    return (cachedData.Item2, null);
                }

                // Starts from the stored entity's meta attributes and overlays only the three
                // revision attributes from the live result, so the remaining stored attributes are
                // what callers see.
                MetaAttributeCollection metaAttributes = new MetaAttributeCollection(info.Entity.MetaAttributes, false);
                foreach (string metaAttributeName in new[] { "RevisionSeriesType", "RevisionTimeStamp", "RevisionSeriesNth" })
                {
                    if (lightCalculationResult.MetaAttributes.TryGetValues(metaAttributeName, out List<object>? values))
                    {
                        metaAttributes.SetValue(metaAttributeName, values);
                    }
                }

                // Made read-only before it is passed to func and kept in the cache, so the cached
                // value's attributes cannot be changed through it.
                metaAttributes.MakeReadOnly();
                value = func(lightCalculationResult, nameForCache, metaAttributes);
                cache[nameForCache] = (cached, value);
            }

            return (value, null);
        }

        public void RemoveSeries(string name)
        {
            // An unknown name throws before any analysis is touched.
            if (!m_info.ContainsKey(name))
            {
                throw new InvalidOperationException("The series " + name + " does not exist in the document");
            }
            // The id list is copied because removing an analysis inside the loop changes the
            // manuscript's analyses.
            foreach (var analysisGuid in ManuscriptDataModel.FindAllCapableAnalyses(AnalysisDataCapabilities.RowCalculatedSeries).ToList())
            {
                var analysis = ManuscriptDataModel.GetAnalysisProperties(analysisGuid);
                var info = ManuscriptDataModel.GetAnalysisInformation(analysis);
                if (info == null || info.AnalysisName != "MyCalculatedSeries")
                {
                    continue;
                }

                bool removed = false;
                // Copied for the same reason: channels are removed while iterating.
                foreach (var channel in analysis.Channels.ToList())
                {
                    var calculatedSeriesProperties = new MyCalculatedSeriesChannelProperties();
                    channel.LoadRecord(calculatedSeriesProperties, ManuscriptDataModel.Converter);
                    // Every channel with a matching ChannelName is removed, not just the first.
                    if (calculatedSeriesProperties.ChannelName == name)
                    {
                        analysis.RemoveChannelSettings(channel);
                        removed = true;
                    }
                }

                // An analysis left without channels is removed entirely, including one that had
                // none to begin with; otherwise its properties are written back only when a
                // channel was removed.
                if (!analysis.Channels.Any())
                {
                    ManuscriptDataModel.RemoveAnalysis(analysisGuid);
                }
                else if (removed)
                {
                    ManuscriptDataModel.UpdateManuscriptProperties(analysis);
                }
            }

            // The name leaves m_info even when no channel matched it.
            m_info.Remove(name);
        }

        /// <summary>
        /// Distinct analysis ids over all known series; series sharing one analysis collapse to one
        /// id.
        /// </summary>
        internal HashSet<Guid> GetAnalysisIds()
        {
            HashSet<Guid> calculatedSeriesGuids = new HashSet<Guid>();
            foreach (var analysisGuid in m_info.Values.Select(info => info.AnalysisId))
            {
                calculatedSeriesGuids.Add(analysisGuid);
            }

            return calculatedSeriesGuids;
        }

        public int NumberOfSeries
        {
            get { return m_info.Count; }
        }

        public ManuscriptDataModel ManuscriptDataModel { get; }
    }
}
