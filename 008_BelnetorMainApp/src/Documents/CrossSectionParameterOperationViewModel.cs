/*
 * Extends the operation view model for functions that take a numeric parameter or a length. It
 * adds the parameter's labels, an info text that includes the operand, and validation through
 * IDataErrorInfo. Parameter and Length read and write straight through to the wrapped operation.
 * The indexer checks each value against the currently selected function.
 */
using System.ComponentModel;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.CrossSection;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class CrossSectionParameterOperationViewModel : CrossSectionOperationViewModel, IDataErrorInfo
    {
        public CrossSectionParameterOperationViewModel(CrossSectionOperation baseOperation, string parameterName, string parameterDescription, string defaultParameterText) : base(baseOperation)
        {
            ParameterName = parameterName;
            ParameterDescription = parameterDescription;
            DefaultParameterText = defaultParameterText;
        }

        public double Parameter
        {
            get { return BaseOperation.Parameter; }
            set
            {
                BaseOperation.Parameter = value;
                OnPropertyChanged(nameof(Parameter));
            }
        }

        /// <summary>
        /// For example, an average correlation reads as the description followed by ", length " and
        /// the operand. Other functions get the operand followed by "%".
        /// </summary>
        public override string FunctionInfoText => FunctionDescription + ", " + GetOperandDescription();

        private string GetOperandDescription()
        {
            var operation = BaseOperation;

            if (operation is null)
                return string.Empty;

            // Both correlation averages describe their operand as a length rather than a
            // percentage.
            if (operation.Function == CrossSectionFunction.AverageCorrelation || operation.Function == CrossSectionFunction.AverageAbsoluteCorrelation)
            {
                return "length " + operation.GetOperandDescription();
            }
            
            return operation.GetOperandDescription() + "%";
        }

        public int Length
        {
            get { return BaseOperation.Length; }
            set
            {
                // Writes and notifies only when the value differs, so setting the same length
                // raises nothing.
                if (value != Length)
                {
                    BaseOperation.Length = value;
                    OnPropertyChanged(nameof(Length));
                }
            }
        }

        public string DefaultParameterText { get; }

        public string ParameterName { get; }

        public string ParameterDescription { get; }

        #region IDataErrorInfo

        /// <summary>
        /// Returns an error message for the Parameter or Length column when the value is out of
        /// range for the current function, and null when it is valid. Percentile uses an open
        /// range: 0 and 100 are rejected, while 0.5 and 99.5 pass.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if(columnName == nameof(Parameter))
                {
                    if (CrossSectionFunction == CrossSectionFunction.Percentile)
                    {
                        if (Parameter <= 0 || Parameter >= 100)
                            return "Percentile takes a parameter greater than 0 and smaller than 100";
                    }

                    // Both percentile means are validated against the same open range 0 to 100.
                    if (CrossSectionFunction == CrossSectionFunction.LowerPercentileMean || CrossSectionFunction == CrossSectionFunction.UpperPercentileMean)
                    {
                        if (Parameter <= 0 || Parameter >= 100)
                            return "Percentile mean takes a parameter greater than 0 and smaller than 100";
                    }
                }

                if(columnName == nameof(Length))
                {
                    if(CrossSectionFunction == CrossSectionFunction.AverageAbsoluteCorrelation || CrossSectionFunction == CrossSectionFunction.AverageCorrelation)
                    {
                        // Lengths from 1 to 59999 are accepted, so 0 and 60000 both fail.
                        if (Length <= 0 || Length >= 60000)
                            return "Average correlation length must be greater than 0 and smaller than 60000";
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// There is no object-level error; validation happens only per column through the indexer.
        /// </summary>
        public string Error => null;

        #endregion IDataErrorInfo
    }
}
