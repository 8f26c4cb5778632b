using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Text.Json;
using System.Text.Encodings.Web;
using System.Text.Unicode;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{

#region IReadOnlyAnalysis implementations




#endregion // IReadOnlyAnalysis implementations
#region AnalysesVariables

// VmVariables, which are found in the IReadOnlyAnalysis and implementations thereof




#endregion // AnalysesVariables



#region Series Converts


#endregion // Series Converts

#region SeriesCalendar Converts


#endregion // SeriesCalendar Converts

#region ValueLabels Converts


#endregion // ValueLabels Converts

#region MetaAttributeValue Converts


#endregion // MetaAttributeValue Converts

#region Other



#endregion // Other



public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
}
