#pragma warning disable CA1009 //CA1009: declare event handler arguments
#pragma warning disable CA1033 //CA1033: provide explicit interface implementation
#pragma warning disable CA1065 //CA1065: no exceptions in unexpected locations
#pragma warning disable CA1067 //CA1067: override object.Equals
#pragma warning disable CA1812 //CA1812: internal class is apparently never instantiated
#pragma warning disable CA1822 //CA1822: mark as static
using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// Serializable class from which Calculation Result can be serialized. This also works for results of Analyses.
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext { }

}
#pragma warning restore CA1009
#pragma warning restore CA1033
#pragma warning restore CA1065
#pragma warning restore CA1067
#pragma warning restore CA1812
#pragma warning restore CA1822
