using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System.Collections.Generic;

    using ZallaRen.Common.Translations;
    using ZallaRen.Common;

    // Lists every type that can be stored or read back. A type reached only through a converter or
    // a polymorphic property must also be listed here, or the generated context has no metadata
    // for it and serialization fails at run time. Property names are matched case-insensitively on
    // read, and named float literals such as NaN and Infinity are accepted. Populate handling
    // fills existing objects and collections set up by constructors instead of replacing them, so
    // defaults stay for members missing from the JSON. Types with the same name in different chart
    // namespaces, such as IGraphTemplate and GraphAreaBorderSide, need their own
    // TypeInfoPropertyName; otherwise the generated property names clash. The three Serializable
    // shapes from the converters are listed so the converters can call this context's Options.
    // Dictionary of string to object is listed for loosely typed values.

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
