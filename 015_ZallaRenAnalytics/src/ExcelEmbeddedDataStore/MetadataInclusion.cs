using System.Xml.Linq;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.ExcelEmbeddedDataStore
{
    /// <summary>
    /// Metadata inclusion settings.
    /// </summary>
    public sealed class MetadataInclusion : IXmlLoadSave
    {
        /// <summary>
        /// Gets or sets the name of the metadata member include.
        /// </summary>
        /// <value>The name.</value>
        public string Id { get; set; }

        /// <exclude />
        public void LoadFromXml(XElement document)
        {
            // A missing Id attribute leaves Id null.
            Id = (string)document.Attribute("Id");
        }

        /// <exclude />
        public void SaveToXml(XElement document)
        {
            // A null Id makes the XAttribute constructor throw, so every inclusion needs an Id
            // before saving.
            var element = new XElement("Include", new XAttribute("Id", this.Id));
            document.Add(element);
        }

        /// <exclude />
        public override int GetHashCode()
        {
            // Without an Id, the hash falls back to object identity, so two such instances hash
            // differently.
            if (this.Id == null)
            {
                return base.GetHashCode();
            }

            // Equals is not overridden, so equal Ids give equal hashes while instances still
            // compare by reference.
            return this.Id.GetHashCode();
        }
    }
}
