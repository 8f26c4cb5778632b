/*
 * Declares asynchronous writing of calculated data, with generated titles and a title mode, into
 * an Excel window.
 */
using System.Threading.Tasks;
using Belnetor.Excel.Core.Facades;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters
{
    public interface IOutputFormatter
    {
        /// <summary>
        /// The data is untyped, so each implementation checks its type; MatrixOutputFormatter
        /// accepts only a MatrixResult.
        /// </summary>
        Task Format(TitleGeneratorResult titleGeneratorResult, object data, TitleMode titleMode, IExcelWindowFacade window);
    }
}
