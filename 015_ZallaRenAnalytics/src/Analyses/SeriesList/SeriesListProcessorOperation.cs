/*
 * Describes one queued series-list operation: a type tag, a required value, an optional extra
 * value and a mutable Done flag. The constructors reject a null value, which lets Equals and
 * GetHashCode call OperationValue without a null check. Equality and hashing cover the type and
 * both values but ignore Done, so marking an operation finished does not change how it is found in
 * hashed collections.
 */
using System;
using System.Globalization;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class SeriesListProcessorOperation
    {
        public SeriesListProcessorOperation(ProcessorOperationType type, object operationValue)
        {
            if (operationValue == null)
            {
                throw new ArgumentNullException("operationValue");
            }

            OperationValue = operationValue;
            OperationType = type;
            Done = false;
        }

        /// <summary>
        /// Used when an operation needs a second operand. A null extra value is rejected here as
        /// well, so ExtraValue is null only for operations built with the two-argument constructor.
        /// </summary>
        public SeriesListProcessorOperation(ProcessorOperationType type, object operationValue, object extraOperationValue)
        {
            if (operationValue == null)
            {
                throw new ArgumentNullException("operationValue");
            }

            if (extraOperationValue == null)
            {
                throw new ArgumentNullException("extraOperationValue");
            }

            OperationValue = operationValue;
            ExtraValue = extraOperationValue;
            OperationType = type;
            Done = false;
        }

        public ProcessorOperationType OperationType { get; }

        public object OperationValue { get; }

        public object ExtraValue { get; }

        public bool Done { get; set; }

        public override bool Equals(object obj)
        {
            var soOp = obj as SeriesListProcessorOperation;
            if (soOp != null)
            {
                // Extra values match when both are null, or when both are set and Equals agrees;
                // one null and one set leaves extraEqual false.
                var extraEqual = false;
                if (ExtraValue != null && soOp.ExtraValue != null)
                {
                    extraEqual = ExtraValue.Equals(soOp.ExtraValue);
                }
                else if (ExtraValue == null && soOp.ExtraValue == null)
                {
                    extraEqual = true;
                }

                return OperationType.Equals(soOp.OperationType) && OperationValue.Equals(soOp.OperationValue) && extraEqual;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Example: a type hash of 2 and a value hash of 5 give 27*2+5 = 59; an extra value
            // hashing to 3 turns that into 27*59+3 = 1596, while a null extra keeps 59, in line
            // with Equals treating two nulls as equal.
            var result = 27 * OperationType.GetHashCode() + OperationValue.GetHashCode();
            if (ExtraValue != null)
            {
                return 27 * result + ExtraValue.GetHashCode();
            }

            return result;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Type: {0}, OpValue: {1}, ExtraValue: {2}", OperationType, OperationValue, ExtraValue);
        }
    }
}
