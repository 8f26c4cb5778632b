/*
 * Declares the four string properties that each name a document variable feeding one arithmetic
 * setting. The ManuscriptProperty attribute marks each one as a source with IsSource and names its
 * target in VariableTargets. These are the same pairs that ApplyVariablesGenerated handles, for
 * example SeriesOperationSource feeding SeriesOperation. A value such as "Variable\Rate" serves as
 * the key that finds the variable. Each setter writes its backing field through SetProperty.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.Arithmetic
{
    using ZallaRen.AnalyticsProperties;
    using ZallaRen.Common;
    using ZallaRen.Common.Entities;

    public partial class ArithmeticChannelProperties
    {
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "SeriesOperation" })]
        public string SeriesOperationSource
        {
            get => m_seriesOperationSource;
            set => this.SetProperty(ref m_seriesOperationSource, value);
        }
        private string m_seriesOperationSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ValueOperation" })]
        public string ValueOperationSource
        {
            get => m_valueOperationSource;
            set => this.SetProperty(ref m_valueOperationSource, value);
        }
        private string m_valueOperationSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ValueOperand" })]
        public string ValueOperandSource
        {
            get => m_valueOperandSource;
            set => this.SetProperty(ref m_valueOperandSource, value);
        }
        private string m_valueOperandSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "OperandChannelId" })]
        public string OperandChannelIdSource
        {
            get => m_operandChannelIdSource;
            set => this.SetProperty(ref m_operandChannelIdSource, value);
        }
        private string m_operandChannelIdSource;
    }
}
