/*
 * A mutable set of document-wide values for a calculation: the function provider, entity name
 * collections, document names, flags, the source mask, the last data revision, and missing
 * functions paired with their formula XML.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.DataSeries.FormulaLanguage;

namespace ZallaRen.Analytics.Document {
	public class GlobalCalculationState {
		public IFunctionProvider Functions{ get; set; }
		public IReadOnlyCollection<string> DocumentSourceEntityNames{ get; set; }
		public IReadOnlyCollection<string> DocumentDatabaseEntityNames{ get; set; }
		public string DocumentName{ get; set; }
		public string SeriesListDocumentName{ get; set; }
		public bool TalrotroDisableCopy{ get; set; }
		public bool ContainsDisplayOnlyData{ get; set; }
		public SeriesProviderSourceMaskFlags SeriesProviderSourceMask{ get; set; }
		/// <summary>
		/// Nullable, so an unset revision stays distinct from any real DateTime.
		/// </summary>
		public DateTime? DocumentLastDataRevision{ get; set; }
		public IReadOnlyCollection<(FunctionDefinition Function, string FormulaXml)> MissingFunctions { get; set; }
	}
}
