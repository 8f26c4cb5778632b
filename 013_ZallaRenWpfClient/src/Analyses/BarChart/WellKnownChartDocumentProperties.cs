/*
 * Defines the names and metadata of the chart's automatic document properties, plus a lookup that
 * combines them with general document properties. The names are constants, so callers and the
 * dictionary share one spelling. The metadata objects are created once, when the class is first
 * used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
	public static class WellKnownChartDocumentProperties
	{
		public const string AutomaticUnitCalendar = "AutomaticUnitCalendar";
		public const string AutomaticUnitValue    = "AutomaticUnitValue";
		public const string AutomaticTitle        = "AutomaticTitle";
		public const string AutomaticColumnTitle  = "AutomaticColumnTitle";

		/// <summary>
		/// Each metadata pairs a name with a display label and TypeCode.String; all four pass false
		/// as the last argument.
		/// </summary>
		public static readonly DocumentPropertyMetadata AutomaticUnitCalendarMetadata = new DocumentPropertyMetadata(AutomaticUnitCalendar, "Calendar unit", TypeCode.String, false);
		public static readonly DocumentPropertyMetadata AutomaticUnitValueMetadata    = new DocumentPropertyMetadata(AutomaticUnitValue, "Value unit", TypeCode.String, false);
		public static readonly DocumentPropertyMetadata AutomaticTitleMetadata        = new DocumentPropertyMetadata(AutomaticTitle, "Automatic title", TypeCode.String, false);
		public static readonly DocumentPropertyMetadata AutomaticColumnTitleMetadata  = new DocumentPropertyMetadata(AutomaticColumnTitle, "Automatic column title", TypeCode.String, false);

		/// <summary>
		/// Keys compare case-insensitively, so "now" finds the Now entry, and two keys that differ
		/// only in case would make the initializer throw when the type loads. AutomaticColumnTitle
		/// has metadata but no entry here, so a lookup by that name misses. The read-only wrapper
		/// rejects additions, so the set of entries is fixed by this initializer.
		/// </summary>
		public static readonly IDictionary<string, DocumentPropertyMetadata> AllDocumentProperties = new ReadOnlyDictionary<string, DocumentPropertyMetadata>(
			new Dictionary<string, DocumentPropertyMetadata>(System.StringComparer.OrdinalIgnoreCase)
			{
				{ "Now", WellKnownDocumentProperties.NowMetadata },
				{ "DocumentSources", WellKnownDocumentProperties.DocumentSourcesMetadata },
				{ "DocumentSourceAbbreviations", WellKnownDocumentProperties.DocumentSourceAbbreviationsMetadata },
				{ AutomaticUnitCalendar, AutomaticUnitCalendarMetadata },
				{ AutomaticUnitValue, AutomaticUnitValueMetadata },
				{ AutomaticTitle, AutomaticTitleMetadata },
				{ "DocumentName", WellKnownDocumentProperties.DocumentNameMetadata },
				{ "DocumentLastDataRevision", WellKnownDocumentProperties.DocumentLastDataRevisionMetadata }
			});
	}
}
