using System;
using System.Xml.Linq;

namespace ZallaRen.Analytics.Providers.Excel
{
    /// <summary>
    ///   A range of an Excel sheet that an Excel series is read from, as an OLE DB table name
    ///   (<see cref="Query" />). <see cref="ExcelSeriesDefinition" /> saves it under the name of
    ///   its type and resolves that name again when loading.
    /// </summary>
    public abstract class ExcelDataRange : ICloneable
    {
        /// <summary>
        ///   The namespace of the elements of the Excel configuration file.
        /// </summary>
        protected const string XmlNamespace = "http://schemas.vendor.example/2009/excelconfiguration";

        protected ExcelDataRange()
        {
        }

        protected ExcelDataRange(string sheet)
        {
            Sheet = sheet;
        }

        protected ExcelDataRange(ExcelDataRange original)
        {
            Sheet = original.Sheet;
            HasHeader = original.HasHeader;
        }

        /// <summary>
        ///   Gets or sets the name of the sheet.
        /// </summary>
        public string Sheet { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the first row of the range holds headers.
        /// </summary>
        public bool HasHeader { get; set; }

        /// <summary>
        ///   Gets the table name that selects the range in an OLE DB query.
        /// </summary>
        public abstract string Query { get; }

        /// <summary>
        ///   Gets the text that shows the range to the user.
        /// </summary>
        public abstract string DisplayText { get; }

        public virtual void LoadFromXml(XElement document)
        {
            XNamespace ns = XmlNamespace;
            Sheet = (string)document.Element(ns + "Sheet");
            HasHeader = ((bool?)document.Element(ns + "HasHeader")).GetValueOrDefault();
        }

        public virtual void SaveToXml(XElement document)
        {
            XNamespace ns = XmlNamespace;
            document.Add(new XElement(ns + "Sheet", Sheet));
            document.Add(new XElement(ns + "HasHeader", HasHeader));
        }

        public abstract object Clone();

        public override string ToString() => DisplayText;
    }
}
