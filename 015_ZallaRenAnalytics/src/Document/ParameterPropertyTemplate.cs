using System.Xml.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Same layout as NamedIdPropertyTemplate but written under the ParameterProperty element name;
    /// the value is read back as text.
    /// </summary>
    public sealed class ParameterPropertyTemplate : IPropertyTemplate, IXmlLoadSave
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
            Name = (string) document.Attribute(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Name");
            // Whatever type Value had when saved, after a load it is always a string.
            Value = (string) document;
        }

        /// <summary>
        /// Adds this object as an XML element to an XML document.
        /// </summary>
        /// <param name="document">The XML document.</param>
        public void SaveToXml(XElement document)
        {
            var property = new XElement(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "ParameterProperty");
            property.Add(new XAttribute(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Name", Name));
            // A null Value yields an empty element, which loads back as an empty string rather
            // than null.
            property.Add(Value);
            document.Add(property);
        }

        #endregion
    }
}
