using System.Threading;
using System.Threading.Tasks;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.Utilities
{
    /// <summary>
    /// Counts the discontinued series in a data set that the user has not chosen to keep.
    /// </summary>
    public interface IEmbeddedDataDiscontinuedDetector
    {
        Task<int> DectectUnsuppressedDiscontinuedSeries(IEmbeddedData embeddedData, CancellationToken cancellationToken);
    }
}
