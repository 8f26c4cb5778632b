using ZallaRen.Common.Entities;
using System;
using System.Collections.Generic;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

/// <summary>
/// Opens the series editor; changes are handed back through a callback.
/// </summary>
public interface IDocumentSeriesController
{
    /// <summary>
    /// existingPrimaryNames lists names already in use; the callback receives the updated and the
    /// original series XML, in that order, for undo.
    /// </summary>
    void EditSeries(
        IReadOnlyCollection<Series> series,
        ISet<string> existingPrimaryNames,
        bool isNewSeries,
        Action<string, string> saveCallback); 

    /// <summary>
    /// Open the series editor with an existing serialized <see cref="Series"/> XML string.
    /// </summary>
    /// <param name="saveCallback">callback to save the series if the editor's ok button is pressed.  The callback paramer is the serialized series xml. The first string is the updated string and the second string is the origininal un-updated string is used as in undo/redo</param>
    void EditSeries(string seriesData,
        ISet<string> existingPrimaryNames,
        Action<string, string> saveCallback);
}
