using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Arima
{
	/// <summary>
	/// Provide analysis channel properties for arima
	/// </summary>
	public class ArimaChannelProperties : PropertyChangedBase
	{
		#region Private Fields

		/// <summary>
		/// The fields keep the C# default values, which match the declared defaults: None, 0 and
		/// false.
		/// </summary>
		private ArimaMethod m_method;
		/// <summary>
		/// No setter here checks the lag or difference counts, so negative values are stored
		/// unchanged.
		/// </summary>
		private int m_movingAverageLags;
		private int m_difference;
		private int m_autoRegressiveLags;
		private bool m_constant;

		#endregion

		#region · Properties ·

		/// <summary>
		/// Gets or sets the arima method.
		/// </summary>
		[ManuscriptProperty("ARIMA method", Default = ArimaMethod.None)]
		public ArimaMethod Method
		{
			get { return m_method; }
			set { UpdateProperty(ref m_method, value, nameof(Method)); }
		}

		/// <summary>
		/// Gets or sets the number of moving average lags.
		/// </summary>
		[ManuscriptProperty("The number of moving average lags", Default = 0)]
		public int MovingAverageLags
		{
			get { return m_movingAverageLags; }
			set { UpdateProperty(ref m_movingAverageLags, value, nameof(MovingAverageLags)); }
		}

		/// <summary>
		/// Gets or sets the difference.
		/// </summary>
		[ManuscriptProperty("The difference", Default = 0)]
		public int Difference
		{
			get { return m_difference; }
			set { UpdateProperty(ref m_difference, value, nameof(Difference)); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to constant be used or not.
		/// </summary>
		[ManuscriptProperty("Use a constant", Default = 0)]
		public bool Constant
		{
			get { return m_constant; }
			set { UpdateProperty(ref m_constant, value, nameof(Constant)); }
		}
		
		/// <summary>
		/// Gets or sets the number of autoregressive lags.
		/// </summary>
		[ManuscriptProperty("The number of autoregressive lags", Default = 0)]
		public int AutoRegressiveLags
		{
			get { return m_autoRegressiveLags; }
			set { UpdateProperty(ref m_autoRegressiveLags, value, nameof(AutoRegressiveLags)); }
		}

		#endregion

	}
}
