using System;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.WpfClient.Documents;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// Joins an analysis' view properties to the manuscript: they are loaded from the analysis'
	/// properties after each calculation, and each edit is written back to the document.
	/// </summary>
	internal static class StoredAnalysisProperties
	{
		public static void Bind(object viewProperties, Guid analysisId, IManuscriptDataViewModel document, IConverter converter, IRecordFactory recordFactory)
		{
			new ChartPropertiesConnection(viewProperties, converter, recordFactory).Initialize(analysisId, document, _ => { });
		}
	}
}
