using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ZallaRen.Communication;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Contains information about an analysis template.
    /// </summary>
    public sealed class AnalysisTemplate : IXmlLoadSave
    {
        /// <summary>
        /// PropertyTemplates exposes this same list, so edits through it change what SaveToXml
        /// writes.
        /// </summary>
        private readonly List<IPropertyTemplate> m_propertyTemplates = new List<IPropertyTemplate>();

        /// <inheritdoc/>
        public void LoadFromXml(XElement document)
        {
            // LoadFromXml expects the Analysis element itself, while SaveToXml adds a new Analysis
            // element to the given container. A missing Id throws.
            AnalysisId = (Guid)document.AttributeOrThrow(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Id");
            PropertiesTemplate.ReadPropertyElements(document, m_propertyTemplates);
        }

        /// <inheritdoc/>
        public void SaveToXml(XElement document)
        {
            // Saving needs a converter for the property values, so use the overload that takes
            // one.
            throw new NotImplementedException("Use method that takes converter");
        }

        /// <summary>
        /// Saves the state of the analysis template to XML.
        /// </summary>
        /// <param name="document">The XML document into which the state will be saved.</param>
        /// <param name="converter">
        /// A converter that can be used to convert values of arbitrary types into a text string and back again
        /// without loss of precision.
        /// </param>
        public void SaveToXml(XElement document, IConverter converter)
        {
            var analysisElement = new XElement(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Analysis");
            analysisElement.Add(new XAttribute(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Id", AnalysisId));
            PropertiesTemplate.WritePropertiesToElement(analysisElement, m_propertyTemplates, converter);
            document.Add(analysisElement);
        }

        /// <summary>
        /// Gets the list of property templates.
        /// </summary>
        public IList<IPropertyTemplate> PropertyTemplates => m_propertyTemplates;

        /// <summary>
        /// Gets or sets id of the analysis.
        /// </summary>
        public Guid AnalysisId { get; set; }
    }
}
