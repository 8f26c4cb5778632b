/*
 * Reads and writes a Properties element of an analysis template: a named group holding an ordered
 * list of property templates, which may itself contain further Properties groups. LoadFromXml
 * takes the group's attributes and hands its children to ReadPropertyElements, which builds one
 * template per recognised child element and recurses through nested groups. SaveToXml with a
 * converter does the reverse through WritePropertiesToElement. The converter-less SaveToXml always
 * throws, so writing has to go through the overload that takes an IConverter. Both directions keep
 * the children in list order.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Models the PropertiesTemplate state as written in an analysis template.
    /// </summary>
    /// <remarks>It holds a collection of property templates.</remarks>
    public sealed class PropertiesTemplate : IPropertyTemplate, IXmlLoadSave
    {
        /// <summary>
        /// Shared by loading, saving and the PropertyTemplates getter; LoadFromXml appends to it
        /// without clearing, so loading twice into one instance keeps the earlier templates too.
        /// </summary>
        private readonly List<IPropertyTemplate> m_propertyTemplates = new List<IPropertyTemplate>();

        #region IPropertyTemplate Members

        /// <include file='XmlCommentsTemplates.xml' path='documentation/members/member[@name="M:IXmlLoadSave.LoadFromXml"]/*'/>
        public void LoadFromXml(XElement document)
        {
            // A missing attribute casts to null, and SaveToXml leaves a null Name out again.
            Name = (string)document.Attribute(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Name");
            // Both channel id attributes are read here and written back by SaveToXml when they
            // are set.
            ChannelIdWithoutPrefix = (string)document.Attribute(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "ChannelIdWithoutPrefix");
            ChannelIdWithPrefix = (string)document.Attribute(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "ChannelIdWithPrefix");

            var action = (string)document.Attribute(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Action");
            // A missing or empty Action attribute means Named; SaveToXml omits the attribute when
            // Action is Named, so such groups round-trip without it.
            if(string.IsNullOrEmpty(action))
                Action = PropertiesTemplateAction.Named;
            else
                Action = System.EnumPoly.Parse<PropertiesTemplateAction>(action);

            ReadPropertyElements(document, m_propertyTemplates);
        }

        /// <summary>
        /// Reads the property templates from the child elements of an XML container.
        /// </summary>
        /// <param name="document">The XML container to read from.</param>
        /// <param name="propertyTemplates">The collection receiving the property templates.</param>
        public static void ReadPropertyElements(XContainer document, ICollection<IPropertyTemplate> propertyTemplates)
        {
            // Elements match on namespace plus local name, so children outside the analysis
            // template namespace, and any name other than the four below, are skipped without
            // error.
            foreach (var element in document.Elements())
            {
                if (element.Name == ManuscriptTemplate.AnalysisTemplateXmlNamespace + "ValueProperty")
                {
                    var valueProperty = new ValuePropertyTemplate();
                    valueProperty.LoadFromXml(element);
                    propertyTemplates.Add(valueProperty);
                }
                else if (element.Name == ManuscriptTemplate.AnalysisTemplateXmlNamespace + "ParameterProperty")
                {
                    var namedParameterProperty = new ParameterPropertyTemplate();
                    namedParameterProperty.LoadFromXml(element);
                    propertyTemplates.Add(namedParameterProperty);
                }
                else if (element.Name == ManuscriptTemplate.AnalysisTemplateXmlNamespace + "NamedIdProperty")
                {
                    var namedParameterProperty = new NamedIdPropertyTemplate();
                    namedParameterProperty.LoadFromXml(element);
                    propertyTemplates.Add(namedParameterProperty);
                }
                else if (element.Name == ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Properties")
                {
                    // A nested Properties element becomes its own PropertiesTemplate, whose
                    // LoadFromXml calls back into this method for its children, so any nesting
                    // depth is read.
                    var nestedPropertyTemplates = new PropertiesTemplate();
                    nestedPropertyTemplates.LoadFromXml(element);
                    propertyTemplates.Add(nestedPropertyTemplates);
                }
            }
        }

        /// <summary>
        /// Writes the properties with a converter.
        /// </summary>
        /// <param name="document">The document to save them in.</param>
        /// <param name="propertyTemplates">The property templates to save.</param>
        /// <param name="converter">The converter to use.</param>
        public static void WritePropertiesToElement(XElement document, IEnumerable<IPropertyTemplate> propertyTemplates, IConverter converter)
        {
            // Each template is tested against the four concrete types in turn; an
            // IPropertyTemplate of any other type writes nothing.
            foreach (var template in propertyTemplates)
            {
                var valueTemplate = template as ValuePropertyTemplate;
                // Only value templates and nested groups receive the converter; parameter and
                // named id templates add their Value as element content directly.
                if (valueTemplate != null)
                    valueTemplate.SaveToXml(document, converter);
                else
                {
                    var parameterTemplate = template as ParameterPropertyTemplate;
                    if (parameterTemplate != null)
                        parameterTemplate.SaveToXml(document);
                    else
                    {
                        var namedIdTemplate = template as NamedIdPropertyTemplate;
                        if (namedIdTemplate != null)
                            namedIdTemplate.SaveToXml(document);
                        else
                        {
                            // Nested groups go through the converter overload, since the
                            // converter-less SaveToXml throws.
                            var nestedPropertyTemplates = template as PropertiesTemplate;
                            if (nestedPropertyTemplates != null)
                                nestedPropertyTemplates.SaveToXml(document, converter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds this object as an XML element to an XML document.
        /// </summary>
        /// <param name="document">The XML document.</param>
        public void SaveToXml(XElement document)
        {
            throw new System.NotImplementedException("Use overload that takes a converter");
        }

        /// <include file='XmlCommentsTemplates.xml' path='documentation/members/member[@name="M:IXmlLoadSave.SaveToXml"]/*'/>
        public void SaveToXml(XElement document, IConverter converter)
        {
            // Attributes are added first and the children afterwards, and the finished element is
            // attached to document only at the end, so an exception while writing children leaves
            // document unchanged.
            var properties = new XElement(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Properties");

            if (Name != null)
                properties.Add(new XAttribute(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Name", Name));

            if (ChannelIdWithoutPrefix != null)
                properties.Add(new XAttribute(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "ChannelIdWithoutPrefix", ChannelIdWithoutPrefix));

            if (ChannelIdWithPrefix != null)
                properties.Add(new XAttribute(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "ChannelIdWithPrefix", ChannelIdWithPrefix));

            // For example, Action Named writes no attribute, while any other value is written as
            // its ToString text, which LoadFromXml parses back.
            if (Action != PropertiesTemplateAction.Named)
                properties.Add(
                    new XAttribute(ManuscriptTemplate.AnalysisTemplateXmlNamespace + "Action", Action
                        ));
            WritePropertiesToElement(properties, m_propertyTemplates, converter);
            document.Add(properties);
        }

        /// <summary>
        /// Gets a list of property templates.
        /// </summary>
        public IList<IPropertyTemplate> PropertyTemplates
        {
            // Returns the live list, so adding or removing entries here changes what SaveToXml
            // writes.
            get { return m_propertyTemplates; }
        }

        /// <include file='XmlCommentsTemplates.xml' path='documentation/members/member[@name="P:Name"]/*'/>
        public string Name { get; set; }

        /// <include file='XmlCommentsTemplates.xml' path='documentation/members/member[@name="P:ChannelIdWithoutPrefix"]/*'/>
        public string ChannelIdWithoutPrefix { get; set; }

        /// <include file='XmlCommentsTemplates.xml' path='documentation/members/member[@name="P:ChannelIdWithPrefix"]/*'/>
        public string ChannelIdWithPrefix { get; set; }

        /// <include file='XmlCommentsTemplates.xml' path='documentation/members/member[@name="P:Action"]/*'/>
        public PropertiesTemplateAction Action { get; set; }

        #endregion
    }
}
