/*
 * Asynchronously increments a usage counter identified by name.
 */
namespace ZallaRen.ClientContract;

using System.Threading.Tasks;

public interface IUsageCounterService
{
    Task Increment(string counterName);
}
