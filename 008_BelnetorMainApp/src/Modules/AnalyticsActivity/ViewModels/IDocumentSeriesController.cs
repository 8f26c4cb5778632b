using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

/// <summary>
/// Responsible for implementing the jump to a series
/// in a chart or any other place where a series column is shown
/// </summary>
public interface IDocumentSeriesController
{
    /// <summary>
    /// Open the series editor with the supplied data (series must not be calculated) and
    /// allow saving changes to the series comment and description, which also updates the document
    /// </summary>
    /// <param name="seriesData"></param>
    /// <param name="existingPrimaryNames"></param>
    /// <param name="saveCallback"></param>
    void EditSeries(string seriesData, ISet<string> existingPrimaryNames,
        Action<string, string> saveCallback);

    /// <summary>
    /// Open the series editor with the supplied series (series must not be calculated) and
    /// allow saving changes to the series comment and description, which also updates the document
    /// </summary>
    /// <param name="series"></param>
    /// <param name="existingPrimaryNames"></param>
    /// <param name="isNewSeries">True if a new series is being created in the editor</param>
    /// <param name="saveCallback"></param>
    void EditSeries(IReadOnlyCollection<Series> series, ISet<string> existingPrimaryNames, 
        bool isNewSeries, Action<string, string> saveCallback);
}
