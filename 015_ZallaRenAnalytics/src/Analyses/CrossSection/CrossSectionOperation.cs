/*
 * Describes one cross-section operation: a function applied across a set of series, a numeric
 * Parameter used by the percentile-style functions, a Length used by the correlation functions, an
 * optional custom name, and the series list in Channels. The Function, Parameter and Length
 * setters compare the new value before writing it and then announce the derived
 * FunctionDescription and FunctionName as well, so anything bound to those labels refreshes.
 * GetOperandDescription, FunctionName and Validate each switch on the function to decide whether
 * Parameter or Length matters. Validate returns an error text or null, and Clone copies the
 * computing settings under a new channel id.
 */
namespace ZallaRen.Analytics.Analyses.CrossSection
{
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    public class CrossSectionOperation : PropertyChangedBase
    {
        /// <summary>
        /// ChannelId and Index are plain auto-properties, so changing them raises no change
        /// notification.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        [ManuscriptProperty("Relative storage index among all operations")]
        public int Index { get; set; }

        private CrossSectionFunction m_function;

        [ManuscriptProperty("Operation function", Default = CrossSectionFunction.None)]
        public CrossSectionFunction Function
        {
            get => m_function;
            // The setter is written out by hand because FunctionDescription and FunctionName are
            // computed from m_function and need their own notifications. Assigning the value
            // already held raises nothing.
            set
            {
                if (m_function != value)
                {
                    m_function = value;
                    OnPropertyChanged("Function");
                    OnPropertyChanged("FunctionDescription");
                    OnPropertyChanged("FunctionName");
                }
            }
        }

        private string m_customName;

        [ManuscriptProperty("Operation name", Default = "")]
        public string CustomName
        {
            get => m_customName;
            set => this.UpdateProperty(ref m_customName, value);
        }

        /// <summary>
        /// Parameter and Length start at 50.0 and 22, matching their declared defaults, so a new
        /// operation already passes Validate as a 50th percentile or as a length-22 average
        /// correlation.
        /// </summary>
        private double m_parameter = 50.0;

        [ManuscriptProperty("Operation function parameter", Default = 50.0)]
        public double Parameter
        {
            get => m_parameter;
            // A changed Parameter also announces FunctionName, which includes the parameter for
            // Percentile, as in "Percentile 50".
            set
            {
                if (m_parameter != value)
                {
                    m_parameter = value;
                    OnPropertyChanged("Parameter");
                    OnPropertyChanged("FunctionName");
                }
            }
        }

        private int m_length = 22;

        [ManuscriptProperty("Operation length parameter", Default = 22)]
        public int Length
        {
            get => m_length;
            set
            {
                if (m_length != value)
                {
                    m_length = value;
                    OnPropertyChanged("Length");
                    OnPropertyChanged("FunctionName");
                }
            }
        }

        private bool m_isNewFormat;

        [ManuscriptProperty("Operation is new", Default = false)]
        public bool IsNewFormat
        {
            get => m_isNewFormat;
            set => this.UpdateProperty(ref m_isNewFormat, value);
        }

        /// <summary>
        /// The collection is get-only and created with the instance, so callers add and remove
        /// series rather than replacing the collection.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<CrossSectionSeriesDefinition> Channels { get; } = 
            new ObservableCollection<CrossSectionSeriesDefinition>();

        /// <summary>
        /// Returns the value that acts as the operand: Length for the two correlation functions,
        /// Parameter for the three percentile functions, and null for every other function. It
        /// formats with the current culture, so a Parameter of 2.5 becomes "2,5" under a culture
        /// that uses a decimal comma.
        /// </summary>
        public string GetOperandDescription()
        {
            switch (m_function)
            {
                case CrossSectionFunction.AverageCorrelation:
                case CrossSectionFunction.AverageAbsoluteCorrelation:
                    return Length.ToString(CultureInfo.CurrentCulture);

                case CrossSectionFunction.Percentile:
                case CrossSectionFunction.LowerPercentileMean:
                case CrossSectionFunction.UpperPercentileMean:
                    return Parameter.ToString(CultureInfo.CurrentCulture);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Gives a fixed English label for each function. A value not listed, such as an undefined
        /// enum number, gives "Unknown".
        /// </summary>
        public string FunctionDescription
        {
            get
            {
                switch (m_function)
                {
                    case CrossSectionFunction.None:
                        return "None";
                    case CrossSectionFunction.High:
                        return "High";
                    case CrossSectionFunction.Low:
                        return "Low";
                    case CrossSectionFunction.Mean:
                        return "Mean";
                    case CrossSectionFunction.Median:
                        return "Median";
                    case CrossSectionFunction.StandardDeviation:
                        return "Standard deviation";
                    case CrossSectionFunction.Sum:
                        return "Sum";
                    case CrossSectionFunction.Product:
                        return "Product";
                    case CrossSectionFunction.Percentile:
                        return "Percentile";
                    case CrossSectionFunction.Count:
                        return "Count";
                    case CrossSectionFunction.CountValid:
                        return "Count valid";
                    case CrossSectionFunction.AverageCorrelation:
                        return "Average correlation";
                    case CrossSectionFunction.AverageAbsoluteCorrelation:
                        return "Average absolute correlation";
                    case CrossSectionFunction.LowerPercentileMean:
                        return "Lower tail mean";
                    case CrossSectionFunction.UpperPercentileMean:
                        return "Upper tail mean";
                    default:
                        return "Unknown";
                }
            }
        }

        /// <summary>
        /// Only Percentile appends the parameter: Percentile with Parameter 90 gives "Percentile
        /// 90", while LowerPercentileMean gives just "Lower tail mean". Like GetOperandDescription,
        /// it formats with the current culture.
        /// </summary>
        public string FunctionName
        {
            get
            {
                if (Function == CrossSectionFunction.Percentile)
                {
                    return FunctionDescription + " " + Parameter.ToString(CultureInfo.CurrentCulture);
                }

                return FunctionDescription;
            }
        }

        /// <summary>
        /// The copy gets a freshly created channel id so it never shares an id with its source.
        /// Only Function, Parameter and Length are copied; the rest take their defaults.
        /// </summary>
        public CrossSectionOperation Clone()
        {
            return new CrossSectionOperation
            {
                ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId(),
                Function = Function,
                Parameter = Parameter,
                Length = Length,
            };
        }

        /// <summary>
        /// The checks run in order and the first failing rule's message is returned. Null means
        /// valid, which includes every function that has no rule. The bounds are exclusive: a
        /// Parameter of 0 or 100 fails while 0.5 and 99.5 pass, and Length must be between 1 and
        /// 59999, so 60000 fails.
        /// </summary>
        [return: MaybeNull]
        public string Validate()
        {
            if (Function == CrossSectionFunction.Percentile)
            {
                if (Parameter <= 0.0 || Parameter >= 100.0)
                {
                    return "Percentile parameter must be greater than 0 and smaller than 100";
                }
            }

            if (Function == CrossSectionFunction.LowerPercentileMean ||
                Function == CrossSectionFunction.UpperPercentileMean)
            {
                if (Parameter <= 0.0 || Parameter >= 100.0)
                {
                    return "Percentile mean parameter must be greater than 0 and smaller than 100";
                }
            }

            if (Function == CrossSectionFunction.AverageCorrelation ||
                Function == CrossSectionFunction.AverageAbsoluteCorrelation)
            {
                if (Length <= 0 || Length >= 60000)
                {
                    return "Average correlation length must be greater than 0 and smaller than 60000";
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the invariant culture so the text does not vary by locale. For example, a
        /// Percentile operation with Parameter 2.5 and Index 3 prints as "Percentile 2.5, idx: 3,
        /// chid: " followed by the id.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                "{0} {1}, idx: {2}, chid: {3}",
                Function,
                Parameter,
                Index,
                ChannelId);
        }
    }
}
