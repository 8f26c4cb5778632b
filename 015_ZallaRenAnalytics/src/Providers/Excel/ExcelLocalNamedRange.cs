using System.Globalization;
using Unity;

namespace ZallaRen.Analytics.Providers.Excel
{
    /// <summary>
    ///   An Excel data range given by a name defined for one sheet only.
    /// </summary>
    public sealed class ExcelLocalNamedRange : ExcelGlobalNamedRange
    {
        [InjectionConstructor]
        public ExcelLocalNamedRange()
        {
            // Required for serialization.
        }

        public ExcelLocalNamedRange(string sheet, string rangeName)
            : base(rangeName)
        {
            Sheet = sheet;
        }

        private ExcelLocalNamedRange(ExcelLocalNamedRange original)
            : base(original)
        {
        }

        /// <inheritdoc />
        public override string Query => string.Format(CultureInfo.InvariantCulture, "{0}${1}", Sheet, RangeName);

        /// <inheritdoc />
        public override string DisplayText => string.Format(CultureInfo.InvariantCulture, "Sheet: {0}, name: {1}", Sheet, RangeName);

        /// <inheritdoc />
        public override object Clone()
        {
            return new ExcelLocalNamedRange(this);
        }
    }
}
