using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.Facades;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// Shows the progress of the data set calculations until they are done.
    /// </summary>
    public interface ICalculationProgressController
    {
        bool? ShowDialog(CalculationTaskCollection tasks, IExcelWindowFacade window);
    }
}
