/*
 * Export file formats, from still images to animation and video; Png is the zero default.
 */
namespace ZallaRen.WpfClient.Modules.ExportChart {
	public enum ImageExportFormat {
		Png,
		Emf,
		Svg,
		Xaml,
		Gif,
		Mp4,
	}
}
