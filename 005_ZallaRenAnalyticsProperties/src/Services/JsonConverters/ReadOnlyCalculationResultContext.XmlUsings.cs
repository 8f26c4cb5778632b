#pragma warning disable 1591

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.IO;
    using global::System.Reflection;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;
    using global::System.Text.Json;
    using global::System.Runtime.CompilerServices;
    using global::System.CodeDom.Compiler;
    using global::ZallaRen.AnalyticsProperties.Analyses;
    using global::ZallaRen.AnalyticsProperties.Services.JsonConverters;
    using global::ZallaRen.Common.Translations;
    using global::ZallaRen.AnalyticsProperties.Variables;
    using global::ZallaRen.Common;
    using global::ZallaRen.Common.Entities;
    using global::ZallaRen.Common.Enums;
    using global::System.Xml;
    using global::System.Xml.Linq;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
#pragma warning restore 1591
