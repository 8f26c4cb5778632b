using System.Globalization;
using System.Xml.Linq;
using Unity;

namespace ZallaRen.Analytics.Providers.Excel
{
    /// <summary>
    ///   An Excel data range that defines a linear range in one or two columns of an Excel sheet.
    /// </summary>
    public class ExcelColumnRange : ExcelDataRange
    {
        /// <summary>
        /// Leaves both columns null until LoadFromXml or the setters fill them.
        /// </summary>
        [InjectionConstructor]
        public ExcelColumnRange()
        {
            // Required for serialization.
        }

        /// <summary>
        /// Used by Clone here and by the ExcelAreaRange copy constructor.
        /// </summary>
        protected ExcelColumnRange(ExcelColumnRange original)
            : base(original)
        {
            FromColumn = original.FromColumn;
            ToColumn = original.ToColumn;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="ExcelColumnRange" /> class with the specified columns.
        /// </summary>
        public ExcelColumnRange(string sheet, string fromColumn, string toColumn)
            : base(sheet)
        {
            // Query joins these as sheet$from:to, e.g. Sheet1, A, B gives "Sheet1$A:B". Neither
            // column is checked for null or order.
            FromColumn = fromColumn;
            ToColumn = toColumn;
        }

        /// <summary>
        ///   Gets the default <see cref="ExcelColumnRange" />.
        /// </summary>
        public static new ExcelColumnRange Default => new("Sheet1", "A", "B");

        /// <summary>
        ///   Gets or sets the range starting column.
        /// </summary>
        public string FromColumn { get; set; }

        /// <summary>
        ///   Gets or sets the range ending column.
        /// </summary>
        public string ToColumn { get; set; }

        /// <inheritdoc />
        public override string Query => string.Format(CultureInfo.InvariantCulture, "{0}${1}:{2}", Sheet, FromColumn, ToColumn);

        /// <inheritdoc />
        public override string DisplayText
        {
            get
            {
                // An unset FromColumn, as after the parameterless constructor, gives empty text;
                // ToColumn is not checked.
                if (string.IsNullOrEmpty(FromColumn))
                {
                    return string.Empty;
                }

                var startColumn = FromColumn;
                var endColumn = ToColumn;

                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Sheet: {0}, cells {1}:{2}",
                    Sheet,
                    startColumn,
                    endColumn);
            }
        }

        /// <inheritdoc />
        public override void LoadFromXml(XElement document)
        {
            base.LoadFromXml(document);

            XNamespace ns = XmlNamespace;
            // A missing element casts to null, so absent columns load as null rather than failing.
            FromColumn = (string)document.Element(ns + "FromColumn");
            ToColumn = (string)document.Element(ns + "ToColumn");
        }

        /// <inheritdoc />
        public override void SaveToXml(XElement document)
        {
            base.SaveToXml(document);

            XNamespace ns = XmlNamespace;
            document.Add(new XElement(ns + "FromColumn", FromColumn));
            document.Add(new XElement(ns + "ToColumn", ToColumn));
        }

        /// <inheritdoc />
        public override object Clone()
        {
            // ExcelAreaRange overrides this, so a copy of an area range keeps its rows.
            return new ExcelColumnRange(this);
        }
    }
}
