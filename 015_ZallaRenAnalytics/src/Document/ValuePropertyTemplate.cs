using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Models the ValueProperty state as written in an analysis template.
    /// </summary>
    public sealed class ValuePropertyTemplate : IPropertyTemplate, IXmlLoadSave
    {
        /// <summary>
        /// Gets or sets the property name.
        /// </summary>
        /// <value>The property name.</value>
        public string Name { get; set; }

        /// <include file='XmlCommentsTemplates.xml' path='documentation/members/member[@name="P:Value" and starts-with(@name, "P:Value")]/*'/>
        public object Value { get; set; }

        #region IXmlLoadSave Members
        /// <include file='XmlCommentsTemplates.xml' path='documentation/members/member[@name="M:IXmlLoadSave.LoadFromXml"]/*'/>
        public void LoadFromXml(XElement document)
        {
            Name = (string) document.Attribute(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Name");
            // A missing Value element throws rather than giving a null Value.
            Value = document.ElementOrThrow(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Value").GetTypedValue();
        }

        /// <summary>
        /// Adds this object as an XML element to an XML document.
        /// </summary>
        /// <param name="document">The XML document.</param>
        /// <param name="converter">An object to serialize the id's to store.</param>
        public void SaveToXml(XContainer document, IConverter converter)
        {
            var property = new XElement(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "ValueProperty");
            // The name attribute is always written; a null Name makes the XAttribute constructor
            // throw.
            property.Add(new XAttribute(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Name", Name));
            var element = new XElement(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Value");
            // The converter decides how the typed value is stored, and GetTypedValue must be able
            // to read that form back.
            element.SetTypedValue(Value, converter);
            property.Add(element);
            document.Add(property);
        }

        /// <include file='XmlCommentsTemplates.xml' path='documentation/members/member[@name="M:IXmlLoadSave.SaveToXml"]/*'/>
        public void SaveToXml(XElement document)
        {
            // Needs the converter overload, so this interface method always throws.
            throw new System.NotImplementedException("Use overload that takes converter");
        }

        #endregion
    }
}
