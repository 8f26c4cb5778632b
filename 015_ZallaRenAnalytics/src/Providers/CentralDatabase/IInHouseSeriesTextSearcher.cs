/*
 * Declares an asynchronous, cancellable test of a meta attribute collection against search words,
 * answering true or false.
 */
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public interface IInHouseSeriesTextSearcher
    {
        Task<bool> IsMatch(MetaAttributeCollection attributeCollection, string[] words, CancellationToken cancellationToken);
    }
}
