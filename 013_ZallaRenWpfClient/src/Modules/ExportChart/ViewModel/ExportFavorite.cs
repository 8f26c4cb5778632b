using System;
using System.Xml.Linq;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Common.Enums;

namespace ZallaRen.WpfClient.Modules.ExportChart.ViewModel {
	/// <summary>
	/// A saved export: its name, the file type, and the chart size in its unit (a height of 0: the
	/// chart's own height), as IExportChartConfiguration holds them.
	/// </summary>
	public sealed record ExportFavorite(String Name, ImageExportFormat ExportFormat, double Width, double Height, ChartSizeUnit Unit);

	/// <summary>
	/// Writes an <see cref="ExportFavorite"/> as an element named "xf" with short child names, and
	/// reads it back, as the settings store it.
	/// </summary>
	public class ExportFavoriteTypeConverter : XmlElementTypeConverter<ExportFavorite> {
		protected override ExportFavorite Read(XElement element) {
			return new ExportFavorite((string)element.Element("n"),
				Enum.Parse<ImageExportFormat>((string)element.Element("x")),
				(double)element.Element("w"), (double)element.Element("h"),
				Enum.Parse<ChartSizeUnit>((string)element.Element("u")));
		}

		protected override XElement Write(ExportFavorite favorite) {
			return new XElement("xf",
				new XElement("n", favorite.Name),
				new XElement("x", favorite.ExportFormat),
				new XElement("w", favorite.Width),
				new XElement("h", favorite.Height),
				new XElement("u", favorite.Unit));
		}
	}
}
