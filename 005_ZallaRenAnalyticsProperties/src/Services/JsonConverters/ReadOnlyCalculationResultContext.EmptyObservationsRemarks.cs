namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common;
    using ZallaRen.Common.Translations;
    using System;
    using System.Collections.Generic;
    using System.Text.Json.Serialization;

    // Metadata is produced at build time only for the types listed below. Serializing or reading
    // any other type through this context throws at run time, so new settings, variable or series
    // types must be added here. With Populate, properties that already hold an object or
    // collection are filled in place rather than replaced. A list that a constructor already fills
    // therefore gets the JSON items appended to it, and members missing from the JSON keep their
    // constructed values. AllowNamedFloatingPointLiterals reads and writes NaN and the infinities
    // as the strings "NaN", "Infinity" and "-Infinity", so stored values such as empty
    // observations survive a round trip. The TimeChart and BarChart namespaces each declare
    // IGraphTemplate and GraphAreaBorderSide. Their TypeInfoPropertyName values keep the generated
    // property names from colliding, and removing them breaks the build.
    // Time Chart Types
    // Pie Chart Types
    // Bar Chart Types
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
