using System.Threading.Tasks;
using System.Windows;

namespace ZallaRen.WpfClient {
	/// <summary>
	/// None comes first, so it is the default value of an unset field.
	/// </summary>
	public enum DocumentActivity {
		None,
		Analytics,
		Library,
		Viewing,
		ModifyingOnlyToCreateCharts,
	}

	public interface IActiveDocumentProvider {
		bool HasActiveDocument { get; }

		/// <summary>
		/// The flag chooses whether in-house series are embedded in the produced document.
		/// </summary>
		Task<System.Xml.Linq.XDocument> GetXDocument(bool embedInHouseSeries);
	}

	/// <summary>
	/// Designed to enable changes to support different client's capabilities in
	/// behavior and how they are exposed for view models to use
	/// </summary>
	public interface IApplicationCapabilities {

		/// <summary>
		/// Document editing vs standalone editing
		/// </summary>
		DocumentActivity DocumentActivity { get; }

		/// <summary>
		/// Opening local documents using file paths vs using SaveService
		/// </summary>
		bool UsesDocumentPaths { get; }
		/// <summary>
		/// Excel-style closing prompt (BlGS-1099) for read-only
		/// documents opened from source for standalone applications
		/// </summary>
		bool SupportsClosingReadOnlyDocumentsPrompt { get; }
		/// <summary>
		/// Use of user-writable default style sheet
		/// </summary>
		bool SupportsDefaultStyleSheet { get; }
		/// <summary>
		/// Analytics -> Chart Settings refresh for newly added series
		/// </summary>
		bool SupportsChartSettingsForNewSeries { get; }	

	}
}
