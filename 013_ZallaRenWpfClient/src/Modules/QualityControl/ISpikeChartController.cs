/*
 * Builds analysis view models for spike checking. A view model comes synchronously from a
 * validated series and its candidate spike dates, and validation-band graphs are built
 * asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.QualityControl
{
    public interface ISpikeChartController
    {
        IAnalysisViewModel CreateViewModel(Series validatedSeries, IEnumerable<DateTime> possibleSpikeDates);
        /// <summary>
        /// Takes only a primary name and a tolerance, with no band values passed in.
        /// </summary>
        Task<IAnalysisViewModel> CreateValidationBandsGraph(string primaryName, double tolerance);
        /// <summary>
        /// Overload for callers that already hold the values, both bands and the input series.
        /// </summary>
        Task<IAnalysisViewModel> CreateValidationBandsGraph(string primaryName, ObservationValueCollection values, ObservationValueCollection upperBand, ObservationValueCollection lowerBand, Series inputSeries);
    }
}
