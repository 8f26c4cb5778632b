/*
 * Shows quality alerts on series observation values through a named template, or on spike
 * definitions in a chart. Both return the chosen QualityAlertAction: SingleOk, Cancel or OkForAll.
 */
using System.Collections.Generic;

using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Modules.QualityControl
{
    public interface IQualityAlertController
    {
        QualityAlertAction DisplayObservationValueAlert(IEnumerable<Series> timeSeries, string templateName, string title, bool canUserOkManyProblemsAtOnce);
        QualityAlertAction DisplayObservationValueSpikeChartAlert(IEnumerable<SpikeDefinition> timeSeriesWithPossibleSpikes, string title, bool canUserOkManyProblemsAtOnce);
    }
}
