/*
 * Contract to show a data terms check for the given series names.
 */
using System.Collections.Generic;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    public interface ICheckDataTermsController
    {
        void Show(IEnumerable<string> seriesNameList);
    }
}
