namespace ZallaRen.Analytics.Providers.Excel
{
    using System;
    using System.Globalization;
    using System.Xml.Linq;
    using global::Unity;

    /// <summary>
    /// Range defined as area in a worksheet: e.g. C2:B9.
    /// </summary>
    public sealed class ExcelAreaRange : ExcelColumnRange
    {
        /// <summary>
        /// This is the default constructor.
        /// </summary>
        [InjectionConstructor]
        public ExcelAreaRange()
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="original">
        /// The original.
        /// </param>
        private ExcelAreaRange(ExcelAreaRange original)
        : base(original)
        {
            this.FromRow = original.FromRow;
            this.ToRow = original.ToRow;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelAreaRange"/> class.
        /// </summary>
        /// <param name="sheet">
        /// Name of the worksheet.
        /// </param>
        /// <param name="fromColumn">
        /// From coumn.
        /// </param>
        /// <param name="fromRow">
        /// From row.
        /// </param>
        /// <param name="toColumn">
        /// To column.
        /// </param>
        /// <param name="toRow">
        /// To row.
        /// </param>
        public ExcelAreaRange(string sheet, string fromColumn, int fromRow, string toColumn, int toRow)
        : base(sheet, fromColumn, toColumn)
        {
            ArgumentNullExceptionEx.ThrowIfNull(sheet, "sheet");
            // Equal rows are allowed, so a single-row area is valid.
            if (toRow < fromRow)
            {
                throw new ArgumentOutOfRangeException("toRow", toRow, "Must be greater than fromRow. ");
            }

            this.FromRow = fromRow;
            this.ToRow = toRow;
        }

        /// <summary>
        /// Gets or sets the from row.
        /// </summary>
        public int FromRow
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the end row.
        /// </summary>
        public int ToRow
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the query.
        /// </summary>
        public override string Query
        {
            // For example, sheet Sheet1, columns A to B, rows 2 to 12 give "Sheet1$A2:B12".
            get
            {
                // e.g. "Sheet1$A2:B12"
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}${1}{2}:{3}{4}",
                    this.Sheet,
                    this.FromColumn,
                    this.FromRow,
                    this.ToColumn,
                    this.ToRow);
            }
        }

        /// <summary>
        /// Gets the display text.
        /// </summary>
        public override string DisplayText
        {
            get
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Sheet: {0}, cells: {1}{2}:{3}{4}",
                    this.Sheet,
                    this.FromColumn,
                    this.FromRow,
                    this.ToColumn,
                    this.ToRow);
            }
        }

        /// <summary>
        /// Loads from Xml document.
        /// </summary>
        /// <param name="document">
        /// XML document.
        /// </param>
        public override void LoadFromXml(XElement document)
        {
            XNamespace ns = this.XmlNamespace;

            // The base reads the sheet and column elements first; the row elements then follow in
            // the same order that SaveToXml writes them.
            base.LoadFromXml(document);

            // A missing row element loads as 0 rather than failing; the toRow not less than
            // fromRow rule is not checked here.
            this.FromRow = (int?)document.Element(ns + "FromRow") ?? 0;
            this.ToRow = (int?)document.Element(ns + "ToRow") ?? 0;
        }

        /// <summary>
        /// Saves to an Xml document.
        /// </summary>
        /// <param name="document">
        /// XML document.
        /// </param>
        public override void SaveToXml(XElement document)
        {
            XNamespace ns = this.XmlNamespace;

            base.SaveToXml(document);

            // Row elements are written after the base elements, matching the order LoadFromXml
            // reads them.
            document.Add(new XElement(ns + "FromRow", this.FromRow));
            document.Add(new XElement(ns + "ToRow", this.ToRow));
        }

        /// <summary>
        /// Clones the object.
        /// </summary>
        /// <returns>
        /// Cloned object.
        /// </returns>
        public override object Clone()
        {
            // The copy constructor copies the columns through the base, then the rows.
            return new ExcelAreaRange(this);
        }
    }
}
