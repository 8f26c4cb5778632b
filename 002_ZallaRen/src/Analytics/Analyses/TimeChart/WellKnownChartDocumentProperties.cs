/*
 * Defines the chart-specific document properties for axis units and the automatic title, each a
 * name constant paired with metadata built from that name, a display label, a string type code and
 * false. It then gathers them, with shared document properties, into one read-only lookup keyed by
 * property name.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Analytics.DynamicText;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;

namespace ZallaRen.Analytics.Analyses.TimeChart
{

	public static class WellKnownChartDocumentProperties
	{

		/// <summary>
		/// nameof makes each key string equal its identifier, so renaming a constant also renames
		/// the property key.
		/// </summary>
		public const String AutomaticUnitXAxis = nameof(AutomaticUnitXAxis);
		public static readonly DocumentPropertyMetadata AutomaticUnitXAxisMetadata = new DocumentPropertyMetadata(AutomaticUnitXAxis, "X-axis unit", TypeCode.String, false);

		public const String AutomaticUnitYAxisMain = nameof(AutomaticUnitYAxisMain);
		public static readonly DocumentPropertyMetadata AutomaticUnitYAxisMainMetadata = new DocumentPropertyMetadata(AutomaticUnitYAxisMain, "Main Y-axis unit", TypeCode.String, false);
		public const String AutomaticUnitYAxisAlternate = nameof(AutomaticUnitYAxisAlternate);
		public static readonly DocumentPropertyMetadata AutomaticUnitYAxisAlternateMetadata = new DocumentPropertyMetadata(AutomaticUnitYAxisAlternate, "Alternate Y-axis unit", TypeCode.String, false);
		
		public const String AutomaticTitle = nameof(AutomaticTitle);
		public static readonly DocumentPropertyMetadata AutomaticTitleMetadata = new DocumentPropertyMetadata(AutomaticTitle, "Automatic title", TypeCode.String, false);

		/// <summary>
		/// Keys compare with OrdinalIgnoreCase, so "now" finds the "Now" entry. Two keys differing
		/// only in case would throw when the type initializes. The read-only wrapper makes Add
		/// through this field throw NotSupportedException.
		/// </summary>
		public static readonly IDictionary<String, DocumentPropertyMetadata> AllDocumentProperties = new ReadOnlyDictionary<String, DocumentPropertyMetadata>(
			new Dictionary<String, DocumentPropertyMetadata>(StringComparer.OrdinalIgnoreCase)
			{
				{ "Now", WellKnownDocumentProperties.NowMetadata },
				{ "DocumentSources", WellKnownDocumentProperties.DocumentSourcesMetadata },
				{ "DocumentDatabases", WellKnownDocumentProperties.DocumentDatabasesMetadata },
				{ "DocumentSourceAbbreviations", WellKnownDocumentProperties.DocumentSourceAbbreviationsMetadata },
				{ AutomaticUnitXAxis, AutomaticUnitXAxisMetadata },
				{ AutomaticUnitYAxisMain, AutomaticUnitYAxisMainMetadata },
				{ AutomaticUnitYAxisAlternate, AutomaticUnitYAxisAlternateMetadata },
				{ AutomaticTitle, AutomaticTitleMetadata },
				{ "DocumentName", WellKnownDocumentProperties.DocumentNameMetadata },
				{ "DocumentLastDataRevision", WellKnownDocumentProperties.DocumentLastDataRevisionMetadata },
			});
	}
}
