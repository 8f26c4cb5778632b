using System;
using System.Globalization;
using System.Xml.Linq;
using Unity;

namespace ZallaRen.Analytics.Providers.Excel
{
    /// <summary>
    ///   An Excel data range that defines a rectangular area in an Excel sheet.
    /// </summary>
    public sealed class ExcelAreaRange : ExcelColumnRange
    {
        [InjectionConstructor]
        public ExcelAreaRange()
        {
            // Required for serialization.
        }

        /// <summary>
        /// Copy constructor for Clone; the base copies the sheet and columns.
        /// </summary>
        private ExcelAreaRange(ExcelAreaRange original)
            : base(original)
        {
            FromRow = original.FromRow;
            ToRow = original.ToRow;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="ExcelAreaRange" /> class with the specified columns and rows.
        /// </summary>
        public ExcelAreaRange(string sheet, string fromColumn, int fromRow, string toColumn, int toRow)
            : base(sheet, fromColumn, toColumn)
        {
            ArgumentNullExceptionEx.ThrowIfNull(sheet, nameof(sheet));

            // Equal rows are accepted, giving a single-row range. Only this constructor checks the
            // order; the setters and LoadFromXml do not.
            if (toRow < fromRow)
            {
                throw new ArgumentOutOfRangeException(nameof(toRow), toRow, "Must be greater than fromRow. ");
            }

            // Query joins the parts as sheet$ColRow:ColRow, e.g. sheet Sheet1, A, 2, B, 10 gives
            // "Sheet1$A2:B10".
            FromRow = fromRow;
            ToRow = toRow;
        }

        /// <summary>
        ///   Gets or sets the first row of the range, and also the top row if the range is sequential.
        /// </summary>
        public int FromRow { get; set; }

        /// <summary>
        ///   Gets or sets the last row of the range, and also the bottom row if the range is sequential.
        /// </summary>
        public int ToRow { get; set; }

        /// <inheritdoc />
        public override string Query => string.Format(CultureInfo.InvariantCulture, "{0}${1}{2}:{3}{4}", Sheet, FromColumn, FromRow, ToColumn, ToRow);

        /// <inheritdoc />
        public override string DisplayText =>
            string.Format(CultureInfo.InvariantCulture, "Sheet: {0}, cells: {1}{2}:{3}{4}", Sheet, FromColumn, FromRow, ToColumn, ToRow);

        /// <inheritdoc />
        public override void LoadFromXml(XElement document)
        {
            XNamespace ns = XmlNamespace;

            base.LoadFromXml(document);
            // A missing row element loads as 0; a non-integer value throws.
            FromRow = (int?)document.Element(ns + "FromRow") ?? 0;
            ToRow = (int?)document.Element(ns + "ToRow") ?? 0;
        }

        /// <inheritdoc />
        public override void SaveToXml(XElement document)
        {
            XNamespace ns = XmlNamespace;

            // The base elements are written first. Loading looks elements up by name, so the order
            // is not required when reading.
            base.SaveToXml(document);
            document.Add(new XElement(ns + "FromRow", FromRow));
            document.Add(new XElement(ns + "ToRow", ToRow));
        }

        /// <inheritdoc />
        public override object Clone()
        {
            return new ExcelAreaRange(this);
        }
    }
}
