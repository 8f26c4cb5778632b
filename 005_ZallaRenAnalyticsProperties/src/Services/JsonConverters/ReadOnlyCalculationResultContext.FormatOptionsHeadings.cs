using ZallaRen.AnalyticsProperties.Analyses;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters {
    /// <summary>
    /// Add types that must be serialized by the context.
    /// </summary>
    


    //Details and format options------------------------------------------------

    //Timechart------------------------------------------------------------------

    //Piechart-------------------------------------------------------------------

    //Barchart-------------------------------------------------------------------
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext {
    }
}
