using System;
using System.Xml.Linq;

using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    /// <summary>
    /// Represents a database definition retrieved from the central database.
    /// </summary>
    public sealed class CentralDatabaseDefinition : IXmlLoadSave, IStorageLocation
    {
        #region Constructors
        /// <summary>
        /// The resolver uses this constructor when building the collection, and LoadFromXml then
        /// fills the properties.
        /// </summary>
        [global::Unity.InjectionConstructor]
        public CentralDatabaseDefinition()
        {
        }

        public CentralDatabaseDefinition(string sourceId, string name, string description, bool isReadOnly)
        {
            SourceId = sourceId;
            Name = name;
            Description = description;
            IsReadOnly = isReadOnly;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the source identifier from central database.
        /// </summary>
        /// <value>The central database source identifier.</value>
        public string SourceId { get; private set; }

        /// <summary>
        /// Gets the description of this elements.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the name of this element.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the storage location is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        public bool IsReadOnly { get; private set; }
        #endregion

        #region IXmlLoadSave Members

        /// <summary>
        /// Loads the data to the class from the specified document.
        /// </summary>
        /// <param name="document">The document to load.</param>
        /// <exception cref="System.ArgumentNullException">document is null</exception>
        public void LoadFromXml(XElement document)
        {
            // "id" is optional and becomes null when absent. "name" and "description" are
            // required. A missing "read_only" means writable, and a value that is not a valid XML
            // boolean throws FormatException.
            SourceId = (string)document.Attribute("id");
            Name = (string)document.AttributeOrThrow("name");
            Description = (string)document.AttributeOrThrow("description");
            IsReadOnly = (bool?)document.Attribute("read_only") ?? false;
        }

        /// <summary>
        /// Saves the data in the class to the specified document.
        /// </summary>
        /// <param name="document">The document to save.</param>
        /// <exception cref="NotSupportedException">this functionality is not exposed</exception>
        void IXmlLoadSave.SaveToXml(XElement document)
        {
            // Definitions come only from the server, so writing them back to XML is not supported.
            throw new NotSupportedException();
        }
        #endregion
    }
}
