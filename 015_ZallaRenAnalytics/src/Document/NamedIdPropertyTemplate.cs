using System.Xml.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Property template whose value is kept as the element's text, so it is always read back as a
    /// string.
    /// </summary>
    public sealed class NamedIdPropertyTemplate : IPropertyTemplate, IXmlLoadSave
    {
        /// <summary>
        /// Gets or sets the property name.
        /// </summary>
        /// <value>The property name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public object Value { get; set; }

        #region IXmlLoadSave Members

        /// <summary>
        /// Initialize reference from an XML element.
        /// </summary>
        /// <param name="document">An XML element containing the information.</param>
        public void LoadFromXml(XElement document)
        {
            // Name is null when the attribute is missing; nothing here checks for that.
            Name = (string) document.Attribute(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Name");
            // The explicit string cast concatenates all descendant text, so nested markup is
            // flattened into one string.
            Value = (string) document;
        }

        /// <summary>
        /// Adds this object as an XML element to an XML document.
        /// </summary>
        /// <param name="document">The XML document.</param>
        public void SaveToXml(XElement document)
        {
            var property = new XElement(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "NamedIdProperty");
            property.Add(new XAttribute(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Name", Name));
            // Value is added as content, so a string becomes text; a null Value adds nothing and
            // gives an empty element.
            property.Add(Value);
            document.Add(property);
        }

        #endregion
    }
}
