/*
 * Supplies lists of attribute values for a dictionary attribute definition, narrowed and ordered
 * by a curated in-house list when one is available. Each public entry point uses LoadData to
 * resolve the definition from the shared attribute collection. LoadData then downloads and parses
 * an XML config into a case-insensitive map from definition id to value strings. GetValues turns
 * those strings into the definition's value objects in curated order, skipping any the definition
 * does not know. When the curated list has no entry for the definition, callers fall back to the
 * definition's full value list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient.Modules.ExcelProvider;

namespace ZallaRen.WpfClient.Communication
{
    public sealed class CuratedAttributeValueProvider : ICuratedAttributeValueProvider
    {
        private static readonly XNamespace XmlNamespace = "http://schemas.vendor.example/2009/configuration/inhousevaluelist";
        private const string InhouseValueListConfigFile = "/client/config/InhouseValueList.xml";
        private readonly IErrorSink m_errorSink;
        private readonly ILogger m_logger;
        private readonly IFileLoader m_fileLoader;
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;

        /// <summary>
        /// Maps a definition id to its curated value strings, with ids compared case-insensitively,
        /// so "Color" and "COLOR" find the same entry. It is filled only through LoadFromXml, and
        /// saving it is not supported.
        /// </summary>
        private sealed class SortedValuesDictionary : Dictionary<string, List<string>>, IXmlLoadSave
        {
            private readonly ILogger m_logger;
            public SortedValuesDictionary(ILogger logger) : base(StringComparer.OrdinalIgnoreCase)
            {
                m_logger = logger;
            }
            /// <summary>
            /// Reads each AttributeDefinition child, and an element without an Id is logged and
            /// skipped. A repeated Id makes Add throw, since keys must be unique. A value element
            /// without a Value attribute adds a null string, and values are kept in document order.
            /// </summary>
            public void LoadFromXml(XElement document)
            {
                foreach (var element in document.Elements(XmlNamespace + "AttributeDefinition"))
                {
                    string definitionId = (string)element.Attribute(XmlNamespace + "Id");
                    if (definitionId == null)
                    {
                        m_logger.LogWarning("Required attribute Id missing on AttributeDefinition element in config file /client/config/InhouseValueList.xml.");
                        continue;
                    }

                    var defValues = new List<string>();
                    foreach (XElement v in element.Elements(XmlNamespace + "AttributeValue"))
                    {
                        defValues.Add((string)v.Attribute(XmlNamespace + "Value"));
                    }

                    Add(definitionId, defValues);
                }
            }

            public void SaveToXml(XElement document)
            {
                throw new NotSupportedException();
            }
        }
        
        public CuratedAttributeValueProvider(IDictionaryAttributeCollectionSource attributeCollectionSource, IFileLoader fileLoader, IErrorSink errorSink, ILogger logger)
        {
            m_attributeCollectionSource = attributeCollectionSource;
            m_fileLoader = fileLoader;
            m_errorSink = errorSink;
            m_logger = logger;
        }

        /// <summary>
        /// Builds view models for a picker. With includeDefault, a "Not specified" entry with a
        /// null value comes first, even when the definition is unknown and nothing else follows.
        /// With includeAll, the curated list is ignored and every value is sorted by description.
        /// Otherwise, a curated entry keeps its own order, and when there is no entry the result
        /// falls back to the description-sorted full list.
        /// </summary>
        public async Task<IReadOnlyList<AttributeValueViewModel>> GetSortedValues(string definitionId, bool includeDefault, bool includeAll)
        {
            List<string> values;

            var results = new List<AttributeValueViewModel>();

            if (includeDefault)
            {
                results.Add(new AttributeValueViewModel("Not specified", null));
            }

            IEnumerable<DictionaryAttributeValue> definitionValues;
            if (includeAll)
            {
                var collection = await m_attributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);
                if (!(collection.TryGetValue(definitionId, out DictionaryAttributeDefinition definition)))
                {
                    return results;
                }

                definitionValues = definition.GetValueList().OrderBy(a => a.Description);
            }
            else
            {
                (DictionaryAttributeDefinition definition, SortedValuesDictionary inHouseValueList) = await LoadData(definitionId).ConfigureAwait(false);

                if (definition == null)
                {
                    return results;
                }

                // The null-conditional covers a failed download, because a null list compares
                // unequal to true and takes the fallback branch.
                if (inHouseValueList?.TryGetValue(definition.Id, out values) == true)
                {
                    definitionValues = await GetValues(definition, values).ConfigureAwait(false);
                }
                else
                {
                    definitionValues = definition.GetValueList().OrderBy(a => a.Description);
                }
            }

            results.AddRange(definitionValues.Select(v => new AttributeValueViewModel(v.Description, v.Value)));
            return results;
        }

        /// <summary>
        /// Returns true only when the value appears in the curated entry and the definition also
        /// resolves it. Membership uses object equality against the stored strings, so a non-string
        /// value, or a string that differs in case, does not match.
        /// </summary>
        async Task<bool> ICuratedAttributeValueProvider.ContainsAttributeValue(string definitionId, object attributeValue)
        {
            ArgumentNullExceptionEx.ThrowIfNull(definitionId, nameof(definitionId));
            ArgumentNullExceptionEx.ThrowIfNull(attributeValue, nameof(attributeValue));

            (DictionaryAttributeDefinition definition, SortedValuesDictionary inHouseValueList) = await LoadData(definitionId).ConfigureAwait(false);
            if (definition == null || inHouseValueList == null || 
                !inHouseValueList.TryGetValue(definitionId, out List<string> valueList) ||
                !((IEnumerable<object>)valueList).Contains(attributeValue)) 
            {
                return false;
            }

            if (await definition.TryGetValue(attributeValue).ConfigureAwait(false) == null)
            {                
                m_logger.LogWarning($"Requested attribute value '{attributeValue}' was not found in ValueList of AttributeDefinition with id '{definition.Id}'");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null when the definition is unknown or no curated list was loaded. Returns the
        /// full, unsorted value list when the curated list has no entry for this id.
        /// </summary>
        async Task<IEnumerable<DictionaryAttributeValue>> ICuratedAttributeValueProvider.TryGetInHouseValueListForDefinition(string definitionId)
        {
            ArgumentNullExceptionEx.ThrowIfNull(definitionId, nameof(definitionId));

            (DictionaryAttributeDefinition definition, SortedValuesDictionary inHouseValueList) = await LoadData(definitionId).ConfigureAwait(false);
            if (definition == null || inHouseValueList == null)
            {
                return null;
            }

            return inHouseValueList.TryGetValue(definitionId, out List<string> valueList) 
                ? await GetValues(definition, valueList).ConfigureAwait(false)
                : definition.GetValueList();
        }

        /// <summary>
        /// Returns (null, null) for an unknown id without downloading anything. The config is
        /// fetched through the loader's cache and downloaded again only when expired. A failed
        /// download is reported to the error sink as a warning and does not throw here.
        /// </summary>
        private async Task<(DictionaryAttributeDefinition definition, SortedValuesDictionary inHouseValueList)> LoadData(string definitionId)
        {
            var collection = await m_attributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);
            if (!(collection.TryGetValue(definitionId, out DictionaryAttributeDefinition definition)))
            {
                return (null, null);
            }

            SortedValuesDictionary inHouseValueList;
            if (!(await m_fileLoader.DownloadXmlFileAndDeserializeAsync<SortedValuesDictionary>(InhouseValueListConfigFile, CachePreference.DownloadIfExpired, null, "config.general", CancellationToken.None).ConfigureAwait(false)).Result(out inHouseValueList, out DownloadException ex))
            {
                m_errorSink.ReportWarning(ex);
            }

            return (definition, inHouseValueList);
        }

        /// <summary>
        /// Resolves all strings in one call and pairs each with its result by position, and Zip
        /// stops at the shorter sequence. For curated values a, b, c where b is unknown, the result
        /// holds the values for a and c in that order, and b is logged.
        /// </summary>
        private async Task<List<DictionaryAttributeValue>> GetValues(DictionaryAttributeDefinition definition, List<string> values)
        {
            var sortedValues = await definition.TryGetValues(values).ConfigureAwait(false);
            var results = new List<DictionaryAttributeValue>(sortedValues.Count);

            foreach ((string item, DictionaryAttributeValue attributeValue) in values.Zip(sortedValues, (a, v) => (a, v)))
            {
                if (attributeValue == null)
                {
                    m_logger.LogWarning($"Requested attribute value '{item}' was not found in ValueList of AttributeDefinition with id '{definition.Id}'");
                    continue;
                }

                results.Add(attributeValue);
            }

            return results;
        }
    }
}
