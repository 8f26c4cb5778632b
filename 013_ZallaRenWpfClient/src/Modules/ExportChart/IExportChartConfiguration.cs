/*
 * Chart export options: clipboard and open-after-export switches, target directory, format,
 * structure and per-chart output, resolution, SVG font, hover and animation behaviour, and size
 * with its unit. Save stores them.
 */
using ZallaRen.Common.Enums;
using ZallaRen.WpfClient.Svg;

namespace ZallaRen.WpfClient.Modules.ExportChart {
	public interface IExportChartConfiguration {
		bool CopyPathToClipboard { get; set; }
		bool OpenExportedFile { get; set; }
		string Directory { get; set;}
		ImageExportFormat ExportFormat { get; set;}
		bool KeepStructure { get; set;}
		bool IndividualCharts { get; set; }
		int Dpi { get; set; }
		FontRenderingPolicy SvgFontRenderingPolicy { get; set; }
		bool SvgShowDataPointValuesOnHover { get; set; }
		bool SvgAnimate { get; set; }
		/// <summary>
		/// Height and Width go together with ChartSizeUnit, which states their unit.
		/// </summary>
		double Height { get; set; }
		double Width { get; set; }
		ChartSizeUnit ChartSizeUnit { get; set; }
		void Save();
	}
}
