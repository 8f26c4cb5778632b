namespace Belnetor.Excel.TableReport
{
    using ZallaRen.Templates;

    /// <summary>
    /// An <see cref="ITemplateDefinitionFilter"/> that matches on the <see cref="TemplateDefinition.Output"/> property.
    /// </summary>
    public sealed class OutputTemplateDefinitionFilter : ITemplateDefinitionFilter
    {
        private readonly OutputType m_outputType;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputTemplateDefinitionFilter"/> class.
        /// </summary>
        /// <param name="outputType">Type of the output.</param>
        public OutputTemplateDefinitionFilter(OutputType outputType)
        {
            m_outputType = outputType;
        }

        /// <summary>
        /// A template passes only when its Output equals the configured type exactly; with several
        /// filters registered, ReportActionSource requires all to pass.
        /// </summary>
        bool ITemplateDefinitionFilter.IsMatch(TemplateDefinition definition)
        {
            return definition.Output == m_outputType;
        }
    }
}
