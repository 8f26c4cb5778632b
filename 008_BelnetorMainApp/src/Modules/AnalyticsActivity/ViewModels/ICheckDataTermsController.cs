using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

/// <summary>
/// Responsible for implementing the 'check data terms' functionality
/// in a chart 
/// </summary>
public interface ICheckDataTermsController
{
    /// <summary>
    /// Determines whether the data attributes for the supplied series should
    /// be shown in a 'check data terms' window
    /// </summary>
    /// <param name="seriesNameList"></param>
    /// <returns></returns>
    void Show(IEnumerable<string> seriesNameList);
}
