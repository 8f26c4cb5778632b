using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;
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
	public class ExportFavoriteTypeConverter : TypeConverter {
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) => destinationType == typeof(string);

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			if (value is not string text || text.Length == 0) {
				return null;
			}

			var element = XElement.Parse(text);
			return new ExportFavorite((string)element.Element("n"),
				Enum.Parse<ImageExportFormat>((string)element.Element("x")),
				(double)element.Element("w"), (double)element.Element("h"),
				Enum.Parse<ChartSizeUnit>((string)element.Element("u")));
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if (destinationType != typeof(string) || value is not ExportFavorite favorite) {
				return null;
			}

			return new XElement("xf",
				new XElement("n", favorite.Name),
				new XElement("x", favorite.ExportFormat),
				new XElement("w", favorite.Width),
				new XElement("h", favorite.Height),
				new XElement("u", favorite.Unit)).ToString();
		}
	}
}
