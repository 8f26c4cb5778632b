/*
 * Holds per-channel settings for an arithmetic analysis: a series operation, a value operation
 * with a numeric value operand, and an operand channel id. Each setter passes its backing field,
 * the new value and the property name to the base class's UpdateProperty. Each property carries a
 * ManuscriptProperty label, and every property except OperandChannelId also declares a default.
 */
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.Arithmetic
{
	public class ArithmeticChannelProperties : ListChannelBase
	{
		#region Private Fields

		private string m_operandChannelId;

		private double m_valueOperand;
		private ArithmeticOperation m_valueOperation;
		private ArithmeticOperation m_seriesOperation;

		#endregion

		#region · Properties ·

		[ManuscriptProperty("Series operation", Default = ArithmeticOperation.None)]
		public ArithmeticOperation SeriesOperation
		{
			get { return m_seriesOperation; }
			set { UpdateProperty(ref m_seriesOperation, value, nameof(SeriesOperation)); }
		}

		[ManuscriptProperty("Value operation", Default = ArithmeticOperation.None)]
		public ArithmeticOperation ValueOperation
		{
			get { return m_valueOperation; }
			set { UpdateProperty(ref m_valueOperation, value, nameof(ValueOperation)); }
		}

		[ManuscriptProperty("Value operand", Default = 0)]
		public double ValueOperand
		{
			get { return m_valueOperand; }
			set { UpdateProperty(ref m_valueOperand, value, nameof(ValueOperand)); }
		}

		[ManuscriptProperty("Operand channel id")]
		public string OperandChannelId
		{
			get { return m_operandChannelId; }
			set { UpdateProperty(ref m_operandChannelId, value, nameof(OperandChannelId)); }
		}

		#endregion
	}
}
