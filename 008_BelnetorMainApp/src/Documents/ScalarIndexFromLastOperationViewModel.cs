/*
 * Edits the Periods value of a wrapped scalar operation and can enforce a minimum through
 * IDataErrorInfo. Periods reads and writes the base operation directly, and Periods changes raised
 * by the base operation are raised again here. The indexer reports a message only for Periods
 * below the optional minimum, and Error is always empty.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;

namespace Belnetor.MainApp.Documents
{
    public sealed class ScalarIndexFromLastOperationViewModel : ScalarOperationViewModel, IDataErrorInfo
    {
        private readonly int? m_minValue;

        public ScalarIndexFromLastOperationViewModel([DisallowNull] ScalarOperation baseOperation, int? minValue = null)
            : base(baseOperation)
        {
            m_minValue = minValue;
        }

        protected override void OnBaseOperationPropertyChanged(string propertyName)
        {
            base.OnBaseOperationPropertyChanged(propertyName);

            // A Periods change made on the operation itself is re-raised so bindings to this view
            // model update.
            if (propertyName == "Periods")
            {
                OnPropertyChanged(propertyName);
            }
        }

        public int Periods
        {
            get
            {
                return BaseOperation.Periods;
            }

            set
            {
                if (value != Periods)
                {
                    BaseOperation.Periods = value;
                    OnPropertyChanged("Periods");
                }
            }
        }
        public string this[string columnName]
        {
            get
            {
                // With no minimum, every column is valid. With minValue 1, Periods 0 yields "Value
                // must be set to 1 or higher", while 1 or more yields an empty string.
                if (m_minValue != null && columnName == "Periods")
                {
                    if (Periods < m_minValue)
                    {
                        return "Value must be set to " + m_minValue + " or higher";
                    }
                }

                return string.Empty;
            }
        }

        public string Error
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
