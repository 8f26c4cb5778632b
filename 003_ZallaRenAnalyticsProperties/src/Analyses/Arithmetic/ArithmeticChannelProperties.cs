/*
 * Holds the arithmetic channel's settings: two ArithmeticOperation values, a double operand and a
 * string channel id, each with a setter that goes through UpdateProperty. ApplyTo copies these,
 * together with their four variable-source strings, onto another channel after the ListChannelBase
 * copy has run.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.Arithmetic
{
    using System;

    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public partial class ArithmeticChannelProperties : ListChannelBase
    {
        private string m_operandChannelId;
        [ManuscriptProperty("Series operation", Default = ArithmeticOperation.None)]
        public ArithmeticOperation SeriesOperation
        {
            get => m_seriesOperation;
            set => this.UpdateProperty(ref m_seriesOperation, value);
        }

        private double m_valueOperand;
        [ManuscriptProperty("Value operation", Default = ArithmeticOperation.None)]
        public ArithmeticOperation ValueOperation
        {
            get => m_valueOperation;
            set => this.UpdateProperty(ref m_valueOperation, value);
        }

        private ArithmeticOperation m_valueOperation;
        /// <summary>
        /// Default = 0 corresponds to the 0.0 fallback used when the store has neither a
        /// ValueOperand nor a default for it.
        /// </summary>
        [ManuscriptProperty("Value operand", Default = 0)]
        public double ValueOperand
        {
            get => m_valueOperand;
            set => this.UpdateProperty(ref m_valueOperand, value);
        }

        private ArithmeticOperation m_seriesOperation;
        [ManuscriptProperty("Operand channel id")]
        public string OperandChannelId
        {
            get => m_operandChannelId;
            set => this.UpdateProperty(ref m_operandChannelId, value);
        }

        /// <summary>
        /// Copies the inherited settings through base.ApplyTo, passing the same filter, and then
        /// copies this class's eight properties. A null filter copies all eight; otherwise
        /// filter(this, name) decides for each property. Example: a filter that returns true only
        /// for "ValueOperand" copies that one and none of the other seven.
        /// </summary>
        public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory,
            Func<object,string,bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            base.ApplyTo(target, recordFactory, filter);
            // A target of another ListChannelBase type returns here, after receiving only the
            // inherited copy.
            if (!(target is ArithmeticChannelProperties targetInstance))
            {
                return;
            }
            if (filter is null || filter(this, nameof(SeriesOperation)))
            {
                targetInstance.SeriesOperation = SeriesOperation;
            }

            if (filter is null || filter(this, nameof(ValueOperation)))
            {
                targetInstance.ValueOperation = ValueOperation;
            }

            if (filter is null || filter(this, nameof(ValueOperand)))
            {
                targetInstance.ValueOperand = ValueOperand;
            }

            if (filter is null || filter(this, nameof(OperandChannelId)))
            {
                targetInstance.OperandChannelId = OperandChannelId;
            }

            if (filter is null || filter(this, nameof(SeriesOperationSource)))
            {
                targetInstance.SeriesOperationSource = SeriesOperationSource;
            }

            if (filter is null || filter(this, nameof(ValueOperationSource)))
            {
                targetInstance.ValueOperationSource = ValueOperationSource;
            }

            if (filter is null || filter(this, nameof(ValueOperandSource)))
            {
                targetInstance.ValueOperandSource = ValueOperandSource;
            }

            if (filter is null || filter(this, nameof(OperandChannelIdSource)))
            {
                targetInstance.OperandChannelIdSource = OperandChannelIdSource;
            }
        }
    }
}
