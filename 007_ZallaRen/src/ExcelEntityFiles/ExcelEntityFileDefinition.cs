using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;
using ZallaRen.Browse.Actions;

namespace ZallaRen.ExcelEntityFiles
{
    /// <summary>
    /// An Excel file kept for each entity (a row level report): the action's text and description,
    /// the attribute that holds the file id of an entity, and the entities it is offered for.
    /// </summary>
    public sealed class ExcelEntityFileDefinition
    {
        public ExcelEntityFileDefinition(string text, string description, string entityFileAttribute, MetaMatcher matcher)
        {
            Text = text;
            Description = description;
            EntityFileAttribute = entityFileAttribute;
            Matcher = matcher;
        }

        public string Text { get; }

        public string Description { get; }

        public string EntityFileAttribute { get; }

        public MetaMatcher Matcher { get; }

        /// <summary>
        /// Reads an ExcelEntityFile element (attributes Text, Description, EntityFileAttribute and a
        /// MetaMatcher child); a definition without a MetaMatcher applies to every entity.
        /// </summary>
        public static ExcelEntityFileDefinition FromXml(XElement element)
        {
            var matcher = element.Element(XName.Get("MetaMatcher", MetaMatcher.Namespace));
            return new ExcelEntityFileDefinition(
                (string?)element.Attribute("Text") ?? throw new InvalidDataException("The Excel entity file has no text."),
                (string?)element.Attribute("Description") ?? string.Empty,
                (string?)element.Attribute("EntityFileAttribute") ?? throw new InvalidDataException("The Excel entity file has no file attribute."),
                matcher == null ? new MetaMatcher() : (MetaMatcher)new DataContractSerializer(typeof(MetaMatcher)).ReadObject(matcher.CreateReader())!);
        }
    }
}
