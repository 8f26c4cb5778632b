using System.Collections.Generic;
using System.Xml.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Models how a manuscript should be prepared based on the document being copied.
    /// </summary>
    public sealed class ManuscriptTemplate : IXmlLoadSave
    {
        /// <summary>
        /// Gets the qualified name to identify analysis template element.
        /// </summary>
        public static readonly XNamespace AnalysisTemplateXmlNamespace = "http://schemas.garderen.eu/2009/analysistemplate";

        /// <summary>
        /// Filled only by LoadFromXml, in document order; repeated loads append to the existing
        /// entries rather than replacing them.
        /// </summary>
        private readonly List<AnalysisTemplate> m_analysisTemplates = new List<AnalysisTemplate>();

        /// <summary>
        /// Gets the analysis templates.
        /// </summary>
        /// <value>The analysis templates.</value>
        public IList<AnalysisTemplate> AnalysisTemplates
        {
            get { return m_analysisTemplates; }
        }

        /// <summary>
        /// Gets or sets the condition for whether currently copied document.
        /// </summary>
        /// <value>The condition for whether currently copied document.</value>
        public DocumentTemplateCondition When { get; set; }

        #region IXmlLoadSave Members

        /// <summary>
        /// Initialize reference from an XML element.
        /// </summary>
        /// <param name="document">An XML element containing the information.</param>
        public void LoadFromXml(XElement document)
        {
            // A missing attribute casts to null instead of throwing, so an absent or empty When
            // falls back to Always.
            var when = (string) document.Attribute(AnalysisTemplateXmlNamespace + "When");
            if(string.IsNullOrEmpty(when))
                When = DocumentTemplateCondition.Always;
            else
                When = System.EnumPoly.Parse<DocumentTemplateCondition>(when);

            // Only direct children named Analysis in the template namespace are read; any other
            // element is ignored.
            foreach (var analysisElement in document.Elements(AnalysisTemplateXmlNamespace + "Analysis"))
            {
                var analysisTemplate = new AnalysisTemplate();
                analysisTemplate.LoadFromXml(analysisElement);
                m_analysisTemplates.Add(analysisTemplate);
            }
        }

        /// <summary>
        /// Adds this object as an XML element to an XML document.
        /// </summary>
        /// <param name="document">The XML element of the object.</param>
        public void SaveToXml(XElement document)
        {
            // Saving is not supported, so templates of this type can be read but not written back.
            throw new System.NotImplementedException();
        }

        #endregion
    }
}
