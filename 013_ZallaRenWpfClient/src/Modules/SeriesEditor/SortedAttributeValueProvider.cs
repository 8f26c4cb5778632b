/*
 * Supplies ordered value lists for dictionary attribute definitions. It prefers an in-house order
 * read from an XML config file and otherwise falls back to the definition's own values sorted by
 * description. The config file is downloaded and parsed lazily, on the first call that needs it,
 * into a map from definition id to value list; GetSortedValues, ContainsAttributeValue and
 * TryGetInHouseValueListForDefinition all share that map. A ClearCachedData event from the
 * optional reset manager calls Reset, so the next call downloads again. A failed download, or a
 * document without a root, gives a null map, and every caller treats that as having no in-house
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Logging;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using Unity;
using ZallaRen.Common;
using ZallaRen.Common.Logging;

namespace ZallaRen.WpfClient.Modules.SeriesEditor
{
    public sealed class SortedAttributeValueProvider : IInHouseAttributeValueProvider
    {
        /// <summary>
        /// Elements and attributes in the config file are both looked up in this namespace, so
        /// unqualified Id or Value attributes do not match.
        /// </summary>
        private static readonly XNamespace XmlNamespace =
            (XNamespace)"http://schemas.garderen.eu/2009/configuration/inhousevaluelist";

        private const string InhouseValueListConfigFile = "/client/config/InhouseValueList.xml";
        private readonly IErrorSink m_errorSink;
        private readonly ILogger m_logger;
        private readonly IFileLoader m_fileLoader;
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
        /// <summary>
        /// The first read of Value starts Download, and later reads share the same task, including
        /// a faulted one, until Reset replaces the Lazy. With the default Lazy mode, concurrent
        /// first callers also share a single download.
        /// </summary>
        private Lazy<Task<Dictionary<string, IEnumerable<DictionaryAttributeValue>>>> m_specificValueLists;
        private IResetManager m_resetManager;

        public SortedAttributeValueProvider(
            IDictionaryAttributeCollectionSource attributeCollectionSource, IFileLoader fileLoader,
            IErrorSink errorSink, ILogger logger)
        {
            m_attributeCollectionSource = attributeCollectionSource;
            m_fileLoader = fileLoader;
            m_errorSink = errorSink;
            m_logger = logger;

            // This call makes sure m_specificValueLists is never null. It only creates the Lazy,
            // so no download starts here.
            Reset(null, null);
        }

        [OptionalDependency]
        public IResetManager ResetManager
        {
            get { return m_resetManager; }
            set
            {
                // The handler is removed from the previous manager before it is added to the new
                // one, so replacing or clearing the manager leaves no stale or duplicate
                // subscription.
                if (m_resetManager != null)
                    m_resetManager.ClearCachedData -= Reset;
                m_resetManager = value;
                if (m_resetManager != null)
                    m_resetManager.ClearCachedData += Reset;
            }
        }

        private void Reset(object sender, EventArgs e)
        {
            // Replacing the Lazy, rather than its contents, lets callers already awaiting the old
            // task finish with the old data, while the next access starts a fresh download.
            m_specificValueLists =
                new Lazy<Task<Dictionary<string, IEnumerable<DictionaryAttributeValue>>>>(Download);
        }

        public async Task<IReadOnlyList<AttributeValueViewModel>> GetSortedValues(string definitionName, bool includeDefault)
        {
            var results = new List<AttributeValueViewModel>();
            // The not-specified entry always comes first, ahead of any in-house or sorted values.
            if (includeDefault)
                results.Add(new AttributeValueViewModel("Not specified", null));

            DictionaryAttributeDefinition definition;
            // A null name, or a name not found in the attribute collection, yields only the
            // optional default entry.
            if (definitionName != null && (await m_attributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false)).TryGetValue(definitionName, out definition))
            {
                // ?? binds looser than the method chain, so OrderBy applies only to the fallback
                // list. An in-house list keeps the order from the config file.
                var sortedValues =
                    await GetExcelSpecificValues(definition).ConfigureAwait(false) ??
                    definition.GetValueList()
                    .OrderBy(a => a.Description);

                results.AddRange(sortedValues.Select(v => new AttributeValueViewModel(v.Description, v.Value)));
            }

            return results;
        }

        private async Task<IEnumerable<DictionaryAttributeValue>> GetExcelSpecificValues(
            DictionaryAttributeDefinition definition)
        {
            var lists = await m_specificValueLists.Value.ConfigureAwait(false);
            if (lists == null)
                return null;

            IEnumerable<DictionaryAttributeValue> values;
            // The map is keyed by the config file's Id attribute, so the lookup uses definition.Id
            // rather than the name the caller passed.
            return lists.TryGetValue(definition.Id, out values) ? values : null;
        }

        private async Task<Dictionary<string, IEnumerable<DictionaryAttributeValue>>> Download()
        {
            var configFile = await m_fileLoader
                .DownloadXmlFileAsync(
                    InhouseValueListConfigFile, CachePreference.DownloadIfExpired, "config.general")
                .ConfigureAwait(false);

            // A missing document is logged and reported as a warning instead of thrown. Null is
            // then returned, so callers behave as if no in-house lists exist.
            if (configFile.Data == null)
            {
                m_logger.LogWarning(configFile.DownloadError);
                m_errorSink.ReportWarning(configFile.DownloadError);
                return null;
            }

            var root = configFile.Data.Root;
            if (root == null)
                return null;

            var attributeCollection =
                await m_attributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);
            var values = new Dictionary<string, IEnumerable<DictionaryAttributeValue>>();
            foreach (var element in root.Elements(XmlNamespace + "AttributeDefinition"))
            {
                // The string cast yields null when the Id attribute is absent, and such an element
                // is skipped.
                var id = (string) element.Attribute(XmlNamespace + "Id");
                if (id == null)
                {
                    m_logger.LogWarningFormat(
                        "Required attribute Id missing on AttributeDefinition element in config file {0}.",
                        InhouseValueListConfigFile);
                    continue;
                }

                DictionaryAttributeDefinition definition;
                // Ids that are unknown to the attribute collection are skipped without a warning.
                if (attributeCollection.TryGetValue(id, out definition))
                {
                    var valueList = new List<DictionaryAttributeValue>();
                    foreach (var valueElement in element.Elements(XmlNamespace + "AttributeValue"))
                    {
                        var valueId = (string) valueElement.Attribute(XmlNamespace + "Value");
                        // Each value listed in the file is resolved against the definition. The
                        // list keeps the file's order and drops values that are not found.
                        var value =
                            await definition.TryGetValue(valueId, CancellationToken.None).ConfigureAwait(false);

                        if (value != null)
                            valueList.Add(value);
                        else
                        {
                            m_logger.LogWarningFormat(
                                "Requested attribute value '{0}' was not found in ValueList of AttributeDefinition with id '{1}'",
                                valueId, id);
                        }
                    }

                    // Dictionary.Add throws on a repeated Id, which faults the shared download
                    // task until Reset. An element whose values all fail to resolve still adds an
                    // empty list, and GetSortedValues then shows that list instead of the
                    // definition's values.
                    values.Add(id, valueList);
                }
            }

            return values;
        }

        async Task<bool> IInHouseAttributeValueProvider.ContainsAttributeValue(
            string attributeName, object attributeValue)
        {
            if (attributeName == null)
                return false;
            // A null name simply means no list, but a null value is rejected outright.
            if (attributeValue == null)
                throw new ArgumentNullException(nameof(attributeValue));

            var lists = await m_specificValueLists.Value.ConfigureAwait(false);
            IEnumerable<DictionaryAttributeValue> availableValues;
            if (lists == null || !lists.TryGetValue(attributeName, out availableValues))
                return false;

            // Matching uses each stored value's Equals, so a stored boxed int 5 does not match a
            // boxed long 5.
            return availableValues.Any(a => a.Value.Equals(attributeValue));
        }

        async Task<IEnumerable<DictionaryAttributeValue>> IInHouseAttributeValueProvider.
            TryGetInHouseValueListForDefinition(string definition)
        {
            if (definition == null)
                return null;

            IEnumerable<DictionaryAttributeValue> cachedValues;
            var lists = await m_specificValueLists.Value.ConfigureAwait(false);
            // The in-house list wins. Otherwise the definition's full value list is returned
            // unsorted, and null is returned when the name is unknown.
            if (lists != null && lists.TryGetValue(definition, out cachedValues))
                return cachedValues;

            DictionaryAttributeDefinition attributeDefinition;
            if ((await m_attributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false)).TryGetValue(definition,
                    out attributeDefinition))
            {
                return attributeDefinition.GetValueList();
            }

            return null;
        }
    }
}
