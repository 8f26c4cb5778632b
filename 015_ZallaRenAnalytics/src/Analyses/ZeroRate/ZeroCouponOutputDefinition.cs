/*
 * Defines one zero-coupon output series by description, maturity as a count of calendar units, an
 * active flag and a settlement day offset, and validates the maturity count through
 * IDataErrorInfo.
 */
using ZallaRen.Common.Entities;
namespace ZallaRen.Analytics.Analyses.ZeroRate
{
    using System.ComponentModel;
    using ZallaRen.Analytics.Document;
    using ZallaRen.DataSeries;
    using ZallaRen.Utilities;

    public sealed class ZeroCouponOutputDefinition : PropertyChangedBase, IDataErrorInfo
    {
        /// <summary>
        /// Initial values of 3.0 and Month match the attribute Defaults, so a new output starts as
        /// a three-month maturity.
        /// </summary>
        private double m_count = 3.0;

        private SeriesCalendarFrequency m_unit = SeriesCalendarFrequency.Month;

        private int m_tradeDayOffset;

        private string m_description;

        private bool m_isActive;

        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        [ManuscriptProperty("The description of the output series")]
        public string Description
        {
            get => this.m_description;
            set => this.UpdateProperty(ref this.m_description, value);
        }

        [ManuscriptProperty("The maturity count", Default = 3.0)]
        public double Count
        {
            get => this.m_count;
            set => this.UpdateProperty(ref this.m_count, value);
        }

        [ManuscriptProperty("The maturity unit", Default = SeriesCalendarFrequency.Month)]
        public SeriesCalendarFrequency Unit
        {
            get => this.m_unit;
            set => this.UpdateProperty(ref this.m_unit, value);
        }

        [ManuscriptProperty("The settlement day offset", Default = false)]
        public bool IsActive
        {
            get => this.m_isActive;
            set => this.UpdateProperty(ref this.m_isActive, value);
        }

        [ManuscriptProperty("The settlement day offset", Default = 0)]
        public int TradeDayOffset
        {
            get => this.m_tradeDayOffset;
            set => this.UpdateProperty(ref this.m_tradeDayOffset, value);
        }

        /// <summary>
        /// Errors are only reported per property; the object-level error is always empty.
        /// </summary>
        public string Error => string.Empty;

        /// <summary>
        /// Only Count is validated; any other column name, including an unknown or null one,
        /// returns an empty string, meaning no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == nameof(this.Count))
                {
                    // Fractions below one fail: a count of 0.5 returns the message, while 1.0 and
                    // 3.0 return empty.
                    if (this.m_count < 1d)
                    {
                        return "The maturity length must be greather than 0";
                    }
                    else
                    {
                        return string.Empty;
                    }
                }

                return string.Empty;
            }
        }
    }
}
