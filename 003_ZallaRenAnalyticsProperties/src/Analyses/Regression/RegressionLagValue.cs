using System;
using System.Globalization;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Regression
{
    /// <summary>
    ///   An individual value and state for a lagged dependent value
    /// </summary>
    public class RegressionLagValue : PropertyChangedBase
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="RegressionLagValue" /> class.
        /// </summary>
        /// <param name="parentRange">The parent range this belongs to.</param>
        /// <param name="lag">The lagged value.</param>
#if RISK_ENABLED
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
#endif
        public RegressionLagValue(RegressionLagRange parentRange, int lag)
        {
            m_parentRange = parentRange ?? throw new ArgumentNullException("parentRange");
            Lag = lag;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="RegressionLagValue" /> class.
        /// </summary>
        /// <param name="parentRange">The parent range this belongs to.</param>
        /// <param name="lag">The lagged value.</param>
        /// <param name="included">if set to <c>true</c> [included].</param>
#if RISK_ENABLED
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
#endif
        public RegressionLagValue(RegressionLagRange parentRange, int lag, bool included)
        {
            m_parentRange = parentRange ?? throw new ArgumentNullException("parentRange");
            Lag = lag;
            m_isIncluded = included;
        }
        private readonly RegressionLagRange m_parentRange;

        #region Properties
        /// <summary>
        ///   Gets the lag in this series
        /// </summary>
#if RISK_ENABLED
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
#endif
        public int Lag { get; }

        /// <summary>
        ///   Gets or sets a value indicating whether this lag multiple is included in the specification
        /// </summary>
        public bool IsIncluded
        {
            get
            {
                return m_isIncluded;
            }
            set
            {
                if (m_isIncluded != value)
                {
                    m_isIncluded = value;
                    OnPropertyChanged("IsIncluded");
                    m_parentRange.NotifyLagValueChanged();
                }
            }
        }
        private bool m_isIncluded = true;
        #endregion Properties

        /// <summary>
        ///   Resets the value to its default state
        /// </summary>
#if RISK_ENABLED
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1066:ImplementIEquatableCorrectly", Justification = "It is the design of this easily detectable mathod that things be easily reusable.")]
#endif
        public void Reset()
        {
            m_isIncluded = true;
        }

#if RISK_ENABLED
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2229:ImplementSerializationConstructors", Justification = "I'm fairly sure this isn't being serialized")]
#endif
        public override bool Equals(object obj)
        {
            var other = obj as RegressionLagValue;
            return other is object
                   && IsIncluded == other.IsIncluded
                   && Lag == other.Lag;
        }

        public override int GetHashCode()
        {
            return IsIncluded
                       ? Lag * 1000000
                       : Lag;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0} Included: {1}", Lag, IsIncluded);
        }
    }
}
