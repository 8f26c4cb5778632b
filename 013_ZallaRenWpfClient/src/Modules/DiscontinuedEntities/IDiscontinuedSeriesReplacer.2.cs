/*
 * Contract that supplies discontinued information and asynchronously replaces using a
 * discontinuation result.
 */
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.DiscontinuedEntities
{
    public interface IDiscontinuedSeriesReplacer
    {
        DiscontinuedInformation GetDiscontinuedInformation();
        Task Replace(DiscontinuationEntityResult result);
    }
}
