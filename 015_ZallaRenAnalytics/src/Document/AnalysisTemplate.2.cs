/*
 * Holds an analysis template's id and its property templates and moves them to and from XML
 * elements in the analysis template namespace.
 */
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.Document;

public sealed class AnalysisTemplate : IXmlLoadSave
{
    private readonly List<IPropertyTemplate> m_propertyTemplates = new();

    /// <summary>
    /// Reads the Id attribute, then hands the element and the live list to
    /// PropertiesTemplate.ReadPropertyElements to collect the property templates.
    /// </summary>
    public void LoadFromXml(XElement document)
    {
        AnalysisId = (Guid)document.AttributeOrThrow(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Id");

        PropertiesTemplate.ReadPropertyElements(document, m_propertyTemplates);
    }

    public void SaveToXml(XElement document)
    {
        // Saving needs an IConverter for the property values, so only the overload below writes
        // anything.
        throw new NotImplementedException("Use method that takes converter");
    }

    public void SaveToXml(XElement document, IConverter converter)
    {
        var analysisElement = new XElement(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Analysis");

        analysisElement.Add(new XAttribute(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Id", AnalysisId));

        PropertiesTemplate.WritePropertiesToElement(analysisElement, m_propertyTemplates, converter);

        document.Add(analysisElement);
    }

    /// <summary>
    /// Exposes the backing list itself, so changes made through it affect what is later saved.
    /// </summary>
    public IList<IPropertyTemplate> PropertyTemplates => m_propertyTemplates;

    public Guid AnalysisId { get; set; }
}
