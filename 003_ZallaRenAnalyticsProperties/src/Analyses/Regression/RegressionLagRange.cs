using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Regression
{
    /// <summary>
    ///   An encapsulation of a range of individual Lags
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Analysis is a advanced concept too")]
    public class RegressionLagRange : PropertyChangedBase, IDataErrorInfo
    {
        /// <summary>
        ///   Gets the individual ranges to use in specifying a lag range. These ranges correspond to sections of the RangeSpecification string
        /// </summary>
        public ObservableCollection<RegressionLagValue> Range { get; } =
            new ObservableCollection<RegressionLagValue>();
        private string m_rangeSpecificationText = "0"; // Initially, just include one lag

        #region Properties

        /// <summary>
        ///   Gets or sets which lag to start at
        /// </summary>
        public int From
        {
            get
            {
                return m_from;
            }
            set
            {
                if (m_from != value)
                {
                    m_from = value;
                    CalculateRangeChanges();
                    // HACK: Force To to recompute as well, otherwise the UI is confusing since it doesn't compute it until we change Lag To, even though it may have recomputed internally
                    OnPropertyChanged("From");
                    OnPropertyChanged("To");
                }
            }
        }
        private int m_from;

        /// <summary>
        ///   Gets or sets which lag to end at (inclusive)
        /// </summary>
        public int To
        {
            get
            {
                return m_to;
            }
            set
            {
                if (m_to != value)
                {
                    m_to = value;
                    OnPropertyChanged("To");
                    CalculateRangeChanges();
                    OnPropertyChanged("From");
                }
            }
        }
        private int m_to;

        /// <summary>
        ///   Gets or sets the raw text which specifies the series of lags to compute
        /// </summary>
        public string RangeSpecificationText
        {
            get
            {
                return m_rangeSpecificationText;
            }
            set
            {
                if (m_rangeSpecificationText != value)
                {
                    UpdateFromSpecificationText(value);
                }
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether the lagged lags served by this range are all positive
        /// </summary>
        public bool IsPositive
        {
            get
            {
                return m_isPositive;
            }
            set
            {
                if (m_isPositive != value)
                {
                    m_isPositive = value;
                    OnPropertyChanged("IsPositive");
                    OnPropertyChanged("From");
                    OnPropertyChanged("To");
                }
            }
        }
        private bool m_isPositive;
        #endregion Properties

        #region IEnumerable<int>

        /// <summary>
        ///   Gets the series of lags which are included
        /// </summary>
        public IEnumerable<int> Lags
        {
            get { return Range.Where(lagValue => lagValue.IsIncluded).Select(lagValue => lagValue.Lag); }
        }
        #endregion IEnumerable<int>

        #region Lag queries

        /// <summary>
        ///   Gets the minimum lag which is included in this range. If no lags are included, zero is returned
        /// </summary>
#if RISK_ENABLED
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
#endif
        public int MinLag
        {
            get
            {
                return HasLags
                           ? Range.Where(lag => lag.IsIncluded).Select(lag => lag.Lag).Min()
                           : 0;
            }
        }

        /// <summary>
        ///   Gets the maximum lag which is included in this range. If no lags are included, zero is returned
        /// </summary>
#if RISK_ENABLED
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
#endif
        public int MaxLag
        {
            get
            {
                return HasLags
                           ? Range.Where(lag => lag.IsIncluded).Select(lag => lag.Lag).Max()
                           : 0;
            }
        }

        /// <summary>
        ///   Gets a value indicating whether any non-zero lags are included in this range
        /// </summary>
        public bool HasLags { get { return Range.Any(lag => lag.IsIncluded && lag.Lag != 0); } }
        #endregion Lag queries

        #region Specification readers/generators

        /// <summary>
        ///   Updates the From, To and Lags values based on the provided specification text
        /// </summary>
        /// <param name="rangeSpecification">The new range to use</param>
#if RISK_ENABLED
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "We already handle a null string here")]
#endif
        public void UpdateFromSpecificationText(string rangeSpecification)
        {
            if (m_rangeSpecificationText == rangeSpecification)
            {
                return;
            }

            if (string.IsNullOrEmpty(rangeSpecification))
            {
                m_isUpdatingMultipleLags = true;
                Range.ForEach(lag => { lag.IsIncluded = false; });
                m_isUpdatingMultipleLags = false;
                m_rangeSpecificationText = string.Empty;
                return;
            }

            var specItems = rangeSpecification.Split(StringConstants.CommaSeparator, StringSplitOptions.RemoveEmptyEntries)
                                .Select(LagRange.Parse)
                                .ToList();
            if (specItems.Count > 0)
            {
                From = specItems.Min(x => x.From);
                To = specItems.Max(x => x.To);
                ShrinkOrGrowRange();

                m_isUpdatingMultipleLags = true;
                foreach (var lagValue in Range)
                {
                    var matches = specItems.Any(x => x.IsInRange(lagValue.Lag));
                    lagValue.IsIncluded = matches;
                }
                m_isUpdatingMultipleLags = false;
                CalculateSpecificationText();
                OnPropertyChanged("RangeSpecificationText");
            }
        }

        /// <summary>
        ///   Notifies this range that a <see cref="RegressionLagValue" />'s state changed
        /// </summary>
        /// <remarks>
        ///   If this notification comes while we're internally updating
        ///   multiple lag values at once (and generating their specifications internally)
        ///   then this notification is ignored.
        /// </remarks>
        public void NotifyLagValueChanged()
        {
            if (!m_isUpdatingMultipleLags)
            {
                CalculateRangeChanges();
            }
        }

        /// <summary>
        ///   Calculates the specification text based on the current range
        /// </summary>
        private void CalculateSpecificationText()
        {
            var specItems = new List<LagRange>();
            LagRange lastSpec = null;
            int lastLagValue = From;
            foreach (var value in Range)
            {
                if (value.IsIncluded)
                {
                    // Continuing the current sequence
                    if (value.Lag == lastLagValue)
                    {
                        if (lastSpec == null)
                        {
                            lastSpec = new LagRange(value.Lag);
                        }
                        else
                        {
                            lastSpec.To = value.Lag;
                        }
                    }
                    else
                    {
                        if (lastSpec != null)
                        {
                            specItems.Add(lastSpec);
                        }
                        lastSpec = new LagRange(value.Lag);
                        lastLagValue = value.Lag;
                    }
                    ++lastLagValue;
                }
            }

            if (lastSpec != null)
            {
                specItems.Add(lastSpec);
            }

            m_rangeSpecificationText = string.Join(", ", specItems);
        }

        /// <summary>
        ///   Adjusts the range to the current From and To values and regenerates the specification text
        /// </summary>
        private void CalculateRangeChanges()
        {
            ShrinkOrGrowRange();
            CalculateSpecificationText();
            OnPropertyChanged("RangeSpecificationText");
        }

        /// <summary>
        ///   The range which represnets a continuous collection of the included Lags, or one Lag itself
        /// </summary>
        /// <remarks>
        ///   This is used in the specification to denote which lags are to be used
        /// </remarks>
        private sealed class LagRange
        {
            /// <summary>
            ///   Initializes a new instance of the <see cref="LagRange"/> class.
            /// </summary>
            /// <param name="from">The starting point.</param>
            public LagRange(int from)
            {
                From = from;
            }

            private LagRange(int from, int to)
            {
                From = from;
                To = to;
            }
            private int? m_to = null;

            /// <summary>
            ///   Gets the starting point of the range (inclusive)
            /// </summary>
            public int From { get; }

#if RISK_ENABLED
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Risk")]
#endif
            public static RegressionLagRange.LagRange Parse(string lagText)
            {
                string[] pieces = lagText.ToUpperInvariant().Split(LagSeparator, StringSplitOptions.None);
                if (pieces != null && pieces.Length == 2)
                {
                    string from = pieces[0];
                    string toText = pieces[1];
                    return new LagRange(
                        int.Parse(from, CultureInfo.InvariantCulture),
                        int.Parse(toText, CultureInfo.InvariantCulture));
                }
                if (pieces != null && pieces.Length == 1)
                {
                    string from = pieces[0];
                    return new LagRange(int.Parse(from, CultureInfo.InvariantCulture));
                }

                throw new FormatException("'" + lagText + "' is not a valid range expression");
            }

            /// <summary>
            ///   Gets or sets the end point of the range (inclusive)
            /// </summary>
            public int To
            {
                get { return m_to ?? From; }
                set { m_to = value; }
            }

            private static readonly string[] LagSeparator = new[] { "TO" };

            /// <summary>
            ///   Determines whether the speiifed lag is included in this range
            /// </summary>
            /// <param name="lag">The lag to check for in the range</param>
            /// <returns><c>true</c> if the provided lag is included in the range; otherwise, <c>false</c></returns>
            public bool IsInRange(int lag)
            {
                return lag >= From && lag <= To;
            }

            /// <summary>
            ///   Converts the range to a human readable string (often used in text based specification of lags, such as this)
            /// </summary>
            /// <returns>A string version of this object</returns>
            public override string ToString()
            {
                return m_to.HasValue ?
                    string.Format(CultureInfo.InvariantCulture, "{0} to {1}", From, To) :
                    From.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        ///   Shrinks or grows the range to match the current From and To values
        /// </summary>
        /// <remarks>
        ///   This will not shrink the range so that unspecified lags are missing. However, if the range
        ///   previously specified such a lag and it was missing, it will not be replaced until the next time one of the From or To values change
        /// </remarks>
        private void ShrinkOrGrowRange()
        {
            var existingRange = Range.ToList();

            // Remove lags which now fall outside the range
            int insertionIndex = 0;
            foreach (var lag in existingRange)
            {
                if (lag.Lag < From || lag.Lag > To)
                {
                    // Wipe out lags which fall outside this range
                    Range.Remove(lag);
                }
            }

            for (int lag = From; lag <= To; lag++)
            {
                if (!existingRange.Any(x => x.Lag == lag))
                {
                    Range.Insert(insertionIndex, new RegressionLagValue(this, lag));
                }
                insertionIndex++;
            }
        }
        #endregion Specification readers/generators

        #region IDataErrorInfo

        public string this[string columnName]
        {
#if RISK_ENABLED
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "We are checking for null")]
#endif
            get
            {
                if (!IsEnabled)
                {
                    return string.Empty;
                }

                switch (columnName)
                {
                    case "From":
                    case "To":
                        if (From > To)
                        {
                            return "From cannot be larger than To";
                        }
                        if (IsPositive && (From < 0 || To < 0))
                        {
                            return "The dependent series cannot be laged with negative lags";
                        }

                        break;
                    case "RangeSpecificationText":
                        if (string.IsNullOrEmpty(RangeSpecificationText))
                        {
                            return "Lag range is invalid";
                        }
                        break;
                }

                return string.Empty;
            }
        }

        public string Error => string.Empty;

        #endregion IDataErrorInfo

        #region IsEnabled

        /// <summary>
        ///   Gets or sets a value indicating whether this range is enabled and should be evaluated for correctness and
        ///   included in calculations
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return m_isEnabled;
            }
            set
            {
                if (m_isEnabled != value)
                {
                    m_isEnabled = value;
                    OnPropertyChanged("IsEnabled");

                    // Force all properties to reevaluate their errors
                    OnPropertyChanged("From");
                    OnPropertyChanged("To");
                    OnPropertyChanged("RangeSpecificationText");
                }
            }
        }
        private bool m_isEnabled;
        /// <summary>
        /// Indicates whether multiple lag values are being updated at once.
        /// </summary>
        private bool m_isUpdatingMultipleLags;
        #endregion IsEnabled
    }
}
