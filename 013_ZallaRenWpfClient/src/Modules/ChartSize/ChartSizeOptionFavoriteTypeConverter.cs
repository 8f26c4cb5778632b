using System;
using System.Windows;
using System.Xml.Linq;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Common.Enums;
using ZallaRen.WpfClient.Chart;

namespace ZallaRen.WpfClient.Modules.ChartSize {
	/// <summary>
	/// Writes a <see cref="ChartSizeOptionsFavorite"/> as an element named "cs" with short child
	/// names (an empty size is left out), and reads it back, as IChartSizeOptionFavoriteSettings
	/// stores its options.
	/// </summary>
	public class ChartSizeOptionFavoriteTypeConverter : XmlElementTypeConverter<ChartSizeOptionsFavorite> {
		protected override ChartSizeOptionsFavorite Read(XElement element) {
			return new ChartSizeOptionsFavorite {
				Name = (string)element.Element("n"),
				Size = ReadSize(element.Element("s")),
				SizeInUnits = ReadSize(element.Element("su")),
				Unit = Enum.Parse<ChartSizeUnit>((string)element.Element("u")),
				Formats = Enum.Parse<ChartClipboardFormats>((string)element.Element("f")),
				CopyAsLink = (bool)element.Element("l"),
			};
		}

		protected override XElement Write(ChartSizeOptionsFavorite favorite) {
			return new XElement("cs",
				new XElement("n", favorite.Name),
				WriteSize("s", favorite.Size),
				WriteSize("su", favorite.SizeInUnits),
				new XElement("u", favorite.Unit),
				new XElement("f", favorite.Formats),
				new XElement("l", favorite.CopyAsLink));
		}

		private static XElement WriteSize(string name, Size size) =>
			size.IsEmpty ? null : new XElement(name, new XElement("w", size.Width), new XElement("h", size.Height));

		private static Size ReadSize(XElement element) =>
			element == null ? Size.Empty : new Size((double)element.Element("w"), (double)element.Element("h"));
	}
}
