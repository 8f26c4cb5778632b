using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    /// <summary>
    /// A document variable that a formula names as <c>var:name</c>.
    /// </summary>
    public abstract class FormulaDocumentVariable
    {
        protected FormulaDocumentVariable(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// A document variable holding a date; in a formula it stands for the observation of that
    /// date.
    /// </summary>
    public sealed class PointInTimeFormulaDocumentVariable : FormulaDocumentVariable
    {
        public PointInTimeFormulaDocumentVariable(string name, PointInTime value)
            : base(name)
        {
            Value = value;
        }

        public PointInTime Value { get; }
    }

    /// <summary>
    /// A document variable holding a number.
    /// </summary>
    public sealed class ObservationValueFormulaDocumentVariable : FormulaDocumentVariable
    {
        public ObservationValueFormulaDocumentVariable(string name, ObservationValue value)
            : base(name)
        {
            Value = value;
        }

        public ObservationValue Value { get; }
    }

    /// <summary>
    /// A document variable naming a series or a list: in a formula it stands for that series or
    /// list.
    /// </summary>
    public sealed class IdentifierFormulaDocumentVariable : FormulaDocumentVariable
    {
        public IdentifierFormulaDocumentVariable(string name, string? value)
            : base(name)
        {
            Value = value;
        }

        public string? Value { get; }
    }
}
