using ZallaRen.AnalyticsProperties.Analyses;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{

    /// <summary>
    ///     This class contains all properties which should be serializable, and conversely
    ///     excludes all the non-serializable properties for our various models. This class is produced by JSON Source Generation which will
    ///     then allow all serializable properties to be judiciously included.
    /// </summary>



    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
