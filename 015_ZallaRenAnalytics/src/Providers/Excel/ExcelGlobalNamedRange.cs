using System.Globalization;
using System.Xml.Linq;
using Unity;

namespace ZallaRen.Analytics.Providers.Excel
{
    /// <summary>
    ///   An Excel data range given by a name defined for the whole workbook.
    /// </summary>
    public class ExcelGlobalNamedRange : ExcelDataRange
    {
        [InjectionConstructor]
        public ExcelGlobalNamedRange()
        {
            // Required for serialization.
        }

        public ExcelGlobalNamedRange(string rangeName)
        {
            RangeName = rangeName;
        }

        protected ExcelGlobalNamedRange(ExcelGlobalNamedRange original)
            : base(original)
        {
            RangeName = original.RangeName;
        }

        /// <summary>
        ///   Gets or sets the defined name of the range.
        /// </summary>
        public string RangeName { get; set; }

        /// <inheritdoc />
        public override string Query => RangeName;

        /// <inheritdoc />
        public override string DisplayText => string.Format(CultureInfo.InvariantCulture, "Name: {0}", RangeName);

        /// <inheritdoc />
        public override void LoadFromXml(XElement document)
        {
            base.LoadFromXml(document);
            XNamespace ns = XmlNamespace;
            RangeName = (string)document.Element(ns + "RangeName");
        }

        /// <inheritdoc />
        public override void SaveToXml(XElement document)
        {
            base.SaveToXml(document);
            XNamespace ns = XmlNamespace;
            document.Add(new XElement(ns + "RangeName", RangeName));
        }

        /// <inheritdoc />
        public override object Clone()
        {
            return new ExcelGlobalNamedRange(this);
        }
    }
}
