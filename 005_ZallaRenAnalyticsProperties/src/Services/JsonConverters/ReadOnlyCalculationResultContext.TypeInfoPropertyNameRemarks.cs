#pragma warning disable
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    #nullable enable annotations
    #nullable disable warnings
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Text.Json;
    using System.Text.Json.Nodes;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    // TimeChart and BarChart both declare IGraphTemplate and GraphAreaBorderSide, and each
    // generated type-info property is named after the simple type name by default.
    // TypeInfoPropertyName gives each such pair a distinct name. Any newly listed type whose
    // simple name matches one already here needs its own TypeInfoPropertyName too.
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
    }
}
#pragma warning restore
