using System.Threading.Tasks;

namespace Belnetor.Excel.Udf
{
    /// <summary>
    /// Sends contributed values to the contribution servers.
    /// </summary>
    public interface IContributeReporter
    {
        Task SendData(ContributeData data);
    }
}
