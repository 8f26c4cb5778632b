/*
 * Declares the document property names a chart exposes, along with their metadata, and gathers
 * them into one lookup table. Each name constant equals its own identifier through nameof, so
 * renaming a constant changes the stored key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.BarChart
{
  public static class WellKnownChartDocumentProperties
  {
    public const string AutomaticUnitCalendar = nameof(AutomaticUnitCalendar);
    /// <summary>
    /// Each entry pairs the key with a display label and marks the value as a string.
    /// </summary>
    public static readonly DocumentPropertyMetadata AutomaticUnitCalendarMetadata =
      new DocumentPropertyMetadata( AutomaticUnitCalendar, "Calendar unit", TypeCode.String, false );

    public const string AutomaticUnitValue = nameof(AutomaticUnitValue);
    public static readonly DocumentPropertyMetadata AutomaticUnitValueMetadata =
      new DocumentPropertyMetadata( AutomaticUnitValue, "Value unit", TypeCode.String, false );

    public const string AutomaticTitle = nameof(AutomaticTitle);
    public static readonly DocumentPropertyMetadata AutomaticTitleMetadata =
      new DocumentPropertyMetadata( AutomaticTitle, "Automatic title", TypeCode.String, false );

    public const string AutomaticColumnTitle = nameof(AutomaticColumnTitle);
    public static readonly DocumentPropertyMetadata AutomaticColumnTitleMetadata =
      new DocumentPropertyMetadata( AutomaticColumnTitle, "Automatic column title", TypeCode.String, false );

    /// <summary>
    /// Lookups ignore case, and the read-only wrapper rejects changes made through this reference.
    /// Shared properties come from WellKnownDocumentProperties; AutomaticColumnTitle is declared
    /// above but not entered here. The initializer adds entries one by one, so two keys equal apart
    /// from case would throw when the type initializes.
    /// </summary>
    public static readonly IDictionary<string, DocumentPropertyMetadata> AllDocumentProperties = new ReadOnlyDictionary<string, DocumentPropertyMetadata>(
      new Dictionary<string, DocumentPropertyMetadata>( StringComparer.OrdinalIgnoreCase )
      {
        { WellKnownDocumentProperties.Now, WellKnownDocumentProperties.NowMetadata },
        { WellKnownDocumentProperties.DocumentSources, WellKnownDocumentProperties.DocumentSourcesMetadata },
        { WellKnownDocumentProperties.DocumentSourceAbbreviations, WellKnownDocumentProperties.DocumentSourceAbbreviationsMetadata },
        { AutomaticUnitCalendar, AutomaticUnitCalendarMetadata },
        { AutomaticUnitValue, AutomaticUnitValueMetadata },
        { AutomaticTitle, AutomaticTitleMetadata },
        { WellKnownDocumentProperties.DocumentName, WellKnownDocumentProperties.DocumentNameMetadata },
        { WellKnownDocumentProperties.DocumentLastDataRevision, WellKnownDocumentProperties.DocumentLastDataRevisionMetadata }
      } );
  }
}
