namespace ZallaRen.Analytics.Providers.Excel
{
    using System.Globalization;
    using System.Xml.Linq;
    using global::Unity;

    /// <summary>
    /// Defines column query range defined at newly created worksheet with first two columns of data.
    /// </summary>
    public class ExcelColumnRange : ExcelDataRange
    {
        /// <summary>
        /// This is the default constructor.
        /// </summary>
        [InjectionConstructor]
        public ExcelColumnRange()
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="original">
        /// The original.
        /// </param>
        protected ExcelColumnRange(ExcelColumnRange original)
        : base(original)
        {
            this.FromColumn = original.FromColumn;
            this.ToColumn = original.ToColumn;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelColumnRange"/> class.
        /// </summary>
        /// <param name="sheet">
        /// Name of the worksheet.
        /// </param>
        /// <param name="fromColumn">
        /// From column.
        /// </param>
        /// <param name="toColumn">
        /// To column.
        /// </param>
        public ExcelColumnRange(string sheet, string fromColumn, string toColumn)
        : base(sheet)
        {
            this.FromColumn = fromColumn;
            this.ToColumn = toColumn;
        }

        /// <summary>
        /// Gets the default column range.
        /// </summary>
        /// <value> The default column range instance. </value>
        public static ExcelColumnRange Default
        {
            get
            {
                // A new instance is returned each time, so callers may change it without touching
                // other users of the default.
                return new ExcelColumnRange("Sheet1", "A", "B");
            }
        }

        /// <summary>
        /// Gets or sets the from column.
        /// </summary>
        public string FromColumn
        {
            get; 
            set;
        }

        /// <summary>
        /// Gets or sets the end column.
        /// </summary>
        public string ToColumn
        {
            get; 
            set;
        }

        /// <summary>
        /// Gets the query.
        /// </summary>
        public override string Query =>
            // e.g. "Sheet1$A:B"
            string.Format(
                CultureInfo.InvariantCulture, 
                "{0}${1}:{2}", 
                this.Sheet, 
                this.FromColumn, 
                this.ToColumn);

        /// <summary>
        /// Gets the display text.
        /// </summary>
        public override string DisplayText
        {
            get
            {
                // A range with no start column shows no text, even when the sheet is set.
                if (string.IsNullOrEmpty(this.FromColumn))
                {
                    return string.Empty;
                }

                string fromColumn = this.FromColumn;
                string toColumn = this.ToColumn;

                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Sheet: {0}, cells {1}:{2}", 
                    this.Sheet, 
                    fromColumn, 
                    toColumn);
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
            base.LoadFromXml(document);

            XNamespace ns = this.XmlNamespace;
            // A missing element leaves the column null, which makes DisplayText return an empty
            // string.
            this.FromColumn = (string)document.Element(ns + "FromColumn");
            this.ToColumn = (string)document.Element(ns + "ToColumn");
        }

        /// <summary>
        /// Saves to an Xml document.
        /// </summary>
        /// <param name="document">
        /// XML document.
        /// </param>
        public override void SaveToXml(XElement document)
        {
            base.SaveToXml(document);

            XNamespace ns = this.XmlNamespace;
            // Columns are written after the base content, matching the order LoadFromXml reads
            // them.
            document.Add(new XElement(ns + "FromColumn", this.FromColumn));
            document.Add(new XElement(ns + "ToColumn", this.ToColumn));
        }

        /// <summary>
        /// Clones the object.
        /// </summary>
        /// <returns>
        /// Cloned object.
        /// </returns>
        public override object Clone()
        {
            return new ExcelColumnRange(this);
        }
    }
}
