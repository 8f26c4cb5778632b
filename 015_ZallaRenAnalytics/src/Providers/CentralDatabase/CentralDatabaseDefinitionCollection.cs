/*
 * Builds a list of database definitions from XML. For each "database" child element, LoadFromXml
 * resolves a new CentralDatabaseDefinition through the injected resolver, loads it from that
 * element and appends it. Saving throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    /// <summary>
    /// Represents a collection of central database definitions.
    /// </summary>
    public sealed class CentralDatabaseDefinitionCollection : List<CentralDatabaseDefinition>, IXmlLoadSave
    {
        private readonly IResolver m_resolver;

        public CentralDatabaseDefinitionCollection(IResolver resolver)
        {
            m_resolver = resolver;
        }

        #region IXmlLoadSave Members
        void IXmlLoadSave.LoadFromXml(XElement document)
        {
            // Only direct children are read, and items are appended without clearing, so a second
            // load keeps the earlier entries.
            foreach (var xdb in document.Elements("database"))
            {
                var db = m_resolver.Resolve<CentralDatabaseDefinition>();
                db.LoadFromXml(xdb);
                this.Add(db);
            }
        }

        void IXmlLoadSave.SaveToXml(XElement document)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
