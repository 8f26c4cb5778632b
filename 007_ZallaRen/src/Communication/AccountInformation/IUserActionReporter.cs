using System.Collections.Generic;

namespace ZallaRen.Communication.AccountInformation
{
	/// <summary>
	/// Tracks user tree navigation.
	/// </summary>
	public interface IUserActionReporter
	{
		/// <summary>
		/// Accounts for navigating a particular entity node.
		/// </summary>
		/// <param name="treePath">Tree path of the node.</param>
		void ReportNodeUsage(string treePath);

		/// <summary>
		/// Accounts for entity clictks.
		/// </summary>
		/// <param name="treePath">Tree path of the host node.</param>
		/// <param name="codes">Site codes of the clicked entities.</param>
		/// <param name="clickInformation"></param>
		void ReportEntityClick(string treePath, IEnumerable<string> codes, ExtendedClickInformation clickInformation);

		/// <summary>
		/// Accounts for analysis usage.
		/// </summary>
		/// <param name="analysisName">Technical analysis name.</param>
		/// <param name="primname">Primary entity name.</param>
		/// <param name="reportDataItems">Extra reporting data items. If null then only standard values are sent.</param>
		void ReportAnalysisUsage(string analysisName, string primname, IDictionary<string, object> reportDataItems = null);
	}
}
