/*
 * Downloads the template inventory XML from one configured path and turns each Template element
 * under its root into a TemplateReference, pairing its parsed TemplateDefinition child with its
 * Source attribute.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Communication;

namespace ZallaRen.Templates
{
    /// <summary>
    /// Downloads the inventory of templates (a TemplateInventory of Template elements, each with
    /// its Source and TemplateDefinition) from the file that the registration names.
    /// </summary>
    public sealed class TemplateInventoryLoader : ITemplateInventoryLoader
    {
        private readonly string m_inventoryPath;
        private readonly IFileLoader m_fileLoader;

        public TemplateInventoryLoader(string inventoryPath, IFileLoader fileLoader)
        {
            m_inventoryPath = inventoryPath;
            m_fileLoader = fileLoader;
        }

        public async Task<IReadOnlyCollection<TemplateReference>> Load()
        {
            // A cached copy of the inventory is used until it has expired.
            var document = (await m_fileLoader.DownloadXmlFileAsync(m_inventoryPath, CachePreference.DownloadIfExpired, "config.general").ConfigureAwait(false))
                .Result("The template inventory could not be loaded.");
            // ToList parses every element here, so one definition lacking Name or Parameter makes
            // FromXml throw InvalidDataException and fails the whole load, not a later
            // enumeration.
            return document.Root!.Elements(TemplateDefinition.XmlNamespace + "Template")
                .Select(t => new TemplateReference(
                    TemplateDefinition.FromXml(t.Element(TemplateDefinition.XmlNamespace + "TemplateDefinition")!),
                    (string)t.Attribute("Source")!))
                .ToList();
        }
    }
}
