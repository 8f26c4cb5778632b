/*
 * Builds column titles for the non-blank entities of a data store definition in one of three
 * modes. Custom mode uses configured titles and generates a title where one is missing. Long mode
 * generates a full title per entity. Any other mode asks the title generator for a common title
 * plus one unique title per entity that has metadata. The overload taking metadata first matches
 * each entity to a metadata collection by primary name or alias, initializes it, then builds
 * titles the same way. Generator calls are asynchronous and are blocked on with Result.
 */
namespace Belnetor.Excel.Core.EmbeddedDataStore
{
    using System.Collections.Generic;
    using System.Linq;

    using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
    using ZallaRen.Common.Entities;
    using ZallaRen.Communication.Entity;

    using TitleMode = ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore.TitleMode;

    public class CustomTitleGenerator : ICustomTitleGenerator
    {
        /// <summary>
        /// Entity type passed to every title generator call.
        /// </summary>
        private const string TimeSeriesEntityType = "TimeSeries";
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IDictionaryAttributeCollectionSource m_dictionaryAttributeCollectionSource;

        public CustomTitleGenerator(ITitleGenerator titleGenerator, IDictionaryAttributeCollectionSource dictionaryAttributeCollectionSource)
        {
            m_titleGenerator = titleGenerator;
            this.m_dictionaryAttributeCollectionSource = dictionaryAttributeCollectionSource;
        }

        public ITitleGenerator TitleGenerator => m_titleGenerator;

        public TitleGeneratorResult GetTitles(IDataStoreDefinition definition)
        {
            // Blank entities are dropped here, so the result has one title per non-blank entity,
            // in the same order.
            SeriesCalculationSetting[] validResultList =
                 definition.Entities.Where(a => !a.IsBlank).ToArray();

            int numberOfResults = validResultList.Length;

            IList<string> columnTitles = new List<string>(numberOfResults);

            if (definition.TitleMode == TitleMode.Custom)
            {
                IEnumerable<string> titlesFromConfiguration = validResultList.Select(entity => entity.Title);

                // Tracks the position in validResultList so the fallback can read the matching
                // entity's metadata.
                int index = 0;
                foreach (string title in titlesFromConfiguration)
                {
                    // A null or empty configured title falls back to a title generated from the
                    // entity's metadata.
                    if (string.IsNullOrEmpty(title))
                    {
                        columnTitles.Add(m_titleGenerator.GetTitleForEntity(TimeSeriesEntityType, validResultList[index].Meta).Result);
                    }
                    else
                    {
                        columnTitles.Add(title);
                    }
                    index++;
                }

                // Custom and Long modes return an empty common title.
                return new TitleGeneratorResult(string.Empty, columnTitles);
            }

            if (definition.TitleMode == TitleMode.Long)
            {
                for (int index = 0; index < numberOfResults; index++)
                {
                    SeriesCalculationSetting result = validResultList[index];
                    var label = m_titleGenerator.GetTitleForEntity(TimeSeriesEntityType, result.Meta).Result;
                    string analysisDescription = null;
                    // The description is appended only when the entity asks for it; for example,
                    // label "Price" with AnalysesDescription "Mean" gives "Price [Mean]", while a
                    // null description adds nothing.
                    if (result.IncludeAnalysisDescriptionInTitle)
                    {
                        analysisDescription = GetAnalysisDescription(result.Meta);
                    }

                    columnTitles.Add(label + analysisDescription);
                }
                return new TitleGeneratorResult(string.Empty, columnTitles);
            }

            // Smart Title Mode
            MetaAttributeCollection[] metodaData =
                validResultList.Where(result => result.Meta.Any()).Select(result => result.Meta).ToArray();

            // Only entities with metadata are sent to the generator, which returns one common
            // title and the unique titles.
            TitleGeneratorResult titlesAndAnalyses = m_titleGenerator.GetCommonAndUniqueTitlesForEntities(
                TimeSeriesEntityType,
                metodaData,
                null,
                EmptyTitleTreatment.AvoidButShort).Result;

            // Advances only for entities with metadata, matching the filtered array sent above;
            // for entities A (metadata), B (none) and C (metadata) the titles are U0, empty, U1.
            int uniqueTitleIndex = 0;
            for (int calculationStep = 0; calculationStep < numberOfResults; calculationStep++)
            {
                SeriesCalculationSetting calculationSetting = validResultList[calculationStep];
                if (calculationSetting.Meta.Any())
                {
                    var uniqueTitle = titlesAndAnalyses.UniqueTitles[uniqueTitleIndex];
                    if (calculationSetting.IncludeAnalysisDescriptionInTitle)
                    {
                        uniqueTitle += GetAnalysisDescription(calculationSetting.Meta);
                    }
                    columnTitles.Add(uniqueTitle);
                    uniqueTitleIndex++;
                }
                else
                {
                    columnTitles.Add(string.Empty);
                }
            }

            return new TitleGeneratorResult(titlesAndAnalyses.CommonTitle, columnTitles);
        }

