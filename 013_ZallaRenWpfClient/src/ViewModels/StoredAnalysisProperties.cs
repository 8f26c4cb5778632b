using System;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Utilities;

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
			var isLoading = new RecursiveFlag();

			void Load()
			{
				var result = document.GetCalculationResult(analysisId);
				if (result?.AnalysisProperties == null)
					return;
				using (isLoading.Claim())
				{
					result.AnalysisProperties.LoadRecord(viewProperties, converter, recordFactory);
				}
			}

			document.ManuscriptDataChanged += (sender, e) => Load();
			Load();
			// Edits made while the properties are loaded from the result are not written back.
			PropertyChangeListener.Listen(viewProperties, (path, itemsInPath, propertyName, source) =>
			{
				if (!isLoading.IsClaimed)
					document.PropertiesChanged(analysisId, path, itemsInPath, source, propertyName);
			});
		}
	}
}
