/*
 * Mutable state for a cross section run: properties, a completion flag, results grouped by string
 * key for time and ordinal series, and pass-through results.
 */
using System.Collections.Generic;
using ZallaRen.Analytics.Analyses.Formula;
using ZallaRen.AnalyticsProperties.Analyses.CrossSection;

namespace ZallaRen.Analytics.Analyses.CrossSection
{
	public sealed class CrossSectionInternalSettings
	{
		public CrossSectionProperties Properties { get; set; }
		public bool IsCalculationDone { get; set; }
		public Dictionary<string, List<ChannelCalculationResult>> TimeSeriesPerOperation { get; set; }
		public Dictionary<string, List<ChannelCalculationResult>> OrdinalSeriesPerOperation { get; set; }
		/// <summary>
		/// Get-only and created at construction, so unlike the two dictionaries it is never null.
		/// </summary>
		public List<ChannelCalculationResult> PassThrough { get; } = new List<ChannelCalculationResult>();
	}
}