        /// <summary>
        /// Returns " [description]" when AnalysesDescription is present and non-empty; otherwise it
        /// returns the null or empty value, which adds nothing when concatenated.
        /// </summary>
        public static string GetAnalysisDescription(MetaAttributeCollection meta)
        {
            string analysisDescription = null;
            if (meta != null && meta.TryGetFirstValue("AnalysesDescription", out analysisDescription)
                && !string.IsNullOrEmpty(analysisDescription))
            {
                return " [" + analysisDescription + "]";
            }
            return analysisDescription;
        }

        /// <summary>
        /// Copies the metadata so matched collections can be removed without touching the caller's
        /// sequence; each collection goes to at most one entity. Every entity, blank ones too, is
        /// initialized, and unmatched entities get an empty collection.
        /// </summary>
        public TitleGeneratorResult GetTitles(IDataStoreDefinition definition, IEnumerable<MetaAttributeCollection> metadata)
        {
            List<MetaAttributeCollection> attributeCollections = new List<MetaAttributeCollection>(metadata);

            foreach (SeriesCalculationSetting seriesCalculationSetting in definition.Entities)
            {
                MetaAttributeCollection attributeCollection;
                if (TryParseCorrectMetaAttributeCollection(seriesCalculationSetting, attributeCollections, out attributeCollection))
                {
                    seriesCalculationSetting.Initialize(attributeCollection, m_dictionaryAttributeCollectionSource, null);
                    attributeCollections.Remove(attributeCollection);
                }
                else
                {
                    seriesCalculationSetting.Initialize(new MetaAttributeCollection(), m_dictionaryAttributeCollectionSource, null);
                }
            }

            return this.GetTitles(definition);
        }

        /// <summary>
        /// Candidates are checked in order, each first by PrimName and then by its Aliases, using
        /// case-sensitive ordinal string equality; the first match wins.
        /// </summary>
        private static bool TryParseCorrectMetaAttributeCollection(
              SeriesCalculationSetting seriesCalculationSetting,
              IEnumerable<MetaAttributeCollection> attributeCollections,
              out MetaAttributeCollection attributeCollection)
        {
            foreach (MetaAttributeCollection candidate in attributeCollections)
            {
                string primName;
                if (candidate.TryGetFirstValue("PrimName", out primName)
                    && seriesCalculationSetting.PrimaryName == primName)
                {
                    attributeCollection = candidate;
                    return true;
                }

                List<object> aliases;
                if (candidate.TryGetValues("Aliases", out aliases))
                {
                    foreach (object s in aliases)
                    {
                        if (seriesCalculationSetting.PrimaryName == s.ToString())
                        {
                            seriesCalculationSetting.PrimaryName = s.ToString();
                            attributeCollection = candidate;
                            return true;
                        }
                    }
                }
            }

            attributeCollection = null;
            return false;
        }
    }
}
