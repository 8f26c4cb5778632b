using System.Windows;
using ZallaRen.Common.Enums;
using ZallaRen.WpfClient.Chart;

namespace ZallaRen.WpfClient.Modules.ChartSize {
	/// <summary>
	/// A saved copy-special template: the size to render in pixels, the size recorded for the copy
	/// in its unit, and the clipboard formats. An empty Size means the chart's on-screen size.
	/// </summary>
	public sealed class ChartSizeOptionsFavorite {
		public string Name { get; set; }
		public Size Size { get; set; } = Size.Empty;
		public Size SizeInUnits { get; set; } = Size.Empty;
		public ChartSizeUnit Unit { get; set; }
		public ChartClipboardFormats Formats { get; set; }
		public bool CopyAsLink { get; set; }
	}
}
