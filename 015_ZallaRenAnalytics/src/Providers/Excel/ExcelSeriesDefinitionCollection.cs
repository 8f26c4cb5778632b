/*
 * Keeps Excel series definitions in memory, keyed by primary name, and reads and writes them as an
 * XML configuration document through the config manager. Load and LoadFromXml rebuild the
 * dictionary, resolving each definition from the resolver, and then copy the manager's LastChanged
 * timestamp. SaveDefinition and RemoveDefinition leave this instance unchanged. Each rereads the
 * stored configuration into a fresh collection, checks LastChanged timestamps unless the caller
 * forces the change, saves, and hands the fresh collection back through an out parameter. The
 * ICollection interface is exposed read-only, so edits can only go through those two methods.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using ZallaRen.Communication;
using JetBrains.Annotations;

namespace ZallaRen.Analytics.Providers.Excel
{
    public sealed class ExcelSeriesDefinitionCollection : IXmlLoadSave, ICollection<ExcelSeriesDefinition>
    {
        /// <summary>
        /// Every element read or written uses this namespace, so LoadFromXml ignores "ExcelSeries"
        /// elements that sit in any other namespace.
        /// </summary>
        private const string XmlNamespace = "http://schemas.garderen.eu/2009/excelconfiguration";

        private readonly IExcelConfigManager m_configManager;

        /// <summary>
        /// Keyed by PrimaryName. A duplicate name in the XML makes Add throw, and that error is
        /// gathered into the AggregateException from LoadFromXml.
        /// </summary>
        private readonly IDictionary<string, ExcelSeriesDefinition> m_excelSeries = new Dictionary<string, ExcelSeriesDefinition>();

        private readonly IResolver m_resolver;

        public ExcelSeriesDefinitionCollection([NotNull] IResolver resolver, [NotNull] IExcelConfigManager configManager)
        {
            m_resolver = resolver;
            m_configManager = configManager;
            // Initial value until a load succeeds. A collection that is never loaded keeps this
            // value, so it differs from any real timestamp held by the manager.
            LastChanged = DateTime.MinValue.ToUniversalTime();
        }

        public DateTime LastChanged { get; private set; }

        public void Load()
        {
            var loadedDoc = m_configManager.LoadConfig();
            // With no stored document the collection stays empty and LastChanged keeps its initial
            // value.
            if (loadedDoc == null) return;

            LoadFromXml(loadedDoc.Root);
        }

        public bool TryGetSpecification(string key, out ExcelSeriesDefinition specification)
        {
            return m_excelSeries.TryGetValue(key, out specification);
        }

        /// <summary>
        /// If the name is not in this collection, the modified definition is null. The lifted
        /// comparison with a stored definition is then unequal, so the call fails unless
        /// forceOverwrite is set. If the name is missing from the stored configuration, nothing is
        /// removed, but the file is still saved and true is returned.
        /// </summary>
        internal bool RemoveDefinition(string localName, bool forceOverwrite, out ExcelSeriesDefinitionCollection newCollection)
        {
            newCollection = null;

            if (!m_excelSeries.TryGetValue(localName, out var modeifiedDefinition))
            {
                modeifiedDefinition = null;
            }

            var storedCollection = LoadStoredCollection();
            if (storedCollection.TryGetSpecification(localName, out var storedDefinition))
            {
                // Optimistic check: the stored entry must still carry the timestamp this
                // collection saw. For example, if another writer saved the entry after this
                // collection loaded, the timestamps differ and false is returned.
                if (!forceOverwrite && (storedDefinition.LastChanged != modeifiedDefinition?.LastChanged))
                {
                    return false;
                }

                storedCollection.m_excelSeries.Remove(localName);
            }

            storedCollection.Save();
            // Copying the manager's timestamp after saving lets the source's up-to-date check
            // treat the returned collection as current.
            storedCollection.LastChanged = m_configManager.LastChanged;

            newCollection = storedCollection;
            return true;
        }

        /// <summary>
        /// The conflict check compares the incoming definition's own LastChanged with the stored
        /// entry, so callers must pass the timestamp they originally read. A name that is not yet
        /// stored is added with no check.
        /// </summary>
        internal bool SaveDefinition(ExcelSeriesDefinition definition, bool forceOverwrite, out ExcelSeriesDefinitionCollection newCollection)
        {
            newCollection = null;

            var storedCollection = LoadStoredCollection();

            var lastChanged = definition.LastChanged;
            if (storedCollection.TryGetSpecification(definition.PrimaryName, out var oldDefinition))
            {
                if (!forceOverwrite && oldDefinition.LastChanged != lastChanged)
                {
                    return false;
                }

                storedCollection.m_excelSeries[definition.PrimaryName] = definition;
            }
            else
            {
                storedCollection.m_excelSeries.Add(definition.PrimaryName, definition);
            }

            // Set after the check and before saving. The same object sits in the stored
            // dictionary, so both the caller's instance and the saved collection see the new time.
            definition.LastChanged = DateTime.Now;

            storedCollection.Save();
            storedCollection.LastChanged = m_configManager.LastChanged;

            newCollection = storedCollection;
            return true;
        }

        /// <summary>
        /// Builds a separate instance so a failed or rejected edit never disturbs the collection
        /// that callers currently hold.
        /// </summary>
        private ExcelSeriesDefinitionCollection LoadStoredCollection()
        {
            var loadedDoc = m_configManager.LoadConfig();
            var storedCollection = new ExcelSeriesDefinitionCollection(m_resolver, m_configManager);
            if (loadedDoc != null)
            {
                storedCollection.LoadFromXml(loadedDoc.Root);
            }

            return storedCollection;
        }

        public void LoadFromXml(XElement document)
        {
            ArgumentNullExceptionEx.ThrowIfNull(document, nameof(document));

            // Cleared first. If any element fails, the elements that loaded stay in the
            // dictionary, but LastChanged is not updated because the throw comes first.
            m_excelSeries.Clear();

            XNamespace ns = XmlNamespace;
            // Failures are collected so that one bad element does not stop the others from
            // loading. They are then thrown together.
            var pendingExceptions = new List<Exception>();
            foreach (var xmlSeries in document.Elements(ns + "ExcelSeries"))
            {
                try
                {
                    var newSeries = m_resolver.Resolve<ExcelSeriesDefinition>();
                    newSeries.LoadFromXml(xmlSeries);

                    m_excelSeries.Add(newSeries.PrimaryName, newSeries);
                }
                catch (Exception e)
                {
                    pendingExceptions.Add(e);
                }
            }

            if (pendingExceptions.Count > 0)
            {
                throw new AggregateException("Errors while loading Excel series definitions", pendingExceptions);
            }

            LastChanged = m_configManager.LastChanged;
        }

        /// <summary>
        /// Appends one child per definition without clearing the target, so calling this twice on
        /// one element duplicates the entries.
        /// </summary>
        public void SaveToXml(XElement document)
        {
            ArgumentNullExceptionEx.ThrowIfNull(document, nameof(document));

            XNamespace ns = XmlNamespace;
            foreach (var excelSeries in m_excelSeries.Values)
            {
                var xSeries = new XElement(ns + "ExcelSeries");
                excelSeries.SaveToXml(xSeries);

                document.Add(xSeries);
            }
        }

        /// <summary>
        /// Rebuilds the whole document from the dictionary and hands it to the manager, replacing
        /// the stored configuration with this collection's contents.
        /// </summary>
        private void Save()
        {
            XNamespace ns = XmlNamespace;

            var doc = new XDocument();
            var xCollection = new XElement(ns + "ExcelSeriesCollection");

            // Define the xml namespace prefix at the root element of the document.
            xCollection.Add(new XAttribute(XNamespace.Xmlns + "xl", XmlNamespace));
            doc.Add(xCollection);

            SaveToXml(doc.Root);

            m_configManager.SaveConfig(doc);
        }

        public IEnumerator<ExcelSeriesDefinition> GetEnumerator() => m_excelSeries.Values.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => m_excelSeries.Values.GetEnumerator();

        /// <summary>
        /// Read-only through the interface; changes must go through SaveDefinition or
        /// RemoveDefinition.
        /// </summary>
        void ICollection<ExcelSeriesDefinition>.Add(ExcelSeriesDefinition item)
        {
            throw new InvalidOperationException("Collection is read-only.");
        }

        void ICollection<ExcelSeriesDefinition>.Clear()
        {
            throw new InvalidOperationException("Collection is read-only.");
        }

        bool ICollection<ExcelSeriesDefinition>.Contains(ExcelSeriesDefinition item)
        {
            return m_excelSeries.Values.Contains(item);
        }

        void ICollection<ExcelSeriesDefinition>.CopyTo(ExcelSeriesDefinition[] array, int arrayIndex)
        {
            m_excelSeries.Values.CopyTo(array, arrayIndex);
        }

        bool ICollection<ExcelSeriesDefinition>.Remove(ExcelSeriesDefinition item)
        {
            throw new InvalidOperationException("Collection is read-only.");
        }

        int ICollection<ExcelSeriesDefinition>.Count => m_excelSeries.Values.Count;

        bool ICollection<ExcelSeriesDefinition>.IsReadOnly => true;
    }
}
