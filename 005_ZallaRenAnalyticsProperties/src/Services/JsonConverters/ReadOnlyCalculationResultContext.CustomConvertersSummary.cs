using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

/// <summary>
/// A type containing all of the types used in the custom json converters.
/// </summary>
/// <remarks>
/// Ensuring every type used in the custom json converters is in this type allows for everything to be compiled for AOT.
/// </remarks>
// (custom) json converter for icf document types
// (custom) json converters
// Time Chart Templates - types directly contained in Object lists (distinct names to avoid conflict with Bar Chart, see SettingsDeserializationHelper)
// Pie Chart Templates
// Bar Chart Templates - types directly contained in Object lists (distinct names to avoid conflict with Time Chart, see SettingsDeserializationHelper)
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
