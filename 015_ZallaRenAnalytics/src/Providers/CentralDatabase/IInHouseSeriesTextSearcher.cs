using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public interface IInHouseSeriesTextSearcher
    {
        Task<bool> IsMatch(MetaAttributeCollection attributeCollection, string[] words, CancellationToken cancellationToken);
    }
}
